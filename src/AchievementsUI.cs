/*
 * Persistent singleton that loads the achievements at start and picks the portrait or landscape
 * profile window by screen shape. It shows a three-second popup on the shared notification panel
 * for each unlock or level-up raised by AchievementsManager. Opening the profile window pauses the
 * game by saving and zeroing Time.timeScale, and closing it, also with Escape, restores the saved
 * scale. A debug OnGUI overlay lists each achievement with its progress and has buttons that add
 * progress, XP or gold.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AchievementsUI : MonoBehaviour {
	public ProfileWindow profileWindowHorizontal;
	public ProfileWindow profileWindowVertical;
	ProfileWindow profileWindow;
	public AchievementPanel notification;
	public bool debug;
	Vector2 scrollPos;

	public static AchievementsUI Instance;

	void Awake() {
		if (Instance != null) {
			// Any later copy destroys itself, for instance when the scene holding it is loaded
			// again, so the events are subscribed only once.
			Destroy(gameObject);
		}
		else {
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}

	void Start() {
		// Portrait layout is used when the screen is taller than it is wide.
		profileWindow = Screen.height > Screen.width ? profileWindowVertical : profileWindowHorizontal;
		notification.gameObject.SetActive(false);
		AchievementsManager.LoadAchievements();
		AchievementsManager.OnUnlock += ShowNotify;
		AchievementsManager.OnLevelUp += ShowLevelUpNotify;
	}

	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape) && profileWindow.gameObject.activeSelf) {
			CloseProfileWindow();
		}
	}

	IEnumerator ShowNotification(Achievement ach) {
		notification.Setup(ach);
		notification.gameObject.SetActive(true);
		// Real time is used because the profile window sets timeScale to 0, which would stall a
		// scaled-time wait.
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < start + 3) {
			yield return null;
		}
		notification.gameObject.SetActive(false);
	}

	public void ShowNotify(Achievement ach) {
		StartCoroutine(ShowNotification(ach));
	}

	public void ShowLevelUpNotify(int level) {
		// Level-up popups reuse the achievement panel with a temporary Achievement; level is
		// zero-based, so adding 1 matches the level the player sees.
		Achievement ach = new Achievement();
		ach.name = "Level Up!";
		ach.description = "Your level now is: " + (level+1).ToString();
		ach.rewardedXP = 0;
		StartCoroutine(ShowNotification(ach));
	}

	float tempTScale = 1f;
	public void ShowProfileWindow() {
		profileWindow.gameObject.SetActive(true);
		profileWindow.Setup();
		// The old scale is read before zeroing so CloseProfileWindow can restore it.
		tempTScale = Time.timeScale;
		Time.timeScale = 0;
	}

	public void CloseProfileWindow() {
		profileWindow.gameObject.SetActive(false);
		Time.timeScale = tempTScale;
	}

	void OnGUI() {
		if (debug) {
			GUI.Label(new Rect(0, 0, 100, 50), "Achievements Debug Mode");
			if (AchievementsManager.achs.Count > 0) {
				scrollPos = GUI.BeginScrollView(new Rect(0, 50, Screen.width/5, Screen.height/2), scrollPos, new Rect(0, 0, Screen.width/5, 30 * AchievementsManager.achs.Count), false, true);
				for (int i = 0; i < AchievementsManager.achs.Count; i++) {
					if (GUI.Button(new Rect(0, 30 * i, Screen.width/5, 30), AchievementsManager.achs[i].id + " : " + AchievementsManager.achs[i].CurrentProgress + "/" + AchievementsManager.achs[i].MaxProgress)) {
						// Each click adds one progress point through the manager, so unlock events
						// and XP rewards fire just as they do in play.
						AchievementsManager.AddProgress(AchievementsManager.achs[i].id, 1);
					}
				}
				GUI.EndScrollView();
			}
			if (GUI.Button(new Rect(Screen.width-Screen.width/5, 0, Screen.width/5, 50), "" + AchievementsManager.CurrentXP + "/" + AchievementsManager.XPToNextLevel + "\n Player Level: " + (AchievementsManager.CurrentLvl + 1).ToString())) {
				AchievementsManager.AddXP(10000);
				Debug.Log("Added 10000 XP");
			}
			if (GUI.Button(new Rect(Screen.width-Screen.width/5, 50, Screen.width/5, 50), "Gold: " + AchievementsManager.CurrentGold.ToString())) {
				AchievementsManager.AddGold(10000);
				Debug.Log("Added 10000 Gold");
			}
		}
	}
}
