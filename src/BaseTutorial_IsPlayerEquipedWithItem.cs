/*
 * Tutorial stage that succeeds on entry if the active knight's item in the configured slot has the
 * configured subtype, and fails otherwise.
 */
using UnityEngine;

public class BaseTutorial_IsPlayerEquipedWithItem : PTTutorialStage
{
	[SerializeField]
	private ItemSlot m_RequiredItemSlot;

	[SerializeField]
	private ItemSubType m_RequiredItemSubtype;

	public override void OnEnter()
	{
		base.OnEnter ();

		bool bHasEquippedWeapon = IsPlayerWieldingRequiredItem();	

		if( bHasEquippedWeapon )
		{
			OnSucceeded();
		}
		else
		{
			OnFailed();
		}

	} 

	public override bool Process( float fTimeStep )
	{
		return GetStageIsCompleted();
	}

	bool IsPlayerWieldingRequiredItem()
	{
		KnightState KnightState = GameData.GetInstance().GetActiveKnightState();

		// Only the subtype is compared, so any item of that subtype in the slot passes the check.
		if( KnightState.GetEquippedItem( m_RequiredItemSlot).GetSubType() == m_RequiredItemSubtype)
		{
			return true;
		}
		return false;
	}

}
