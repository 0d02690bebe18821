/// <summary>
/// Base of the XML resources: each file's root carries a Type attribute naming its class.
/// </summary>
public class PTXmlResource
{
}
