/*
 * Shows the current level's stars by filling the first Progress images from GameMenu and leaving
 * the rest empty, then saves the progress clamped to the number of images. Hides itself when stars
 * are disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stars : MonoBehaviour 
{
 public Image[] stars;
 public Sprite empty;
 public Sprite fill;

 void Start () 
 {
  if (!LevelsInfo.UseStars)
  {
   gameObject.SetActive (false);
   return;
  }

  int stage = GameMenu.Instance.Progress;

  for (int i = 0; i < stars.Length; i++)
   stars[i].sprite = i < stage ? fill : empty;

  LevelsInfo.SetProgress(LevelsInfo.GetCurrentLevel (), Mathf.Clamp(stage, 0, stars.Length));
 }

}
