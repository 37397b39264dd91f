/*
 * Describes one achievement loaded from XML and keeps its runtime state (progress, current level,
 * whether the reward was taken) in PlayerPrefs under keys built from its id. For a non-repeated
 * achievement the target and rewards are the fixed maxProgress, rewardedXP and rewardedGold
 * fields. For a repeated one they come from the next* properties, which read the achLevels entry
 * at currentLevel in MANUAL mode, or pass the per-stat coefficients and currentLevel + 1 to
 * MathUtils.QuadFunc in FUNCTION mode. Callers add progress, test Unlocked, and call NextLevel to
 * move a repeated achievement on to its next target.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;


[System.Serializable]
public class Achievement
{
	/// <summary>
	/// Chooses where the targets and rewards of a repeated achievement come from; the XmlEnum names
	/// are the strings read from the XML file.
	/// </summary>
	public enum CalculatingMethod
	{
		[XmlEnum("MANUAL")]MANUAL,
		[XmlEnum("FUNCTION")]FUNCTION,
	}

	public string id = "id";
	public string name = "name";
	public string description = "description";
	
	public int maxProgress = 1;
	
	public int rewardedXP;
	
	public int rewardedGold;
	
	public bool repeated;
 	public CalculatingMethod calculatingMethod;
 	/// <summary>
 	/// Per-level targets and rewards, used only in MANUAL mode and indexed by currentLevel.
 	/// </summary>
 	public List<AchievementLevel> achLevels = new List<AchievementLevel>(1);
 	
 	///		Calculate with function: Progress
 	public int progressAMod = 1;
 	public int progressBMod;
 	public int progressCMod;
 	public int progressPow = 2;
 	public int progressZMod;
 	
 	//		gold
 	public int goldAMod = 1;
 	public int goldBMod;
 	public int goldCMod;
 	public int goldPow = 2;
 	public int goldZMod;
 	
 	//		experience
 	public int xpAMod = 1;
 	public int xpBMod;
 	public int xpCMod;
 	public int xpPow = 2;
 	public int xpZMod;

	public string Description {
		get {
			return FormattedDescription(description);
		}
	}

	[XmlIgnore]
	public int CurrentProgress {
		get {
			// The key includes the id, so two achievements with the same id share one progress
			// counter.
			return PlayerPrefs.GetInt("AchProgress_" + id, 0);
		}
		private set {
			PlayerPrefs.SetInt("AchProgress_" + id, value);
		}
	}

	[XmlIgnore]
	public bool rewardReceived {
		get {
			return PlayerPrefs.GetInt("AchReward_" + id, 0) == 0 ? false : true;
		}
		set {
			PlayerPrefs.SetInt("AchReward_" + id, value ? 1 : 0);
		}
	}

	[XmlIgnore]
	public int MaxProgress {
		get {
			return repeated ? nextProgress : maxProgress;
		}
	}

	public int RewardedXP {
		get {
			return repeated ? nextXP : rewardedXP;
		}
	}

	public int RewardedGold {
		get {
			return repeated ? nextGold : rewardedGold;
		}
	}

	public bool Unlocked {
		get {
			// NextLevel does not reset progress, so for a repeated achievement each level's target
			// is compared against the running total.
			return CurrentProgress >= MaxProgress;
		}
	}

	public void AddProgress(int count) {
		CurrentProgress += count;
	}

	public void NextLevel() {
		currentLevel++;
	}

	#region Next Achievement Level

	[XmlIgnore]
	public int currentLevel {
		get {
			return PlayerPrefs.GetInt("AchLevel_" + id, 0);
		}
		private set {
			PlayerPrefs.SetInt("AchLevel_" + id, value);
		}
	}

	[XmlIgnore]
	public int nextProgress {
		get {
			// In MANUAL mode, once currentLevel reaches achLevels.Count the target becomes 0; with
			// two entries, level 2 has target 0, so Unlocked is true for any non-negative
			// progress.
			return calculatingMethod == Achievement.CalculatingMethod.MANUAL ? 
				currentLevel < achLevels.Count ? 
					achLevels[currentLevel].progress : 
					0 : 
				MathUtils.QuadFunc(progressAMod, progressBMod, progressCMod, currentLevel + 1, progressZMod, progressPow);
		}
	}

	[XmlIgnore]
	public int nextGold {
		get {
			return calculatingMethod == Achievement.CalculatingMethod.MANUAL ? 
				currentLevel < achLevels.Count ? 
					achLevels[currentLevel].gold : 
					0 : 
				MathUtils.QuadFunc(goldAMod, goldBMod, goldCMod, currentLevel + 1, goldZMod, goldPow);
		}
	}

	[XmlIgnore]
	public int nextXP {
		get {
			return calculatingMethod == Achievement.CalculatingMethod.MANUAL ? 
				currentLevel < achLevels.Count ? 
					achLevels[currentLevel].xp : 
					0 : 
				MathUtils.QuadFunc(xpAMod, xpBMod, xpCMod, currentLevel + 1, xpZMod, xpPow);
		}
	}
	#endregion
	/// <summary>
	/// Replaces every $progress token with MaxProgress, so "Collect $progress coins" with a target
	/// of 10 reads "Collect 10 coins".
	/// </summary>
	string FormattedDescription(string text) {
		string str = text;
		if (text.Contains("$progress")) {
			str = text.Replace("$progress", MaxProgress.ToString());
		}
		return str;
	}
}
