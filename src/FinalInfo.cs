/*
 * Fills the end-of-level panel each time it is enabled, using GameMenu's stored result: win or
 * lose text, the gold and XP earned, and a next-level button shown only after a win when levels
 * are enabled and this is not the last level. The gold and XP rows are hidden when their award is
 * zero or less.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinalInfo : MonoBehaviour {
	public GameObject nextLevelButton;
	public Text finalLabel;
	public Text goldLabel;
	public Text xpLabel;

	public string winMessage = "You won!";
	public string lostMessage = "You lose!";

	private void OnEnable() {
		bool won = GameMenu.Instance.Won;
		nextLevelButton.SetActive(!GameMenu.Instance.IsLastLevel && LevelsInfo.HasLevels && won);
		finalLabel.text = won ? winMessage : lostMessage;
		goldLabel.text = GameMenu.Instance.Gold.ToString();
		xpLabel.text = GameMenu.Instance.XP.ToString();
		//Settings label's parent state;
		if (GameMenu.Instance.Gold <= 0) {
			goldLabel.transform.parent.gameObject.SetActive(false);
		}
		else {
			goldLabel.transform.parent.gameObject.SetActive(true);	
		}
		if (GameMenu.Instance.XP <= 0) {
			xpLabel.transform.parent.gameObject.SetActive(false);
		}
		else {
			xpLabel.transform.parent.gameObject.SetActive(true);	
		}
	}
}
