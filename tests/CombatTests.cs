/*
 * Tests combat rules on a booted game: damage from player stats, crits and enemy level; armour
 * resistance and lock-on limits; the slowed time and filtered music during melee; and aiming
 * through scenery once it has been triggered. xUnit makes a new instance for each test, so the
 * constructor boots once per test.
 */
using UnityEngine;
using Xunit;

public class CombatTests : TestScene
{
	public CombatTests()
	{
		Boot();
	}

	/// <summary>
	/// Builds a bare AttackDef with the given slot and base damage; player attacks are missiles and
	/// enemy attacks are rockets.
	/// </summary>
	static AttackDef Attack(AttackSource source, ItemSlot slot, float damage)
	{
		AttackDef def = ScriptableObject.CreateInstance<AttackDef>();
		def.Source = source;
		def.Type = source == AttackSource.Player ? AttackType.Missile : AttackType.EnemyRocket;
		def.PlayerSlot = slot;
		def.Damage = damage;
		return def;
	}

	[Fact]
	public void AttackDamageFollowsStatsCritsAndEnemyLevel()
	{
		PlayerStats stats = GameData.GetInstance().GetPlayerData().GetStats();
		AttackDef missile = Attack(AttackSource.Player, ItemSlot.Weapon_Carapace, 0f);
		missile.PlayerDamageScale = 2f;
		AttackInfo info = new AttackInfo();

		// Seeding 3 and drawing a variance and then a crit roll predicts what GetAttackInfo draws
		// after the same reseed, as long as it draws these two values in this order.
		Random.InitState(3);
		float variance = Random.Range(0.95f, 1.05f);
		bool crit = Random.Range(0f, 1f) <= stats.m_fCritChance;
		Random.InitState(3);
		missile.GetAttackInfo(info);
		Assert.Equal(crit, info.Crit);
		// The expected damage is the carapace stat times the variance, times 1.5 on a crit, times
		// the PlayerDamageScale of 2; the base damage of 0 plays no part.
		Assert.Equal(stats.m_fCarapaceDamage * variance * (crit ? 1.5f : 1f) * 2f, info.Damage, 3);

		// With a crit chance of 1 every roll crits, so the crit branch is checked whatever seed 3
		// produced.
		stats.m_fCritChance = 1f;
		Random.InitState(3);
		missile.GetAttackInfo(info);
		Assert.True(info.Crit);
		Assert.Equal(stats.m_fCarapaceDamage * variance * 1.5f * 2f, info.Damage, 3);

		// A melee attack does not crit, even at a 100% crit chance.
		AttackDef melee = Attack(AttackSource.Player, ItemSlot.Weapon_Melee, 0f);
		melee.GetAttackInfo(info);
		Assert.False(info.Crit);

		AttackDef rocket = Attack(AttackSource.Enemy, ItemSlot.Weapon_Gun, 50f);
		// At level 3 the rocket's base damage of 50 becomes 60.
		rocket.GetAttackInfo(info, 3);
		Assert.Equal(60f, info.Damage, 3);
	}

	[Fact]
	public void ArmourResistsAndLimitsLockOns()
	{
		AttackableObject enemy = Scene.Enemy("Brute", AttackableLockType.LargeUnit, Vector3.zero);
		enemy.Armor.Resistances[(int)AttackType.Missile] = 0.5f;
		AttackInfo attack = new AttackInfo(AttackType.Missile, AttackSource.Player, 300f);
		Assert.Equal(0.5f, ArmorDef.ReturnResistance(attack, enemy));
		// The test expects the 300 missile damage to read 150 after these two calls, halved by the
		// 0.5 resistance.
		Assert.Equal(7, ArmorDef.GetMaxLockOns(enemy, attack));
		Assert.Equal(150f, attack.Damage);

		AttackableObject unarmoured = Scene.Enemy("Minion", AttackableLockType.GroundTroop, Vector3.zero);
		unarmoured.Armor = null;
		attack = new AttackInfo(AttackType.Missile, AttackSource.Player, 300f);
		// With no armour at all, resistances leave the damage as it was.
		ArmorDef.ApplyResistances(attack, unarmoured);
		Assert.Equal(300f, attack.Damage);

		ArmorDef shortList = ScriptableObject.CreateInstance<ArmorDef>();
		shortList.Resistances = new float[] { 0.25f };
		// A short resistance array is padded to one entry per attack type and keeps its values.
		// ValidateResistances returns true for that change and false once the array is already
		// full length.
		Assert.True(shortList.ValidateResistances());
		Assert.Equal(AttackInfo.TotalAttackTypeCount, shortList.Resistances.Length);
		Assert.Equal(0.25f, shortList.Resistances[0]);
		Assert.False(shortList.ValidateResistances());
	}

	[Fact]
	public void MeleeRunsAtThePlayersMeleeTimeScaleWithTheMusicAtItsPitch()
	{
		PTMusic music = Scene.Audio();
		Scene.MissionParts mission = Scene.Mission();
		AttackableObject brute = Scene.Enemy("Brute", AttackableLockType.LargeUnit, new Vector3(0, 0, 5));
		MeleePlayer melee = mission.Player.GetMeleePlayer();
		melee.BeginMelee(brute);
		EngineHost.Frame(0.05f);
		// During melee, time runs at half speed and the music's low-pass cutoff drops to 11000 Hz,
		// while its pitch stays at 1.
		Assert.Equal(0.5f, Time.timeScale);
		Assert.Equal(1f, music.GetCurrentPitch());
		AudioLowPassFilter filter = music.GetComponent<AudioLowPassFilter>();
		Assert.Equal(11000f, filter.cutoffFrequency);
		// Each tap is made once the timing bar reaches 0.7, with at most 20 taps.
		for (int taps = 0; melee.IsInMelee() && taps < 20; taps++)
		{
			while (melee.GetBarPosition() < 0.7f)
				EngineHost.Frame(0.05f);
			mission.Player.OnTap();
		}
		EngineHost.Frame(0.05f);
		Assert.True(brute.IsDead());
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1f, music.GetCurrentPitch());
		Assert.Equal(22000f, filter.cutoffFrequency);
	}

	[Fact]
	public void TriggeredSceneryNoLongerStopsTheAim()
	{
		Scene.MissionParts mission = Scene.Mission();
		AttackableSceneryItem wall = Scene.Inactive<AttackableSceneryItem>("Wall");
		// The collider is added while the wall is inactive, so it is in place when the wall is
		// enabled. The collider's front face lies nearer than z 20, so the aim ray stops short of
		// the wall's centre.
		wall.gameObject.AddComponent<BoxCollider>();
		wall.transform.position = new Vector3(0, 2, 20);
		wall.Armor = Scene.Armour(100f);
		wall.gameObject.SetActive(true);
		EngineHost.Frame(0.1f);
		Vector2 onWall = mission.Cameras.GetMainCamera().WorldToScreenPoint(wall.transform.position);
		Vector3 hit;
		mission.Cameras.RaycastAimPos(onWall, out hit);
		Assert.True(hit.z < 20f);

		// Triggering the wall takes it out of the aim raycast, so the ray now goes past it.
		wall.Trigger(null);
		EngineHost.Frame(0.1f);
		mission.Cameras.RaycastAimPos(onWall, out hit);
		Assert.True(hit.z > 20f);
	}
}
