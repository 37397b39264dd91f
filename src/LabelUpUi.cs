using UnityEngine;

public class LabelUpUi : MLabel {

	public string sortingLayerName;
	public int order = 3;
	public int layer = 3;

	// Use this for initialization
	void Start () {
		GetComponent<MeshRenderer> ().sortingOrder = order;
		// The layer name is set last, so it takes effect over the layer ID set just before.
		GetComponent<MeshRenderer> ().sortingLayerID = layer;
		GetComponent<MeshRenderer> ().sortingLayerName = sortingLayerName;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
