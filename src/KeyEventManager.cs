using System.Collections.Generic;

/// <summary>
/// The key event listeners by id; a raised key event goes to every listener.
/// </summary>
public class KeyEventManager
{
	private static KeyEventManager s_instance;

	private Dictionary<string, KeyEventListener> m_listeners = new Dictionary<string, KeyEventListener>();

	public static KeyEventManager GetInstance()
	{
		if (s_instance == null)
		{
			s_instance = new KeyEventManager();
		}
		return s_instance;
	}

	/// <summary>
	/// The listener with that id, made on first use.
	/// </summary>
	public KeyEventListener GetListenerByID(string listenerID)
	{
		KeyEventListener listener;
		if (!m_listeners.TryGetValue(listenerID, out listener))
		{
			listener = new KeyEventListener();
			m_listeners.Add(listenerID, listener);
		}
		return listener;
	}

	public void RaiseKeyEvent(string eventID, object target, string param)
	{
		foreach (KeyEventListener listener in new List<KeyEventListener>(m_listeners.Values))
		{
			listener.Notify(eventID, target, param);
		}
	}
}
