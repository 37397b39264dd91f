/*
 * Sets up an exit confirmation dialog. Confirm flags exit on the ads manager and shows an
 * interstitial, cancel hides the dialog, and the backdrop goes to half alpha.
 */
using UnityEngine;

public class MExit : MonoBehaviour {

	public MButton accessBtn;
	public MButton cancelBtn;
	public MLabel text;
	public GameObject back;
	// Use this for initialization
	void Start () {
		text.text = "Are you sure?";
		accessBtn.onClick = delegate(MButton a) {
			AdsManager.Instance.exitAds = true;
			AdsManager.Instance.ShowInterstitial();
		};
		cancelBtn.onClick = delegate(MButton a) {
			gameObject.SetActive(false);
		};
		back.GetComponent<MSprite> ().alpha = 0.5f;
	}
	
	// Update is called once per frame
	void Update () {

	
	}
}
