/*
 * One manual level of a repeated achievement, holding its progress target and its gold and XP
 * rewards.
 */
using System.Xml.Serialization;

public class AchievementLevel
{
    public int progress;
    public int gold;
    public int xp;
}
