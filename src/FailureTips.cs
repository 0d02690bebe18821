/// <summary>
/// The mission failure tips in the core values; no script reads its members.
/// </summary>
public class FailureTips
{
}
