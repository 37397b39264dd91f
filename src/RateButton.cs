/*
 * Five star buttons set the profile rating to their index plus one and redraw the stars. The fifth
 * star also opens the link read from the AppURL text resource. Refresh fills stars up to the
 * rating and changes the label only at five.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateButton : MonoBehaviour {

	public GameObject[] stars;
	public Text rateLabel;

	public Sprite fill;
	public Sprite empty;

	void Start () {
		Refresh ();
		Init ();
	}

	void Init(){

		// Each star needs a Button and an Image, and stars must hold at least five entries.
		stars[0].GetComponent<Button>().onClick.AddListener (() => {
			MApplication.instance.profile.rating = 1;
			Refresh();
		});

		stars[1].GetComponent<Button>().onClick.AddListener (() => {
			MApplication.instance.profile.rating = 2;
			Refresh();
		});

		stars[2].GetComponent<Button>().onClick.AddListener (() => {
			MApplication.instance.profile.rating = 3;
			Refresh();
		});

		stars[3].GetComponent<Button>().onClick.AddListener (() => {
			MApplication.instance.profile.rating = 4;
			Refresh();
		});

		stars[4].GetComponent<Button>().onClick.AddListener (() => {
			MApplication.instance.profile.rating = 5;
			Refresh();

		TextAsset asset = Resources.Load("AppURL") as TextAsset;
		Application.OpenURL(asset.text);

		});
	}

	void Refresh(){

		// A zero rating leaves the stars as they were set up in the scene.
		if(MApplication.instance.profile.rating > 0)
			for (int i = 0; i < stars.Length; i++)
				stars[i].GetComponent<Image>().sprite = i < MApplication.instance.profile.rating ? fill : empty;

		if (MApplication.instance.profile.rating == 5)
			rateLabel.text = "Your Rating:";	
	}
}
