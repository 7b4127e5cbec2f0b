/// <summary>
/// Daily task kinds, coded 201–207 so they never collide with mission codes.
/// </summary>
public enum DailyTaskType
{
    unlockLevels = 201,
    useCoins = 202,
    unlockDailyLevels = 203,
    getVideoReward = 204,
    extraWords = 205,
    getCoins = 206,
    unlockPlayNewLevels = 207
}
