namespace Elite.Data
{
    /// <summary>
    /// The order matches the save-key arrays that are indexed by it; the names are save keys.
    /// </summary>
    public enum AchievementType
    {
        TotalCollectedMedals, DestroyEnemies, DestroyBosses, TotalUpgradeTimes, TotalPlayedTimes, ActiveSkills
    }
}
