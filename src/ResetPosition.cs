using UnityEngine;

public class ResetPosition : MonoBehaviour {
	RectTransform rect;
	// Use this for initialization
	void Start () {
		rect = GetComponent<RectTransform>();
		// Needs a RectTransform. It snaps the element to its anchor point once, at start.
		rect.anchoredPosition = Vector2.zero;

	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
