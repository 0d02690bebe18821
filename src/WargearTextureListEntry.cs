/// <summary>
/// A pattern of a livery, by name and the unlock that gives it.
/// </summary>
public class WargearTextureListEntry
{
	public string m_name = string.Empty;
	public string m_unlockID = string.Empty;
}
