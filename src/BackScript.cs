/*
 * Scales the attached sprite to fill the world view area: it covers the area with the larger
 * ratio, or fits inside it with the smaller ratio and 0.5 extra height when flagPodlojka is set.
 * It then centres the sprite, applies alpha and multiplies each scaleObjects entry by the sprite's
 * x scale. MApplication.resize must have filled worldViewArea before this runs.
 */
using UnityEngine;

public class BackScript : MonoBehaviour {
	private bool flag = false;
	private MSprite sprite;
	public GameObject[] scaleObjects;
	public bool flagPodlojka;
	public float alpha= 1;

	// Use this for initialization
	void Start () {
		sprite = GetComponent(typeof(MSprite)) as MSprite;
		sprite.scaleY = 1;
		sprite.scaleX = 1;

		if (!flagPodlojka) {
			// Example: a 12.8×7.2 area and a 10×5 sprite give max(1.28, 1.44) = 1.44, so the
			// sprite covers the area.
			float s = Mathf.Max (MApplication.instance.worldViewArea.width / sprite.width, MApplication.instance.worldViewArea.height / sprite.height);
			sprite.scaleY = s;
			sprite.scaleX = s;
		}
		else {
			float s = Mathf.Min (MApplication.instance.worldViewArea.width / sprite.width, MApplication.instance.worldViewArea.height / (sprite.height+0.5f));
			sprite.scaleY = s;
			sprite.scaleX = s;
		}

		sprite.x = MApplication.instance.worldViewArea.x + MApplication.instance.worldViewArea.width * 0.5f;
		sprite.y = MApplication.instance.worldViewArea.y + MApplication.instance.worldViewArea.height * 0.5f;

		GetComponent<MSprite>().alpha = alpha;

		if (scaleObjects != null && scaleObjects.Length > 0) {
			foreach (GameObject o in scaleObjects) {
				o.transform.localScale *= sprite.transform.localScale.x;
			}

		}

	}

	// Update is called once per frame
	void Update () {
		
	}
}
