/*
 * Serializable coefficient sets (A, B, C, Z and power) for a level curve and a gold curve, with
 * defaults 100/500/0/0/2 and 10/50/0/0/2.
 */
using UnityEngine;

[System.Serializable]
public class PlayerLevelsInfo
{
  public int levelCMod = 0;
  public int levelZMod = 0;
  public int goldCMod = 0;
  public int goldZMod = 0;

  public int levelAMod = 100;
  public int levelBMod = 500;
  public int levelPow = 2;

  public int goldAMod = 10;
  public int goldBMod = 50;
  public int goldPow = 2;
}
