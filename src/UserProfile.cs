/*
 * Holds an app-wide static flag for whether a rewarded video was shown; it stays false until set.
 */
using UnityEngine;

public class UserProfile : MonoBehaviour
{
 private static bool rewardedVideoShowed = false;

 public static bool RewardedVideoShowed
 {
  get { return rewardedVideoShowed; }
  set { rewardedVideoShowed = value; }
 }
}
