/*
 * Fills a notification with an achievement's localised title and description, and reports that the
 * achievement display has finished when it expires.
 */
using TMPro;
using UnityEngine;

public class UIAchievementNotification : UINotification
{
	[SerializeField]
	private TextMeshProUGUI m_achievementTitle;

	[SerializeField]
	private TextMeshProUGUI m_achievementDescription;

	public void SetUp(Achievement achievement)
	{
		m_achievementTitle.text = GameText.Get(achievement.Name);
		m_achievementDescription.text = GameText.Get(achievement.Description);
	}

	public override void OnExpiry()
	{
		Achievement.DisplayFinishedCallback();
	}
}
