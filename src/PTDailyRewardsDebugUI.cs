using UnityEngine;
using UnityEngine.UI;
#if UNITY_5_3 || UNITY_5_4_OR_NEWER
using UnitySceneManager = UnityEngine.SceneManagement.SceneManager;
using UnityEngine.SceneManagement;
#endif

public class PTDailyRewardsDebugUI : MonoBehaviour 
{
	const string WARNING_COL = "<#ff7777>";

	[SerializeField]
	GameObject TopLevelContent;
	[SerializeField]
	Button MinMaxButton;
	[SerializeField]
	GameObject MinimizableContent;
	[SerializeField]
	PTTweenerExtended AlphaTweener;

	[SerializeField]
	PTTextMeshPro TimeshiftText;
	[SerializeField]
	Button TimeShift_Minus1_btn;
	[SerializeField]
	Button TimeShift_Minus24_btn;
	[SerializeField]
	Button TimeShift_Plus1_btn;
	[SerializeField]
	Button TimeShift_Plus24_btn;
	[SerializeField]
	Button ResetAllButton;
	[SerializeField]
	Button SoftRefreshButton;
	[SerializeField]
	Button HardRefreshButton;
	
	[SerializeField]
	Button ToggleForceVIPButton;
	[SerializeField]
	PTTextMeshPro VIPStatusText;
	
	[SerializeField]
	Button ToggleForceNoGamesparks;
	[SerializeField]
	PTTextMeshPro GamesparksStatusText;
	[SerializeField]
	Button ToggleForceNoInternet;
	[SerializeField]
	PTTextMeshPro InternetStatusText;
	
	[SerializeField]
	PTTextMeshPro NotifDelayText;
	[SerializeField]
	Button NotifDelay_Minus1Min_btn;
	[SerializeField]
	Button NotifDelay_Minus1Hr_btn;
	[SerializeField]
	Button NotifDelay_Plus1Min_btn;
	[SerializeField]
	Button NotifDelay_Plus1Hour_btn;
	
	[SerializeField]
	PTTweenerExtended[] ArrowTweeners;

	[SerializeField]
	int MaxLogMessages = 6;
	[SerializeField]
	PTTextMeshPro LogOutput;


	void Awake()
	{
		// Hide Incase
		Destroy(this.gameObject);
	}
	

	public void ToggleVisible()
	{
	}

	
	public void ShowOnBoot()
	{
	}
}
