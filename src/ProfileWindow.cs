/*
 * Rebuilds the profile screen on each Setup. It destroys the earlier achievement panels, creates
 * one panel from the prefab for each achievement in AchievementsManager, and writes the player's
 * XP against the next threshold, the level counted from 1, and the gold.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ProfileWindow : MonoBehaviour {
	public Text playerLvlField;
	public Text playerXPField;
	public Text playerGoldField;
	public GameObject achievementsContainer;
	public AchievementPanel achievementPrefab;
	List<AchievementPanel> achievementPanels = new List<AchievementPanel>();
	

	public void Setup() {
		if (achievementPanels.Count > 0) {
			foreach (AchievementPanel ap in achievementPanels) {
				Destroy(ap.gameObject);
			}
		}
		achievementPanels.Clear();
		for (int i = 0; i < AchievementsManager.achs.Count; i++) {
			AchievementPanel ap = Instantiate(achievementPrefab);
			ap.transform.SetParent(achievementsContainer.transform);
			ap.transform.localScale = Vector3.one;
			ap.Setup(AchievementsManager.achs[i]);
			achievementPanels.Add(ap);
		}
		playerXPField.text = AchievementsManager.CurrentXP + " / " + AchievementsManager.XPToNextLevel;
		playerLvlField.text = (AchievementsManager.CurrentLvl+1).ToString();
		playerGoldField.text = AchievementsManager.CurrentGold.ToString();
	}
}
