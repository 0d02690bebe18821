/// <summary>
/// The notification sounds in the core values; no script reads its members.
/// </summary>
public class NotificationSnds
{
}
