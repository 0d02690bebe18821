using UnityEngine;

/// <summary>
/// The start: builds the boot scene the game would load and runs the engine stand-in's frames.
/// </summary>
static class Program
{
	static void Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 90;

		new GameObject("[Global]").AddComponent<Global>();
		PTMusic music = Scene.Audio();
		new GameObject("[CurrencyBar]").AddComponent<UICurrencyBar>();
		Scene.Dialogs();
		Scene.Notifications();
		Scene.PurchaseHelper();
		Scene.Screens(Scene.Inactive<UIScreen_UpdateInfo>("UpdateInfo"));
		Scene.MissionParts mission = Scene.Mission();
		AttackableObject enemy = Scene.Enemy("Ork Boy", AttackableLockType.GroundTroop, new Vector3(0, 0, 40));

		// a pooled piece of debris, thrown by an explosion
		GameObject debris = EngineHost.NewPrefab("Debris");
		debris.AddComponent<ExplosionDebris>();
		PTPoolManager.InitPool(debris, 4);
		GameObject piece = PTPoolManager.AllocExplosionDebisWithCustomAdditionalVelocityFromPool(debris, PTPoolManager.EObjectType.FX, new Vector3(0, 2, 0));

		EngineHost.Frame(1f / 30f);
		music.PlayMusic(null, true, 1f, 0.5f);
		EngineHost.Frames(frames, 1f / 30f);

		Debug.Log("Example: debris at " + piece.transform.position + " after " + Time.frameCount + " frames; internet " + (PTInternet.IsConnected() ? "reachable" : "not reachable"));
		Debug.Log("Example: camera at " + mission.Cameras.GetMainCamera().transform.position + ", enemy '" + enemy.UnitID + "' " + (enemy.IsOnScreen() ? "on screen" : "off screen"));
		FreebladeIAPs catalogue = GameData.GetInstance().IAPCollection;
		Debug.Log("Example: store catalogue of " + catalogue.GetNumItems() + " packs, " + catalogue.GetCurrentAvailableIAPList(FB_IAPItem.IAPType.SoftCurrency | FB_IAPItem.IAPType.HardCurrency | FB_IAPItem.IAPType.Deal).Count + " on offer (the store stand-in is unpaid)");
		Debug.Log("Example: music '" + music.GetCurrentClipMusicID() + "' playing " + music.IsMusicPlaying() + "; screen '" + PTUIScreenManager.GetInstance().GetCurrentScreen().GetName() + "'");
	}
}
