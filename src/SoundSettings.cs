/*
 * Keeps the sound and music volumes in step across the saved profile, the static MSound and MMusic
 * volumes, the sliders and the on/off icons. Init copies the profile values into all of them. The
 * toggles flip a volume between 0 and 1, and the sliders pass their value through. Each handler
 * also stores the new value in the profile.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundSettings : MonoBehaviour
{  
 public Slider musicVolume;
 public Slider soundVolume;
 public GameObject soundOn;
 public GameObject soundOff;
 public GameObject musicOn;
 public GameObject musicOff;

 void Start ()
 { 
  Init ();
 }

 void Init ()
 {
  MSound.volume = MApplication.instance.profile.soundVolume;
  MMusic.volume = MApplication.instance.profile.musicVolume;

  soundVolume.value = MSound.volume;
  musicVolume.value = MMusic.volume;

  // The on icon shows for any volume above zero, the off icon only at exactly zero.
  soundOn.SetActive (MSound.volume > 0 ? true : false);
  soundOff.SetActive ( MSound.volume == 0 ? true : false);

  musicOn.SetActive (MMusic.volume > 0 ? true : false);
  musicOff.SetActive ( MMusic.volume == 0 ? true : false);
 }

 public void Sound ()
 {
  // The toggle is binary: any nonzero volume, for example 0.4, goes to 0, and 0 goes back to 1
  // rather than to the earlier level.
  float value = MSound.volume == 0 ? 1 : 0;
  MApplication.instance.profile.soundVolume = value;
  
  MSound.volume = value;
  soundVolume.value = MSound.volume;

  soundOn.SetActive (MSound.volume > 0 ? true : false);
  soundOff.SetActive ( MSound.volume == 0 ? true : false);
 }

 public void Music ()
 {
  float value = MMusic.volume == 0 ? 1 : 0;
  MApplication.instance.profile.musicVolume = value;

  MMusic.volume = value;
  musicVolume.value = MMusic.volume;

  musicOn.SetActive (MMusic.volume > 0 ? true : false);
  musicOff.SetActive ( MMusic.volume == 0 ? true : false);
 }

 public void MusicSlider_OnUpdate ()
 {
  // The slider value is written to the profile and the static volume without rescaling. MMusic
  // applies it to every registered player.
  float value = musicVolume.value;
  MApplication.instance.profile.musicVolume = value;

  MMusic.volume = value;

  musicOn.SetActive (MMusic.volume > 0 ? true : false);
  musicOff.SetActive ( MMusic.volume == 0 ? true : false);
 }

 public void SoundSlider_OnUpdate ()
 {
  float value = soundVolume.value;
  MApplication.instance.profile.soundVolume = value;

  MSound.volume = value;

  soundOn.SetActive (MSound.volume > 0 ? true : false);
  soundOff.SetActive ( MSound.volume == 0 ? true : false);
 }
}
