/// <summary>
/// The social settings in the core values; no script reads its members.
/// </summary>
public class SocialValues
{
}
