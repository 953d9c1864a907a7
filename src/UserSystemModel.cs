/*
 * Level progression over a UserSystemConfig set in Setup: it tests whether XP has reached a
 * level's threshold, applies a level-up with rewards and carried-over XP, and totals XP across
 * past levels.
 */
using LorviRa;

public class UserSystemModel
{
    private UserSystemConfig userSystemData;

    public int previousCoin { get; set; }
    
    public int previousGem { get; set; }
    
    public int previousXp { get; set; }
    
    public void Setup(UserSystemConfig config)
    {
        userSystemData = config;
    }
    
    public bool LevelUpAvailable(int xp, int userLevel)
    {
        var levelupdata = GetLevelupData(userLevel);
        // A level missing from the config never allows a level-up; with maxXp 100, an xp of 120
        // returns true.
        if (levelupdata != null && levelupdata.maxXp <= xp)
        {
            return true;
        }
        return false;
    }

    public void ProfileDataUpdate(UserSystemConfig.Level data)
    {
        previousGem = Base.gameManager.player.totalGems;
        previousXp = Base.gameManager.player.totalXp;

        KitchenManager.AddGold(data.coinReward, "Earn_Reward");
        KitchenManager.AddGem(data.gemReward, "Earn_Reward");
        Base.gameManager.player.level++;
        // Keeps the surplus: a totalXp of 130 against a maxXp of 100 leaves 30 for the new level.
        Base.gameManager.player.totalXp = Base.gameManager.player.totalXp - data.maxXp;
        Base.gameManager.SaveProfile();
    }

    public UserSystemConfig.Level GetLevelupData(int level)
    {
        var result = userSystemData.levels.Find(x => x.levelId == level);
        return result;
    }

    public int GetNextLevelMaxXP(int level)
    {
        return GetLevelupData(level).maxXp;
    }

    public int GetUserTotalXp()
    {
        var totalXp = 0;

        // Indexes levels by list position, so the list must be ordered by level; at level 3 it
        // adds levels[0] and levels[1].
        for (int i = 0; i < KitchenManager.player.level-1; i++)
        {
            totalXp += userSystemData.levels[i].maxXp;
        }

        totalXp += KitchenManager.player.totalXp;

        return totalXp;
    }
}
