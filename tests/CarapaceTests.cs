/*
 * A single end-to-end test of the carapace missile weapon in a booted mission. It locks on-screen
 * enemies, releases the lock, then steps frames until the missiles land, and checks which enemy is
 * hit first, the charge counts, the out-of-ammo display and the recharge.
 */
using UnityEngine;
using Xunit;

public class CarapaceTests : TestScene
{
	[Fact]
	public void LocksEnemiesOnScreenByPriorityThenFiresBurstsWithItsCharges()
	{
		Boot();
		Scene.Audio();
		Scene.MissionParts mission = Scene.Mission();
		AttackableObject large = Scene.Enemy("Giant", AttackableLockType.LargeUnit, new Vector3(-5, 0, 30));
		AttackableObject troop = Scene.Enemy("Boy", AttackableLockType.GroundTroop, new Vector3(5, 0, 30));
		AttackableObject behind = Scene.Enemy("Sneak", AttackableLockType.GroundTroop, new Vector3(0, 0, -60));
		PlayerCarapaceWeapon weapon = mission.Player.m_CarapaceWeapon;
		Assert.Same(mission.Player.GetComponentInChildren<PlayerCarapaceMissiles>(), weapon);
		EngineHost.Frames(2, 0.05f);

		int usesBefore = Analytics.GetCastedInstance().GetStatsTracker().GetCount(AnalyticsStatsTracker.ECount.CarapaceUses);
		// Locking from this screen point marks only the two enemies in front of the camera; the
		// enemy at z -60 is behind the camera and gets no marker.
		weapon.BeginTargetLocking(new Vector3(960, 100, 0));
		Assert.Equal(2, mission.Hud.GetComponentsInChildren<HUDLockedTarget>().Length);
		weapon.EndTargetLocking(true);
		Assert.Empty(mission.Hud.GetComponentsInChildren<HUDLockedTarget>());
		Assert.Equal(usesBefore + 1, Analytics.GetCastedInstance().GetStatsTracker().GetCount(AnalyticsStatsTracker.ECount.CarapaceUses));

		// One counter bounds both wait loops together, so the two hits must come within 200 frames
		// in all.
		int frames = 0;
		while (troop.GetHP() == 1000f && frames++ < 200)
			EngineHost.Frame(0.05f);
		Assert.True(troop.GetHP() < 1000f);
		Assert.Equal(1000f, large.GetHP());
		Assert.Equal(15, weapon.GetCooldown().GetNumCharges());
		while (large.GetHP() == 1000f && frames++ < 200)
			EngineHost.Frame(0.05f);
		Assert.True(large.GetHP() < 1000f);
		Assert.Equal(14, weapon.GetCooldown().GetNumCharges());
		Assert.Equal(1000f, behind.GetHP());

		weapon.BeginTargetLocking(new Vector3(960, 100, 0));
		Assert.True(mission.Hud.transform.Find("OutOfAmmo").gameObject.activeSelf);
		// Ten simulated seconds of frames bring the charges up to 16.
		EngineHost.Frames(100, 0.1f);
		Assert.Equal(16, weapon.GetCooldown().GetNumCharges());
	}
}
