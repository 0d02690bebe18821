/*
 * Stage that enables or disables zoom on entry, then succeeds.
 */
using UnityEngine;

public class ZoomTutorial_TogglePlayerZoomAbility : PTTutorialStage
{
	[SerializeField] private bool toggle = true;

	public override void OnEnter()
	{
		base.OnEnter();

		GameFeatures.GetInstance().SetZoomAvailability(toggle);

		OnSucceeded();
	}
}
