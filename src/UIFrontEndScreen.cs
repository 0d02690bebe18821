/// <summary>
/// Base of the front-end screens.
/// </summary>
public class UIFrontEndScreen : UIScreen
{
}
