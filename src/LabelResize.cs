/*
 * Keeps this object 0.15 units right per character of its MLabel text, plus 0.6, from the parent's
 * x. It moves only when the text length changes. For example, 10 characters with the parent at x=1
 * give x=3.1.
 */
using UnityEngine;

public class LabelResize : MonoBehaviour {
	int size;
	// Use this for initialization
	void Start () {
		if ( GetComponent<MLabel>().text.Length != size) {
			size = GetComponent<MLabel>().text.Length;

			Vector3 v = transform.position;
			v.x = 0.15f*size + transform.parent.transform.position.x + 0.6f;
			transform.position = v;
		}
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 v = transform.position;
		v.x = 0.15f*size + transform.parent.transform.position.x + 0.6f;
		if ( GetComponent<MLabel>().text.Length != size) {
			size = GetComponent<MLabel>().text.Length;

			v.x = 0.15f*size + transform.parent.transform.position.x + 0.6f;
			transform.position = v;
		}
	}
}
