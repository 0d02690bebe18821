/// <summary>
/// The social settings in the core values; no script reads its members yet.
/// </summary>
public class SocialValues
{
}
