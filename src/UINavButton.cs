/// <summary>
/// A screen's navigation or action button.
/// </summary>
public class UINavButton : PTUIScreenButton
{
}
