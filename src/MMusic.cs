/*
 * Keeps a static registry of music players keyed by GameObject name, so one can be stopped by name
 * or all can be stopped at once. Setting the shared volume updates every registered AudioSource
 * immediately.
 */
using UnityEngine;
using System.Collections;

public class MMusic : MonoBehaviour
{
 static float _volume = 1; 

 public static float volume
 {
  get
  {
   return _volume;
  }

  set
  {
   _volume = value;
   if (musics != null)
    foreach (MMusic au in musics.Values)
     au.GetComponent<AudioSource>().volume = _volume;
  }
 }

 public static Hashtable musics;

 public static MMusic Instance;

 private void Awake()
 {
  if (musics == null) 
  {
   musics = new Hashtable(); 
  }

  GetComponent<AudioSource>().volume = _volume;

  // On a duplicate name the first player stays registered; later ones still get the volume but are
  // skipped by Stop and StopAll.
  if (!musics.ContainsKey(name))
   musics.Add(name, this);
 }

 public void Play()
 {
  GetComponent<AudioSource>().Play();
 }

 public static void Stop(string name)
 {
  foreach(MMusic au in musics.Values)
  {
   if (au.name == name)
   {
    au.gameObject.GetComponent<AudioSource>().Stop();
    return ;
   }
  }
 }

 public static void StopAll()
 {
  foreach (MMusic au in musics.Values)
   au.GetComponent<AudioSource>().Stop();
 }


 private void OnDestroy()
 {
  // The identity check keeps a destroyed duplicate from removing the player that is registered
  // under the same name.
  if (ReferenceEquals(musics[name], this))
   musics.Remove (name);
 }
}
