using UnityEngine;

/// <summary>
/// The player's settings, read from and written to PlayerPrefs, so they last between runs.
/// </summary>
public class BaseProfile
{
 public float soundVolume
 {
  get { return PlayerPrefs.GetFloat("soundVolume", 1); }
  set { PlayerPrefs.SetFloat("soundVolume", value); PlayerPrefs.Save(); }
 }

 public float musicVolume
 {
  get { return PlayerPrefs.GetFloat("musicVolume", 1); }
  set { PlayerPrefs.SetFloat("musicVolume", value); PlayerPrefs.Save(); }
 }

 public int rating
 {
  get { return PlayerPrefs.GetInt("rating", 0); }
  set { PlayerPrefs.SetInt("rating", value); PlayerPrefs.Save(); }
 }
}
