/*
 * Every frame, including in the editor, shows the horizontal panel in landscape and the vertical
 * panel in portrait. A square screen hides both.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class OrientationAlignment : MonoBehaviour {
  public GameObject horizontalPanel;
  public GameObject verticalPanel;

  void Update(){
    horizontalPanel.SetActive(Screen.height < Screen.width);
    verticalPanel.SetActive(Screen.height > Screen.width);
  }
}
