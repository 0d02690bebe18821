using UnityEngine;

public class PTInternet : MonoBehaviour {

	static PTInternet instance;

	// test connection a maximum of once per second 
	const float conTestPeriod = 1;
	float timer = conTestPeriod;
	static bool isConnected_flag;

	/// <summary>
	/// The first call creates a persistent object and runs one Update at once; timer starts at the
	/// period, so the flag is filled before being returned.
	/// </summary>
	public static bool IsConnected()
	{
		if(instance == null)
		{
			GameObject go = new GameObject("PTInternet");
			instance = go.AddComponent<PTInternet>();
			go.GetComponent<PTInternet>().Update();
		}
		return isConnected_flag;
	}

	/// <summary>
	/// Reads reachability directly each call; this only reports whether a network route exists, not
	/// whether a server answers.
	/// </summary>
	public static bool IsConnected_()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
	// Use this for initialization
	public void Start () 
	{
		instance = this;		
		DontDestroyOnLoad( gameObject );
	}

	// Update is called once per frame
	public void Update () 
	{
		// unscaled, so the check still runs while the game is paused
		timer += Time.unscaledDeltaTime;

		if(timer >= conTestPeriod)
		{
			timer = 0;
			isConnected_flag = IsConnected_();
		}
	}
}
