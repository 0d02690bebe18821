/// <summary>
/// When an intervention is checked: at once, at a screen's entry or exit, or on a refresh.
/// </summary>
public enum PTUIInterventionTriggerPoint
{
	Immediate,
	ScreenEntry,
	ScreenExit,
	Refresh,
}
