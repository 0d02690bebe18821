using UnityEngine;

/// <summary>
/// The dialog offering the cloud save or the local save when the two conflict; each side shows its
/// device, time, level, currencies and knight name.
/// </summary>
public class UIDialog_SaveConflict : PTUIDialogBase
{
	/// <summary>
	/// The labels showing one save's summary.
	/// </summary>
	[System.Serializable]
	public class SaveInfoLabels
	{
		public PTTextMeshPro m_device;
		public PTTextMeshPro m_time;
		public PTTextMeshPro m_level;
		public PTTextMeshPro m_hardCurrency;
		public PTTextMeshPro m_softCurrency;
		public PTTextMeshPro m_knightName;
	}

	[SerializeField] private SaveInfoLabels m_cloudLabels;
	[SerializeField] private SaveInfoLabels m_localLabels;

	public override void Open()
	{
		base.Open();

		Show( m_cloudLabels, PTCloudSaveManager.GetCloudSaveInfo() );
		Show( m_localLabels, PTCloudSaveManager.GetLocalSaveInfo() );
	}

	private void Show( SaveInfoLabels labels, PTCloudSaveManager.SaveInfo info )
	{
		labels.m_device.text		= info.device;
		labels.m_time.text			= info.timeStamp.ToLocalTime().ToString( "g" );
		labels.m_level.text			= info.level.ToString();
		labels.m_hardCurrency.text	= info.hardCurr.ToString();
		labels.m_softCurrency.text	= info.softCurr.ToString();
		labels.m_knightName.text	= info.knightName;
	}

	public void TakeCloudSave()
	{
		PTCloudSaveManager.TakeCloudSave( true );
	}

	public void TakeLocalSave()
	{
		PTCloudSaveManager.TakeCloudSave( false );
	}
}
