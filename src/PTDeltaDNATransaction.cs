/// <summary>
/// A transaction for the analytics events: what was received and what was spent.
/// </summary>
public class PTDeltaDNATransaction
{
	public string Name;
	public string Type;
	public PTDeltaDNAProducts Received;
	public PTDeltaDNAProducts Spent;

	public PTDeltaDNATransaction(string name, string type, PTDeltaDNAProducts received, PTDeltaDNAProducts spent)
	{
		Name = name;
		Type = type;
		Received = received;
		Spent = spent;
	}
}
