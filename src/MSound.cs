using UnityEngine;

/// <summary>
/// Sound effects. One shared volume applies to every effect.
/// </summary>
public class MSound : MonoBehaviour
{
 public static float volume = 1;
}
