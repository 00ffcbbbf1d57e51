/// <summary>
/// The counters that AchievementManager keeps and GpgsManager maps onto achievement tiers.
/// </summary>
public enum AchievementType
{
    ClearCount,
    Dead,
    Jump,
    PlayTime,
    LevelClear,
    StarCount
}
