/// <summary>
/// A subscription to one key event, by its id.
/// </summary>
public class KeyEventSub_Cue
{
	private string m_eventID = string.Empty;

	public void SetEventID(string eventID)
	{
		m_eventID = eventID;
	}

	public string GetEventID()
	{
		return m_eventID;
	}
}
