/*
 * Provides public helpers that mark levels complete and push every achievement type up through
 * AchievementHandler.
 */
using UnityEngine;
using Elite.Data;

public class OpenAllDataToTest : MonoBehaviour
{
    
    public void OpenModeNormal()
    {
        // Calls CompleteLevel for levels 1 to 11 with 3 as the second argument. The three Open
        // methods differ only in the third argument, 0, 1 or 2.
        for (int i = 1; i <= 11; i++)
        {
            LevelsMap.CompleteLevel(i, 3, 0);
        }
    }

    public void OpenModeHard()
    {
        for (int i = 1; i <= 11; i++)
        {
            LevelsMap.CompleteLevel(i, 3, 1);
        }
    }

    public void OpenModeCrazy()
    {
        for (int i = 1; i <= 11; i++)
        {
            LevelsMap.CompleteLevel(i, 3, 2);
        }
    }

    public void CompleteAllAchiement()
    {
        // Casts 0 to count-1 to AchievementType, which covers the enum's members only if they are
        // numbered from 0 without gaps. Each type gets 100000 added.
        var length = System.Enum.GetNames(typeof(AchievementType)).Length;
        for(int i = 0; i < length; i++)
        {
            AchievementHandler.Instance.PlusAchievement((AchievementType)i, 100000);
        }
    }
    

}
