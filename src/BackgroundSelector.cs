/*
 * Lets the user pick one of three backgrounds and moves from step 2 to step 3. Each thumbnail
 * button puts its sprite on the background, enlarges its own image and resets the other two.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackgroundSelector : MonoBehaviour {

	public Sprite[] Sprites;

	public GameObject Step2;
	public GameObject Step3;

	public Image Background;
	public Button ButtonNext;

	public Image ImgO;
	public Image ImgT;
	public Image ImgTh;

	public Button BackOne;
	public Button BackTwo;
	public Button BackThree;

	void Start () {
		ButtonNext.onClick.AddListener (Next_Click);

		BackOne.onClick.AddListener(One_Click);
		BackTwo.onClick.AddListener(Two_Click);
		BackThree.onClick.AddListener(Three_Click);
	}

	void Next_Click () {
		Step2.SetActive (false);
		Step3.SetActive (true);
	}

	/// <summary>
	/// Sprites needs at least three entries, one for each button in order.
	/// </summary>
	void One_Click () {
		Background.sprite = Sprites [0];
		// The chosen thumbnail grows to 1.2 times its size and the others return to 1, so only one
		// is ever enlarged.
		ImgO.transform.localScale = new Vector3 (1.2f, 1.2f, 1.2f);
		ImgT.transform.localScale = new Vector3 (1f, 1f, 1f);
		ImgTh.transform.localScale = new Vector3(1f, 1f, 1f);
	}

	void Two_Click () {
		Background.sprite = Sprites [1];
		ImgT.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
		ImgO.transform.localScale = new Vector3(1f, 1f, 1f);
		ImgTh.transform.localScale = new Vector3(1f, 1f, 1f);
	}

	void Three_Click () {
		Background.sprite = Sprites [2];
		ImgTh.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
		ImgO.transform.localScale = new Vector3(1f, 1f, 1f);
		ImgT.transform.localScale = new Vector3(1f, 1f, 1f);
	}
}
