using UnityEngine;

/// <summary>
/// The banner shown when an achievement unlocks (Game.OnUnlockAchievement). It shows the
/// achievement's title, text and icon and keeps its id, which AnimationCallback.FinishedAchievementBanner
/// takes off the queue when the banner's animation ends.
/// </summary>
public class AchievementBanner : MonoBehaviour {

	public tk2dTextMesh titleText;
	public tk2dTextMesh descriptionText;
	public tk2dBaseSprite iconSprite;

	[HideInInspector]
	public string achievementId;

	public void updateForAchievementId (string achievementId) {
		this.achievementId = achievementId;
		if (titleText != null) {
			titleText.text = SaveSystem.AchievementTitleForId (achievementId);
			titleText.Commit ();
		}
		if (descriptionText != null) {
			descriptionText.text = SaveSystem.AchievementTextForId (achievementId);
			descriptionText.Commit ();
		}
		if (iconSprite != null) {
			iconSprite.SetSprite (SaveSystem.AchievementIconForId (achievementId));
		}
	}
}
