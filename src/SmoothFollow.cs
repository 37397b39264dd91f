using UnityEngine;

// Place the script in the Camera-Control group in the component menu
[AddComponentMenu("Camera-Control/Smooth Follow CSharp")]
public class SmoothFollow : MonoBehaviour
{
  public Transform target;
  private Vector3 offset;

  public float distance = 10;
  public float height = 5;

  void Start ()
  {   
    // The offset is fixed in Start, so later changes to distance or height have no effect.
    offset = new Vector3 (0, height, distance);
  }
  
  void FixedUpdate ()
  {
    // Without a target, the camera stays where it is.
    if (!target)
      return;

    transform.position = target.position + offset;
    transform.LookAt(target);
  }
}
