/*
 * At start, replaces the attached Text's content with the localized string for textKey.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LocaLabel : MonoBehaviour
{ 
 public string textKey;
 private Text text;

 private void Start()
 {
  text = GetComponent<Text>();
  text.text = Localization.getText (textKey);
 }
}
