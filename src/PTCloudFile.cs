/// <summary>
/// The save file last fetched from the cloud.
/// </summary>
public static class PTCloudFile
{
	private static byte[] s_retrievedCloudSave = null;

	public static void SetRetrievedCloudSave(byte[] data)
	{
		s_retrievedCloudSave = data;
	}

	/// <summary>
	/// Null until a cloud copy was fetched (or when the cloud has none).
	/// </summary>
	public static byte[] GetRetrievedCloudSave()
	{
		return s_retrievedCloudSave;
	}
}
