/*
 * Serializable record holding a level id and an XP threshold, both zero by default.
 */
using System;

[Serializable]
public class PlayerLevel
{
    public int levelID = 0;    
    public int XPToNextLevel = 0;
}
