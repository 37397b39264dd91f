/*
 * Plays this key's sound when it is pressed. It also plays when the pointer slides onto the key
 * while a press is held. The static flag is shared by all keys, so a drag that starts on one key
 * sounds every key it enters.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PianoKey : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerUpHandler {

	private Button piano;
	private bool isPressed;

	static bool _dragged = false;

	public void OnPointerUp(PointerEventData eventData) {
		_dragged = false;
		isPressed = false;
	}

	public void OnPointerEnter(PointerEventData eventData)	{
		if (_dragged) {
			Play();
		}
	}

	public void OnPointerDown(PointerEventData eventData) {
		Play();
		_dragged = true;
		isPressed = true;
	}

	void Start () {
		piano = GetComponent<Button> ();
	}

	void Update () {
		
	}

	void Play () {
		GetComponent<AudioSource> ().Play ();
	}
}
