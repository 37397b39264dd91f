/*
 * One button in the level-select grid. On start it reads the level's unlocked status and star
 * count from LevelsInfo and sets its label, sprite and stars, and a click loads the level through
 * MainMenu only when it is unlocked.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Button))]
public class Level : MonoBehaviour {
	public int levelID;
	public bool unlocked = false;

	public Sprite unlockImage;
	public Sprite lockImage;
	public bool useStars;
	public Image[] stars;
	public Sprite empty, fill;
	private Text levelLabel;
	

	void Start() {
		GetComponent<Button>().onClick.AddListener(() => {OnClick(); });
		levelLabel = GetComponentInChildren<Text>();
		GetLevelInfo();
	}

	private void GetLevelInfo() {
		// Level 1, and any ID below it, is always playable; later levels need a saved unlock.
		if (levelID > 1) {
			unlocked = LevelsInfo.GetStatus(levelID);
		}
		else {
			unlocked = true;
		}
		levelLabel.text = levelID.ToString();
		levelLabel.enabled = unlocked;
		if (useStars && unlocked) {
			int progress = LevelsInfo.GetProgress(levelID);
			for (int i = 0; i < 3; i++) {
				// progress is the number of filled stars, so 2 fills the first two of the three.
				if (i < progress) {
					stars[i].sprite = fill;
				}
				else {
					stars[i].sprite = empty;
				}
			}
		}
		else {
			foreach (Image star in stars) {
				star.enabled = false;
			}
		}
		GetComponent<Image>().sprite = unlocked ? unlockImage : lockImage;
	}

	private void OnClick() {
		if (unlocked) MainMenu.Instance.LoadLevel(levelID);
	}
}
