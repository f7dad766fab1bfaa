/* --------------
 * 成就系统
 * --------------- */
using UnityEngine;

/// <summary>
/// Achievements are plain integer indices. Indices 0–19 are symbol patterns kept in arrRules, and
/// 20–40 are decided in GetAchievement from run lengths and gold amounts; earned indices live in
/// one colon-delimited string.
/// </summary>
public class AchivementDataRule
{
    /// <summary>
    /// The position of each entry is its achievement index, and each entry is matched as a
    /// substring of the caller's colon-joined symbol sequence.
    /// </summary>
    private string[] arrRules;
    /// <summary>
    /// Each earned index is wrapped in colons, for example ":3:12:" after adding 3 and then 12, so
    /// IsOldAchievement can tell 1 apart from 12.
    /// </summary>
    private string AchievementList_;

    public AchivementDataRule()
    {
        arrRules = new string[20];
        arrRules[0] = "star:moon:star:moon:star";
        arrRules[1] = "star:cloud:star:cloud:star";
        arrRules[2] = "thornball:moon:thornball:moon:thornball";
        arrRules[3] = "cloud:moon:cloud:moon:cloud";

        arrRules[4] = "star:star:star";
        arrRules[5] = "star:star:star:star:star";
        arrRules[6] = "thornball:thornball:thornball";
        arrRules[7] = "thornball:thornball:thornball:thornball:thornball";
        arrRules[8] = "moon:moon:moon";
        arrRules[9] = "moon:moon:moon:moon:moon";
        arrRules[10] = "cloud:cloud:cloud";
        arrRules[11] = "cloud:cloud:cloud:cloud:cloud";
        arrRules[12] = "flower:flower:flower";
        arrRules[13] = "flower:flower:flower:flower:flower";
        arrRules[14] = "heart:heart:heart";
        arrRules[15] = "heart:heart:heart:heart:heart";
        arrRules[16] = "diamond:diamond:diamond";
        arrRules[17] = "diamond:diamond:diamond:diamond:diamond";
        arrRules[18] = "mouth:mouth:mouth";
        arrRules[19] = "mouth:mouth:mouth:mouth:mouth";
        // A leading colon means the first appended index is also enclosed on both sides.
        AchievementList_ = ":";

    }

    /// <summary>
    /// The setter replaces the whole list; DataManager uses it to restore the saved string and
    /// reads it back when saving.
    /// </summary>
    public string AchievementList
    {
        get { return AchievementList_; }
        set { AchievementList_ = value; }
    }
    /// <summary>
    /// A null list is reset to ":" before appending. There is no duplicate check, so adding the
    /// same index twice stores it twice.
    /// </summary>
    public void AddAchievement(int nIndex)
    {
        if (AchievementList_ == null)
        {
            AchievementList_ = ":";
        }

        AchievementList_ = AchievementList_ + nIndex + ":";
    }

    /// <summary>
    /// Searches for ":" + index + ":". With ":3:12:", index 12 matches, while index 2 does not,
    /// because ":2:" is not present. A null list counts as nothing earned.
    /// </summary>
    public bool IsOldAchievement(int nIndex)
    {
        if (AchievementList_ == null)
        {
            return false;
        }

        if (AchievementList_.Contains(":" + nIndex + ":"))
        {
            return true;
        }

        return false;
        
    }

    /// <summary>
    /// Scans from the last rule to the first and ignores the earned list, so the highest matching
    /// index wins; for five stars in a row, rules 4 and 5 both match and 5 is returned. Returns -1
    /// when no rule matches.
    /// </summary>
    public int GetSimpleAchievement(string stypes)
    {
        int count = arrRules.Length;
        int i = 0;
        for (i = count - 1; i >= 0; i--)
        {

            if (stypes.Contains(arrRules[i]))
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Returns the first achievement that is both met and not yet earned, without recording it. The
    /// order is: patterns 0–19, then run lengths 20–23, then per-game gold 24–29, then total gold
    /// 30–40; -1 when nothing qualifies.
    /// </summary>
    public int GetAchievement(string stypes,int gold, int totalgold)
    {
        int count;
        int i;
        count = arrRules.Length;
        // Ascending order: with five stars and nothing earned this returns 4; once 4 is recorded,
        // the next call returns 5.
        for(i=0;i<count;i++){
            
            if (stypes.Contains(arrRules[i]) && !IsOldAchievement(i))
            {
                return i;
            }
        }

        // Each '&'-separated segment is measured by its count of ':'-separated tokens; for
        // example, 12 tokens give 20 and 60 tokens give 22.
        string[] line = stypes.Split('&');
        count = line.Length;
        int index = -1;
        for (int j = 0; j < count; j++)
        {
            string[] holes = line[j].Split(':');

            if (holes.Length >= 10 && holes.Length < 20)
            {
                index = 20;
            }
            else if (holes.Length >= 20 && holes.Length < 50)
            {
                index = 21;
            }
            else if (holes.Length >= 50 && holes.Length < 100)
            {
                index = 22;
            }
            else if (holes.Length >= 100)
            {
                index = 23;
            }
           
                if (index != -1 && !IsOldAchievement(index))
                {
                    return index;
                }
            
        }


        // Thresholds are checked in the order written, so a game with 60 gold yields 24 first and
        // 25 only after 24 is earned; exactly zero gold yields 26.
        if ( gold >= 30 && !IsOldAchievement(24))
        {
            return 24;
        }

        if (gold >= 50 && !IsOldAchievement(25))
        {
            return 25;
        }

        if (gold == 0 && !IsOldAchievement(26))
        {
            return 26;
        }

        if (gold >= 100 && !IsOldAchievement(27))
        {
            return 27;
        }

        if (gold >= 200 && !IsOldAchievement(28))
        {
            return 28;
        }

        if (gold >= 500 && !IsOldAchievement(29))
        {
            return 29;
        }

        // Total-gold steps from 100 to 500000 map to 30–40; each call returns the lowest unearned
        // step that has been reached.
        if (totalgold >= 100 && !IsOldAchievement(30))
        {
            return 30;
        }

        if (totalgold >= 500 && !IsOldAchievement(31))
        {
            return 31;
        }

        if (totalgold >= 1000 && !IsOldAchievement(32))
        {
            return 32;
        }

        if (totalgold >= 3000 && !IsOldAchievement(33))
        {
            return 33;
        }

        if (totalgold >= 7000 && !IsOldAchievement(34))
        {
            return 34;
        }

        if (totalgold >= 10000 && !IsOldAchievement(35))
        {
            return 35;
        }

        if (totalgold >= 20000 && !IsOldAchievement(36))
        {
            return 36;
        }

        if (totalgold >= 50000 && !IsOldAchievement(37))
        {
            return 37;
        }

        if (totalgold >= 100000 && !IsOldAchievement(38))
        {
            return 38;
        }

        if (totalgold >= 200000 && !IsOldAchievement(39))
        {
            return 39;
        }

        if (totalgold >= 500000 && !IsOldAchievement(40))
        {
            return 40;
        }

        return -1;
    }


}
