using UnityEngine;

/// <summary>
/// A supply-run slot on the screen: its reward and its chance.
/// </summary>
public class UISupplyRunReward : MonoBehaviour
{
	[SerializeField] private UIRewardView m_rewardView;
	[SerializeField] private PTTextMeshPro m_chanceText;

	public RewardInstance RewardInstance { get; set; }

	public UIRewardView GetRewardView()
	{
		return m_rewardView;
	}

	public void ShowReward()
	{
		m_rewardView.Show(RewardInstance);
	}

	/// <summary>
	/// Shows the chance in per cent.
	/// </summary>
	public void Refresh(float chance)
	{
		m_chanceText.text = string.Format("{0:0}%", chance);
	}
}
