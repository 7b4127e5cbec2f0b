/// <summary>
/// Mission kinds, coded 101–111 so they stay apart from the 201–207 daily task codes.
/// </summary>
public enum MissionType
{
    unlockLevels = 101,
    spellWords = 102,
    extraWords = 103,
    useHint = 104,
    getCoins = 105,
    getVideoReward = 106,
    getDailyStar = 107,
    getThemePieces = 108,
    getThemes = 109,
    useCoins = 110,
    unlockPlayNewLevels = 111
}
