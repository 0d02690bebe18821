using System;
using System.Text;

/// <summary>
/// The local save, with the copy last fetched from the cloud beside it. The two conflict when the
/// cloud copy was saved at another time than the local save was last saved or uploaded.
/// </summary>
public class PTCloudSaveKeyValueStore : PTKeyValueStore
{
	private const string c_timeStampKey = "DateTimeStamp";

	private PTKeyValueStore m_cloudData = null;
	private bool m_bCloudStatusKnown = false;
	private bool m_bNeedsChecking = true;

	/// <summary>
	/// Stamps the local save as saved now.
	/// </summary>
	public void SetLastSuccessfulSave()
	{
		SetDateTime(c_timeStampKey, PTAntiCheatTime.GetDeviceDateTimeUTC());
	}

	public void SetCloudSaveStatusKnown()
	{
		m_bCloudStatusKnown = true;
	}

	public void SetCloudSaveStatusUnknown()
	{
		m_bCloudStatusKnown = false;
	}

	public void SetCloudSaveNeedsChecking()
	{
		m_bNeedsChecking = true;
	}

	/// <summary>
	/// Once the cloud copy is known and a check is due, takes the fetched copy; one saved at the
	/// same time as the local save is the same save, so it is dropped.
	/// </summary>
	public void CheckCloudSaveIfNeedsChecking()
	{
		if (!m_bNeedsChecking || !m_bCloudStatusKnown)
		{
			return;
		}
		m_bNeedsChecking = false;
		byte[] data = PTCloudFile.GetRetrievedCloudSave();
		if (data == null)
		{
			m_cloudData = null;
			return;
		}
		m_cloudData = new PTKeyValueStore();
		m_cloudData.ReadText(Encoding.UTF8.GetString(data));
		if (m_cloudData.GetDateTime(c_timeStampKey, DateTime.MinValue) == GetDateTime(c_timeStampKey, DateTime.MinValue))
		{
			m_cloudData = null;
		}
	}

	public bool IsConflicted()
	{
		return m_cloudData != null;
	}

	public PTKeyValueStore GetCloudData()
	{
		return m_cloudData;
	}

	public void RemoveCloudData()
	{
		m_cloudData = null;
	}
}
