/*
 * Fills one achievement row from an Achievement: name, formatted description, locked or unlocked
 * background colour, a progress bar, and a gold claim button that appears only for unlocked,
 * unclaimed rewards above zero. Claiming adds the gold; for repeating achievements it also
 * advances the level and clears the claimed flag, and then the parent ProfileWindow rebuilds every
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementPanel : MonoBehaviour
{
	public Text nameField;
	public Text descriptionField;
	
	public Color lockedColor;
	public Color unlockedColor;
	
	public Achievement achievement;
	
	public Button rewardButton;
	public Image progressImage;


	public void Setup(Achievement ach) {
		if (nameField != null) {
			nameField.text = ach.name;
		}
		if (descriptionField != null) {
			descriptionField.text = ach.Description;
		}
		GetComponent<Image>().color = ach.Unlocked ? unlockedColor : lockedColor; 
		achievement = ach;
		if (rewardButton != null) {
			if (!ach.rewardReceived && ach.Unlocked && ach.RewardedGold > 0) {
				rewardButton.gameObject.SetActive(true);
				rewardButton.GetComponentInChildren<Text>().text = "+" + ach.RewardedGold;
				// Listeners are cleared first because the same panel can be set up more than once,
				// and stacked listeners would each pay the gold.
				rewardButton.onClick.RemoveAllListeners();
				rewardButton.onClick.AddListener(() => {
					ach.rewardReceived = true;
					AchievementsManager.AddGold(ach.RewardedGold);
					rewardButton.gameObject.SetActive(false);
					if ((ach.repeated && ach.calculatingMethod == Achievement.CalculatingMethod.FUNCTION) ||
						(ach.calculatingMethod == Achievement.CalculatingMethod.MANUAL && ach.currentLevel < ach.achLevels.Count)) {
						// Clearing the flag after a level advance lets the next level's reward be
						// claimed.
						ach.rewardReceived = false;
						ach.NextLevel();
					}
					GetComponentInParent<ProfileWindow>().Setup();
				});
			}
			else {
				rewardButton.gameObject.SetActive(false);
			}
		}
		if (progressImage != null) {
			// Fraction of the current target reached, so 3 of 10 fills 0.3 of the image.
			progressImage.fillAmount = (float)achievement.CurrentProgress / achievement.MaxProgress;
		}
	}
}
