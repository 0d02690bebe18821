using UnityEngine;

/// <summary>
/// Shows what a reward gives.
/// </summary>
public class UIRewardView : MonoBehaviour
{
	[SerializeField] private PTTextMeshPro m_descriptionText;

	public void Show(RewardInstance reward)
	{
		m_descriptionText.text = reward.GetDescription();
	}
}
