/// <summary>
/// The review prompt settings in the core values; no script reads its members.
/// </summary>
public class ReviewGame
{
}
