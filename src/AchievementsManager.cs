/*
 * Static store for the achievement list and for the player's XP, gold and level, with the stats
 * kept in PlayerPrefs. LoadAchievements reads the achievements and the level-curve settings
 * through XmlParse and fills PlayerLevels with the XP threshold for each of 99 levels; until it
 * runs, every threshold is zero. AddProgress advances one achievement, and when it unlocks it
 * raises OnUnlock and grants the achievement's XP through AddXP, which raises OnLevelUp for each
 * level gained.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

public class AchievementsManager
{
	public delegate void UnlockHandler(Achievement ach);
	public delegate void LevelUpHandler(int level);

	private static string achXmlPath = "xml/ach";
	private static string levelsXmlPath = "xml/levels";
	public static PlayerLevelsInfo levelsInfo;

	[XmlElement("Achievements")]
	public static List<Achievement> achs = new List<Achievement>();
	public static event UnlockHandler OnUnlock;
	public static event LevelUpHandler OnLevelUp;

	/// <summary>
	/// XP thresholds indexed by level; CurrentLvl is zero-based, and the UI shows CurrentLvl + 1.
	/// </summary>
	public static int[] PlayerLevels = new int[99];

	public static Achievement GetAchievementByID(string id) {
		return achs.Find(x => x.id == id);
	}

	#region Player's stats

	public static int CurrentXP {
		get	{
			return PlayerPrefs.GetInt("PlayerXP", 0);
		}
		private set {
			PlayerPrefs.SetInt("PlayerXP", value);
		}
	}

	public static int CurrentGold {
		get	{
			return PlayerPrefs.GetInt("PlayerGold", 0);
		}
		private set {
			PlayerPrefs.SetInt("PlayerGold", value);
		}
	}

	public static int CurrentLvl {
		get {
			return PlayerPrefs.GetInt("PlayerLevel", 0);
		}
		private set {
			PlayerPrefs.SetInt("PlayerLevel", value);
		}
	}

	/// <summary>
	/// Threshold of the level above the current one; at the top index it returns the current
	/// level's threshold so the read stays inside the array.
	/// </summary>
	public static int XPToNextLevel {
		get {
			return CurrentLvl < PlayerLevels.Length-1 ? PlayerLevels[CurrentLvl+1] : PlayerLevels[CurrentLvl];
		}
	}

	#endregion

	public static void AddXP(int count) {
		if (CurrentLvl < PlayerLevels.Length) {
			CurrentXP += count;
			if (CurrentXP >= XPToNextLevel) {
				// The body repeats through i-- while XP still covers the next threshold, so one
				// large grant can raise several levels and fire OnLevelUp for each. With
				// thresholds of 100, 250 and 400 for levels 1 to 3, a grant of 300 XP at level 0
				// ends at level 2.
				for (int i = 0; i < 1; i++) {
					if (CurrentLvl < PlayerLevels.Length-1) {
						CurrentLvl++;
						if (OnLevelUp != null) {
							OnLevelUp(CurrentLvl);
						}
						if (Facebook.Unity.FB.IsInitialized) {
							Facebook.Unity.FB.LogAppEvent("fb_mobile_level_achieved: " + (CurrentLvl+1).ToString() + " lvl.");
						}
						if (CurrentLvl < PlayerLevels.Length && CurrentXP >= XPToNextLevel) {
							i--;
						}
					}
					else {
						// At the last level, XP is held at that level's threshold.
						CurrentXP = XPToNextLevel;
					}	
				}
			}
			
		}
	}

	#region Achievements Methods
	public static void AddProgress(string id, int count) {
		Achievement ach = GetAchievementByID(id);
		if (ach != null) {
			// Progress is ignored while the achievement is already unlocked, so OnUnlock and the
			// XP reward fire once per target.
			if (!ach.Unlocked) {
				ach.AddProgress(count);

				if (ach.Unlocked) {
					if (OnUnlock != null) {
						OnUnlock(ach);
					}
					AddXP(ach.RewardedXP);
					if (Facebook.Unity.FB.IsInitialized) {
						Facebook.Unity.FB.LogAppEvent(
							"AchievementObtained: " +
							ach.name +
							"[" + ach.id + "]"
						);
					}
				}
			}
		}
		else {
			Debug.Log("Achievement with given id not found.");
		}
	}
	#endregion

	#region Player Methods
	public static void RemoveGold(int count) {
		// A spend larger than the balance is ignored and nothing is deducted.
		if (CurrentGold >= count) {
			CurrentGold -= count;
			if (Facebook.Unity.FB.IsInitialized) {
				Facebook.Unity.FB.LogAppEvent("fb_mobile_spent_credits" + count.ToString() + " gold.");
			} 
		}
	}

	public static void AddGold(int count) {
		CurrentGold += count;
	}
	#endregion

	#region Load Save
	public static void AddAchievement() {
		achs.Add(new Achievement());
	}

	public static void DeleteAchievement(Achievement ach) {
		achs.Remove(ach);
	}

	public static void LoadAchievements() {
		XmlParse xp = new XmlParse(achXmlPath);
		achs = xp.Load<List<Achievement>>();
		XmlParse levels = new XmlParse(levelsXmlPath);
		levelsInfo = levels.Load<PlayerLevelsInfo>();
		for (int i = 0; i < PlayerLevels.Length; i++) {
			// Level i needs A*(i+Z)^Pow + B*i + C XP, truncated to int; for example A=100, Z=0,
			// Pow=2 and B=C=0 give 0, 100, 400, 900.
			PlayerLevels[i] = (int)(levelsInfo.levelAMod * Mathf.Pow(i + levelsInfo.levelZMod, levelsInfo.levelPow) + levelsInfo.levelBMod * i + levelsInfo.levelCMod);
		}
	}

	public static void Save() {
		XmlParse xp = new XmlParse(achXmlPath);
		xp.Save(achs);
		XmlParse levels = new XmlParse(levelsXmlPath);
		levels.Save(levelsInfo);
	}
	#endregion
}
