/// <summary>
/// The notification sounds in the core values; no script reads its members yet.
/// </summary>
public class NotificationSnds
{
}
