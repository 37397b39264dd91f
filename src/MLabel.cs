/*
 * Exposes the TextMesh on the same object as text, size and color properties; each get or set
 * looks the component up again and writes straight through to it.
 */
using UnityEngine;

public class MLabel : MUIComponent {
	
	public string text {
		get {
			TextMesh t = GetComponent<TextMesh>();
			return t.text;
		}
		set {
			TextMesh t = GetComponent<TextMesh>();
			t.text = value;
		}
	}
	
	public float textSize {
		get {
			TextMesh t = GetComponent<TextMesh>();
			return t.characterSize;
		}
		set {
			TextMesh t = GetComponent<TextMesh>();
			t.characterSize = value;
		}
	}
	
	public Color textColor {
		get {
			TextMesh t = GetComponent<TextMesh>();
			return t.color;
		}
		set {
			TextMesh t = GetComponent<TextMesh>();
			t.color = value;
		}
	}
}
