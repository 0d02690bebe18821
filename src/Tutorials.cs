/// <summary>
/// The tutorial settings in the core values; no script reads its members yet.
/// </summary>
public class Tutorials
{
}
