/*
 * Keeps one persistent instance that reads the Google Play Games cloud save and walks the player
 * through choosing cloud or local data when the two conflict. RequestCloudSaveRead starts an
 * asynchronous chain (open, read) that hands the bytes to PTCloudFile and marks GameData's save
 * store as needing a check. NeedsResolve and CheckConflicts then ask that store whether it is
 * conflicted; a cloud copy with a different SaveVersion is discarded, while a matching one fills
 * the static SaveInfo snapshots for display. CheckConflicts queues the conflict dialog once,
 * guarded by s_conflictFlowInProgress, and the dialog callbacks move through confirm or cancel
 * steps until OnConfirmCloud or OnConfirmLocal clears the flag and tells GameData which data to
 * use.
 */
using UnityEngine;

public class PTCloudSaveManager : MonoBehaviour 
{
	[SerializeField]	private PTUIDialogDefinition m_confirmCloudDialog;
	[SerializeField]	private PTUIDialogDefinition m_confirmLocalDialog;

	/// <summary>
	/// Looked up by name the first time StartConflictFlow runs and then cached; OnCancelChoice
	/// re-queues it, so StartConflictFlow must have run first.
	/// </summary>
	private PTUIDialogBase			m_saveConflictedDialog	= null;

	private static PTCloudSaveManager s_instance = null;
	/// <summary>
	/// Set only in CheckConflicts and cleared only by OnConfirmCloud or OnConfirmLocal, so repeated
	/// CheckConflicts calls queue the conflict dialog at most once per resolution.
	/// </summary>
	private static bool s_conflictFlowInProgress = false;

	/// <summary>
	/// Snapshot of one side of a conflict for display; both static instances are reused, so each
	/// Populate overwrites the fields in place.
	/// </summary>
	public class SaveInfo
	{
		public System.DateTime	timeStamp	= System.DateTime.MinValue;
		public string			device		= string.Empty;
		public int				level		= 1;
		public int				xpWithinLevel	= 0;
		public int				hardCurr		= 0;
		public int				softCurr		= 0;
		public string			knightName		= string.Empty;
		public bool				prologueDone	= true;

		/// <summary>
		/// With cloud true every field except prologueDone comes from kvs, falling back to the
		/// defaults shown; with cloud false only DeviceName comes from kvs and the rest from the
		/// live GameData player, stamped with local time. prologueDone is set only on the local
		/// path, so the cloud snapshot keeps its initial true.
		/// </summary>
		public void Populate( PTKeyValueStore kvs, bool cloud )
		{
			device	= kvs.GetString( "DeviceName", string.Empty );

			if( cloud )
			{
				timeStamp		= kvs.GetDateTime( "DateTimeStamp",		System.DateTime.MinValue );
				level			= kvs.GetInt(      "Player.Level", 1	);
				xpWithinLevel	= kvs.GetInt(      "Player.XP", 0		);
				hardCurr		= kvs.GetInt(      "Player.m_HardCurrency", 0 );
				softCurr		= kvs.GetInt(      "Player.m_SoftCurrency", 0 );
				knightName		= kvs.GetString(   "Player.KnightName", string.Empty );
			}
			else
			{
				GameDataPlayer playerData = GameData.GetInstance().GetPlayerData();

				timeStamp		= System.DateTime.Now;
				level			= playerData.GetCurrentLevel();
				xpWithinLevel	= playerData.GetCurrentXP();
				hardCurr		= playerData.GetCurrency( ECurrencyType.Hard );
				softCurr		= playerData.GetCurrency( ECurrencyType.Soft );
				knightName		= playerData.GetKnightName();
				prologueDone	= GameData.GetInstance().IsPrologueDone();
			}
		}
	}
	private static SaveInfo s_saveInfoLocal = new SaveInfo();
	private static SaveInfo s_saveInfoCloud = new SaveInfo();

	/// <summary>
	/// UtcNow of the last cloud read request; MinValue at startup and again after each resume.
	/// </summary>
	private static System.DateTime	s_lastCloudRetrievedDateTime = System.DateTime.MinValue;

	public static SaveInfo GetCloudSaveInfo()
	{
		return s_saveInfoCloud;
	}

	public static SaveInfo GetLocalSaveInfo()
	{
		return s_saveInfoLocal;
	}

	public static PTCloudSaveManager GetInstance()
	{
		return s_instance;
	}

	/// <summary>
	/// Entry point for the dialog buttons: routes the pick to the live instance and does nothing
	/// before Awake has set it.
	/// </summary>
	public static void TakeCloudSave( bool takeCloud )
	{
		if( s_instance != null )
		{
			if( takeCloud )
			{
				s_instance.OnTakeCloudSave();
			}
			else
			{
				s_instance.OnTakeLocalSave();
			}
		}
	}

	// Use this for initialization
	void Awake () 
	{
		DontDestroyOnLoad( gameObject );	
		
		s_instance = this;

		// Both helpers go through GameData's save store, so GameData must already provide it when
		// this Awake runs.
		SetCloudSaveNeedsChecking();
		SetCloudSaveStatusUnknown();
	}

	private void SetLastSuccessfulSave()
	{
		PTCloudSaveKeyValueStore uploadKvs = GameData.GetInstance().GetSaveData();

		uploadKvs.SetLastSuccessfulSave();
	}

	private void SetCloudSaveStatusKnown()
	{
		PTCloudSaveKeyValueStore uploadKvs = GameData.GetInstance().GetSaveData();

		uploadKvs.SetCloudSaveStatusKnown();
	}

	private void SetCloudSaveStatusUnknown()
	{
		PTCloudSaveKeyValueStore uploadKvs = GameData.GetInstance().GetSaveData();

		uploadKvs.SetCloudSaveStatusUnknown();
	}

	private void SetCloudSaveNeedsChecking()
	{
		PTCloudSaveKeyValueStore uploadKvs = GameData.GetInstance().GetSaveData();

		uploadKvs.SetCloudSaveNeedsChecking();
	}

	void OnApplicationPause(bool paused) 
	{
		// Resetting to MinValue on resume makes the last retrieval read as older than any real
		// time.
		if (!paused)
		{
			s_lastCloudRetrievedDateTime = System.DateTime.MinValue;
		}
	}


	public void RequestCloudSaveRead()
	{
		// Android
		if(GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
		{
			GooglePlayGames.PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution("savedata.dat", GooglePlayGames.BasicApi.DataSource.ReadCacheOrNetwork, GooglePlayGames.BasicApi.SavedGame.ConflictResolutionStrategy.UseUnmerged,  CloudSaveOpenedForLoad);
		}

		// Stamped even when the player is not authenticated and no read was started.
		s_lastCloudRetrievedDateTime = System.DateTime.UtcNow;
	}

	private void CloudSaveOpenedForLoad(GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus status, GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata game)
	{
		if (status == GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus.Success)
		{
			GooglePlayGames.PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(game, CloudSaveLoaded);
		}
		else
		{
			Debug.LogWarning("Error opening game: " + status);
		}
	}

	private void CloudSaveLoaded(GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus status, byte[] data)
	{
		if (status == GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus.Success)
		{
			if (data != null) {
				Debug.Log("SaveGameLoaded, success=" + status + ", data: " + data.Length);
			} else {
				Debug.Log("SaveGameLoaded, success=" + status + ", data: null");
			}

			// On success data may still be null; it is passed on unchanged.
			PTCloudFile.SetRetrievedCloudSave( data );
			
			// need to set this so UpdateScreenState is triggered
			SetCloudSaveStatusKnown();
			SetCloudSaveNeedsChecking();
		}
		else
		{
			Debug.LogWarning("Error reading game: " + status);
		}
	}

	public static System.DateTime GetLastCloudRetrieval()
	{
		return s_lastCloudRetrievedDateTime;
	}

	/// <summary>
	/// Asks the local store to refresh its conflict state first, then vets the cloud copy so the
	/// dialog is never offered data saved under another format version.
	/// </summary>
	private static void CheckCloudSave()
	{
		PTCloudSaveKeyValueStore localSaveKVS = GameData.GetInstance().GetSaveData();
		if( localSaveKVS == null )	return;

		localSaveKVS.CheckCloudSaveIfNeedsChecking();

		// we don't care about SaveVersion in this kvs, because we always want to pull it down 
		if( localSaveKVS.IsConflicted() )
		{
			PTKeyValueStore cloudDataKVS = localSaveKVS.GetCloudData();
			// Defaults to -1 when the cloud data has no SaveVersion, so such data is removed
			// unless the current version is also -1.
			int cloudSaveVersion = cloudDataKVS.GetInt( "SaveVersion", -1 );
			if( cloudSaveVersion != GameData.GetInstance().GetSaveVersion() )
			{
				localSaveKVS.RemoveCloudData();
			}
			else
			{
				s_saveInfoCloud.Populate( cloudDataKVS, true );
				s_saveInfoLocal.Populate( localSaveKVS, false );
			}			
		}
	}

	/// <summary>
	/// Queues the dialog only when a conflict exists, no flow is running and the dialog manager is
	/// ready; otherwise it returns and a later call can try again.
	/// </summary>
	public static void CheckConflicts()
	{
		if( s_instance == null )	return;

		PTCloudSaveKeyValueStore localSaveKVS = GameData.GetInstance().GetSaveData();

		if( localSaveKVS != null && localSaveKVS.IsConflicted() &&
			!s_conflictFlowInProgress &&
			PTUIDialogManager.IsReady() )
		{
			s_conflictFlowInProgress = true;
			s_instance.StartConflictFlow();
		}
	}

	/// <summary>
	/// Not read-only: through CheckCloudSave it may remove cloud data or refresh the snapshots. It
	/// returns false while a flow is running, which is why NeedsResolveOrResolveInProgress also
	/// checks the flag.
	/// </summary>
	public static bool NeedsResolve()
	{
		CheckCloudSave();

		PTCloudSaveKeyValueStore localSaveKVS = GameData.GetInstance().GetSaveData();
		if( localSaveKVS == null )
		{
			return false;
		}

		return localSaveKVS.IsConflicted() && !s_conflictFlowInProgress;
	}

    public static bool NeedsResolveOrResolveInProgress()
    {
        return NeedsResolve() || s_conflictFlowInProgress;
    }

	public void StartConflictFlow()
	{
		if( m_saveConflictedDialog == null )
		{
			m_saveConflictedDialog = PTUIDialogManager.GetListedDialog( "UIDialog_SaveConflict" );
		}

		PTUIDialogManager.QueueDialog( m_saveConflictedDialog, PTUIDialogManager.BackgroundMode.Blur, 0.0f );
	}

	/// <summary>
	/// Swaps the conflict dialog for the confirm step; OnCancelChoice goes back to the conflict
	/// dialog and OnConfirmCloud finishes the flow.
	/// </summary>
	public void OnTakeCloudSave()
	{
		PTUIDialogManager.GetActiveDialog().Close();
		PTUIDialogManager.QueueDialog( m_confirmCloudDialog, PTUIDialogManager.BackgroundMode.Blur, 0.0f );
	}

	public void OnTakeLocalSave()
	{
		PTUIDialogManager.GetActiveDialog().Close();
		PTUIDialogManager.QueueDialog( m_confirmLocalDialog, PTUIDialogManager.BackgroundMode.Blur, 0.0f );
	}

	public void OnConfirmCloud()
	{
		// Cleared before handing off so a later conflict can start a fresh flow.
		s_conflictFlowInProgress = false;

		GameData.GetInstance().OnSetUseCloudData( true );
	}

	public void OnConfirmLocal()
	{
		s_conflictFlowInProgress = false;

		GameData.GetInstance().OnSetUseCloudData( false );
	}

	public void OnCancelChoice()
	{
		PTUIDialogManager.GetActiveDialog().Close();
		PTUIDialogManager.QueueDialog( m_saveConflictedDialog, PTUIDialogManager.BackgroundMode.Blur, 0.0f );
	}
}
