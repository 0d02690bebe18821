using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using UnityEngine;

/// <summary>
/// The game's server (GameSparks): signs in with the device, and with Google once Play Games is
/// signed in.
/// </summary>
public class BackEnd
{
	private static BackEnd s_instance;

	private string m_userID = string.Empty;

	public static BackEnd GetInstance()
	{
		if (s_instance == null)
		{
			s_instance = new BackEnd();
		}
		return s_instance;
	}

	public bool IsGameSparksLoggedIn { get; private set; }

	public string GetUserID()
	{
		return m_userID;
	}

	public void Login()
	{
		new DeviceConnectRequestWithCustomDeviceID()
			.setParam("deviceId", SystemInfo.deviceUniqueIdentifier)
			.setParam("displayName", GameData.GetInstance().GetPlayerData().GetKnightName())
			.Send(OnAuthenticated);
	}

	/// <summary>
	/// Signs in with the Play Games server auth code.
	/// </summary>
	public void LoginWithGoogle()
	{
		PTGPGServicesManager.GetInstance().RequestServerAuthCode((bool success, string code) =>
		{
			if (success)
			{
				new GoogleConnectRequest().setParam("code", code).Send(OnAuthenticated);
			}
		});
	}

	private void OnAuthenticated(AuthenticationResponse response)
	{
		if (response.HasErrors)
		{
			Debug.LogWarning("BackEnd: sign-in failed");
			return;
		}
		m_userID = response.UserId;
		IsGameSparksLoggedIn = true;
		Debug.Log("BackEnd: signed in as " + m_userID);
	}
}
