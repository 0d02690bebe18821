using System;
using System.Text;

/// <summary>
/// The local save, with the copy last fetched from the cloud beside it. The two conflict when the
/// cloud copy was saved at another time than the local save was last saved or uploaded, unless the
/// player has already decided on that cloud copy.
/// </summary>
public class PTCloudSaveKeyValueStore : PTKeyValueStore
{
	private const string c_timeStampKey = "DateTimeStamp";
	private const string c_decidedCloudTimeStampKey = "DecidedCloudDateTimeStamp";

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
	/// same time as the local save is the same save, and one already decided on was taken or
	/// turned down, so either is dropped.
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
		DateTime cloudTimeStamp = m_cloudData.GetDateTime(c_timeStampKey, DateTime.MinValue);
		if (cloudTimeStamp == GetDateTime(c_timeStampKey, DateTime.MinValue) ||
			(ContainsKey(c_decidedCloudTimeStampKey) && cloudTimeStamp == GetDateTime(c_decidedCloudTimeStampKey, DateTime.MinValue)))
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

	/// <summary>
	/// The player took the cloud copy or kept the local save: the copy's time stamp is kept in the
	/// save so that copy is not offered again, and the copy is dropped.
	/// </summary>
	public void SetCloudDataDecided()
	{
		if (m_cloudData != null)
		{
			SetDateTime(c_decidedCloudTimeStampKey, m_cloudData.GetDateTime(c_timeStampKey, DateTime.MinValue));
		}
		RemoveCloudData();
	}
}
