/*
 * Level-select setup and the static level state shared across scenes. Start copies the inspector
 * settings into static fields, limits the level count to the scenes that follow the menu in the
 * build, and builds the button grid unless a custom grid is used. Unlock status and star progress
 * are stored per level in PlayerPrefs and saved at once. The current level comes from the active
 * scene's name, or from the value LoadLevel stored when every level shares one scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Xml.Serialization;

public class LevelsInfo : MonoBehaviour
{	
    public bool hasLevels;
    public bool onlyOneLvlsScene;
    public static bool HasLevels;
    private static bool OnlyOneLvlsScene = false;
    public int levelsCount;
    public static int LevelsCount;
    public bool customLevelsGrid;
    public bool useStars;
    public static bool UseStars;
    public Level buttonPrefab;
    public GameObject container;


    static int currentLevel;


    void Start() {
        LevelsCount = levelsCount;
        HasLevels = hasLevels;
        // Scene 0 is the menu, so with 6 scenes in the build at most 5 levels can each have a
        // scene of their own.
        if (!onlyOneLvlsScene && LevelsCount > SceneManager.sceneCountInBuildSettings - 1) {
            Debug.LogError("ERROR: 'LevelsCount > Application.levelCount - 1'");
            LevelsCount = levelsCount = SceneManager.sceneCountInBuildSettings - 1;
        }
        OnlyOneLvlsScene = onlyOneLvlsScene;
        UseStars = useStars;
        if (!customLevelsGrid) {
            SetupGrid();
        }
    }

	void SetupGrid() {
		// Set on the prefab before cloning so every instance copies the setting.
		buttonPrefab.useStars = useStars;
        for (int i = 1; i <= levelsCount; i++) {
           Level level = Instantiate(buttonPrefab);
            level.transform.SetParent(container.transform, false);
            level.transform.localScale = new Vector3(1f, 1f, 1f);
            level.name = "level" + i.ToString();
            level.levelID = i;
        }
	}

	public static bool GetStatus(int levelID)	{
		string key = "levelStatus" + levelID.ToString();
		// Status is stored as the text "true" or "false", and a missing key reads as locked.
		if (PlayerPrefs.GetString(key, "false") == "true") {
			return true;
		}
		return false;
	}

	public static int GetProgress(int levelID) {
		string key = "levelProgress" + levelID.ToString();
		return PlayerPrefs.GetInt(key, 0);
	}

	public static void SetStatus(int levelID, bool unlocked) {
		string val = unlocked ? "true" : "false";
		PlayerPrefs.SetString("levelStatus" + levelID, val);
		PlayerPrefs.Save();
	}

	public static void SetProgress(int levelID, int progress) {
		PlayerPrefs.SetInt("levelProgress" + levelID.ToString(), progress);
		PlayerPrefs.Save();
	}

	public static int GetCurrentLevel()	{
		if (OnlyOneLvlsScene) {
			return currentLevel;
		}
		int index;
		// The scene name is parsed from its sixth character onward, so "Level12" gives 12; a name
		// that does not parse gives 0.
		Int32.TryParse(SceneManager.GetActiveScene().name.Substring(5), out index);
		return index;
	}

	public static void LoadLevel(int level_index) {
		// The index is stored before loading so GetCurrentLevel can return it in single-scene
		// mode, where every level runs in the scene "Level1".
		currentLevel = level_index;
		if (level_index == 0) {
			SceneManager.LoadScene(0);
			return;
		}
		if (OnlyOneLvlsScene) {
			SceneManager.LoadScene("Level1");
			return;
		}
		SceneManager.LoadScene("Level" + level_index);
	}
}
