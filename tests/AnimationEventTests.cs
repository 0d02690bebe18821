/*
 * Drives the walker's animation-event callbacks by hand and checks what each one does. They switch
 * on an effect, kill a destructible wall, play a sound at a bone's position, aim a launcher at the
 * player, and destroy the walker. A toggle component is expected to swap two object sets either
 * way. A keyframe clip is also expected to carry an attachment along a tracked bone, and to leave
 * an attachment on an unknown bone where it was.
 */
using UnityEngine;
using Xunit;

public class AnimationEventTests : TestScene
{
	[Fact]
	public void AnimationEventsToggleEffectsTriggerScenerySoundAndCarapace()
	{
		Boot();
		Scene.Audio();
		Scene.MissionParts mission = Scene.Mission();

		GameObject vfx = new GameObject("Muzzle");
		// The effect starts inactive, so the assertion after ActivateVFX shows the call switched
		// it on.
		vfx.SetActive(false);
		AttackableSceneryItem wall = Scene.Under<AttackableSceneryItem>("Wall", null);
		PTAnimationEventTrigger trigger = Scene.Inactive<PTAnimationEventTrigger>("Walker");
		NPCMissileLauncher launcher = Scene.Under<NPCMissileLauncher>("Carapace", trigger.transform);
		Transform jaw = new GameObject("Jaw").transform;
		jaw.position = new Vector3(3, 4, 5);
		trigger.m_VFX = new[] { vfx };
		// Slot 0 is a bare object with no scenery component, and only the wall in slot 1 is
		// checked. Triggering both slots is expected to go through without failing.
		trigger.m_destructibles = new[] { new GameObject("Crate"), wall.gameObject };
		trigger.m_SFX.Add(new PTAnimSFX { ID = "UI_Default", transform = jaw });
		trigger.gameObject.SetActive(true);

		trigger.ActivateVFX(0);
		Assert.True(vfx.activeSelf);
		trigger.TriggerDestructable(0);
		trigger.TriggerDestructable(1);
		Assert.True(wall.IsDead());
		trigger.AnimEventAudio(0);
		Assert.Equal(jaw.position, PTAudio.GetInstance().GetComponentInChildren<AudioSource>().transform.position);
		trigger.WeaponFire("Melee");
		// The launcher sits on an object named Carapace under the walker. Firing "Melee" is
		// expected to leave it without a target, and firing "Carapace" is expected to give it the
		// player.
		Assert.Null(launcher.GetTarget());
		trigger.WeaponFire("Carapace");
		Assert.Same(mission.Player.Ref, launcher.GetTarget());
		trigger.DestroyMe();
		// One frame lets the deferred destroy take effect, after which the engine object's
		// overloaded equality reports it as null.
		EngineHost.Frame(0.1f);
		Assert.True(trigger == null);

		PTAnimationEventToggle toggle = new GameObject("Toggle").AddComponent<PTAnimationEventToggle>();
		GameObject on = new GameObject("On"), off = new GameObject("Off");
		EngineHost.Set(toggle, "m_toggleOn", new[] { on });
		EngineHost.Set(toggle, "m_toggleOff", new[] { off });
		// The On object starts inactive and Off starts active, so Toggle has to flip both to pass.
		on.SetActive(false);
		toggle.Toggle();
		Assert.True(on.activeSelf && !off.activeSelf);
		toggle.InverseToggle();
		Assert.True(!on.activeSelf && off.activeSelf);
	}

	[Fact]
	public void AttachmentFollowsATrackedBone()
	{
		PTKeyframeAnim anim = Scene.Inactive<PTKeyframeAnim>("Knight");
		anim.m_TrackedBoneIDs = new[] { "Hand" };
		PTKeyframeAnim.Clip clip = new PTKeyframeAnim.Clip { Length = 2f };
		clip.Tracks.Add(new PTKeyframeAnim.BoneTrack
		{
			BoneID = "Hand",
			Times = new[] { 0f, 1f },
			Positions = new[] { Vector3.zero, new Vector3(0, 2, 0) },
			Rotations = new[] { Quaternion.identity, Quaternion.Euler(0, 90, 0) },
		});
		anim.m_CurrentClip = clip;
		anim.gameObject.SetActive(true);
		AttachmentTest sword = new GameObject("Sword").AddComponent<AttachmentTest>();
		sword.BoneID = "Hand";
		sword.KFAnimation = anim;
		AttachmentTest unknown = new GameObject("Shield").AddComponent<AttachmentTest>();
		unknown.BoneID = "Tail";
		unknown.KFAnimation = anim;
		unknown.transform.localPosition = new Vector3(9, 9, 9);

		// Five frames of 0.1 s reach 0.5 s, halfway between the keys at 0 and 1. The expected
		// values, (0,1,0) and 45° out of 90°, are the linear midpoints.
		EngineHost.Frames(5, 0.1f);
		Assert.Equal(new Vector3(0, 1, 0), sword.transform.localPosition);
		Assert.Equal(45f, Quaternion.Angle(Quaternion.identity, sword.transform.localRotation), 2);
		// At 1.5 s the time is past the last key (1 s) but inside the clip's 2 s length, so the
		// bone holds at its last key.
		EngineHost.Frames(10, 0.1f);
		Assert.Equal(new Vector3(0, 2, 0), sword.transform.localPosition);
		// No track in the clip names "Tail", so this attachment's local position is expected to
		// stay as set.
		Assert.Equal(new Vector3(9, 9, 9), unknown.transform.localPosition);
	}
}
