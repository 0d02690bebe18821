/// <summary>
/// The patrol settings in the core values; no script reads its members yet.
/// </summary>
public class Patrols
{
}
