using UnityEngine;


public class AudioBankInit : MonoBehaviour
{
	AudioBankSetup abs;
	/// <summary>
	/// Banks load in Awake so sounds are ready before any Start runs.
	/// </summary>
	void Awake() {
		abs = GetComponent<AudioBankSetup>();
		if(abs!=null)
			abs.Initialize();
	}

	/// <summary>
	/// The banks loaded in Awake are unloaded with the component.
	/// </summary>
	void OnDestroy() {
		if(abs!=null)
			abs.Uninitialize();
	}
}
