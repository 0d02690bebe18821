/// <summary>
/// Tracks what happens during play for the analytics: here, whether the last video advert was
/// watched to the end.
/// </summary>
public class PTStatsTracker
{
	private bool m_bVideoAdvertFinished = false;

	public void SetVideoAdvertFinished(bool bFinished)
	{
		m_bVideoAdvertFinished = bFinished;
	}

	public bool IsVideoAdvertFinished()
	{
		return m_bVideoAdvertFinished;
	}
}
