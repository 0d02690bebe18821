/// <summary>
/// The development dialog for trying patrols from a seed.
/// </summary>
public class UIDialog_DEVSeededPatrolTest : PTUIDialogBase
{
}
