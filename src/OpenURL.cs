/*
 * Opens the configured URL in the platform browser whenever OnClick is invoked.
 */
using UnityEngine;

public class OpenURL : MonoBehaviour
{
 public string URL = "https://studio.example/";

 public void OnClick()
 {
  Application.OpenURL(URL);
 }
}
