/// <summary>
/// The tutorial settings in the core values; no script reads its members.
/// </summary>
public class Tutorials
{
}
