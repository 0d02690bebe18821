using System.Collections.Generic;

/// <summary>
/// Keeps subscriptions to key events and notifies them when one is raised: the first raise of an
/// event calls a subscription's first callback, later raises its second.
/// </summary>
public class KeyEventListener
{
	public delegate void OnNotify(object target, string param);

	private class Subscription
	{
		public KeyEventSub_Cue Sub;
		public OnNotify OnFirst;
		public OnNotify OnRepeat;
		public string Ref;
		public int Raised;
		public bool Removed;
	}

	private List<Subscription> m_subscriptions = new List<Subscription>();

	/// <summary>
	/// subscriptionRef names the subscription for MarkUnsubscribe.
	/// </summary>
	public void Subscribe(KeyEventSub_Cue sub, OnNotify onFirst, OnNotify onRepeat, ref string subscriptionRef)
	{
		Subscription added = new Subscription();
		added.Sub = sub;
		added.OnFirst = onFirst;
		added.OnRepeat = onRepeat;
		added.Ref = subscriptionRef;
		m_subscriptions.Add(added);
	}

	/// <summary>
	/// The subscription gets no more notifications; it may be marked from inside its own callback.
	/// </summary>
	public void MarkUnsubscribe(string eventID, string subscriptionRef, string listenerID)
	{
		foreach (Subscription s in m_subscriptions)
		{
			if (s.Ref == subscriptionRef && s.Sub.GetEventID() == eventID)
			{
				s.Removed = true;
			}
		}
	}

	public void Notify(string eventID, object target, string param)
	{
		foreach (Subscription s in m_subscriptions.ToArray())
		{
			if (!s.Removed && s.Sub.GetEventID() == eventID)
			{
				OnNotify callback = (s.Raised++ == 0) ? s.OnFirst : s.OnRepeat;
				callback(target, param);
			}
		}
		m_subscriptions.RemoveAll(s => s.Removed);
	}
}
