using System.Collections.Generic;

/// <summary>
/// A livery and its patterns.
/// </summary>
public class WargearLiveryData
{
	public List<WargearTextureListEntry> m_patterns = new List<WargearTextureListEntry>();

	/// <summary>
	/// Null when no pattern is given by that unlock.
	/// </summary>
	public WargearTextureListEntry GetPatternFromUnlockID(string unlockID)
	{
		return m_patterns.Find(pattern => pattern.m_unlockID == unlockID);
	}
}
