using System;
using System.Collections.Generic;

/// <summary>
/// The saved game, written as JSON under "saved_data_key" by GameManager. Ids that are parsed as
/// integers start at "0"; finished ids stay empty until something is finished.
/// </summary>
public class GameSave
{
    public string uid;
    public string deviceId;
    public string version = "1.1.0";
    public string language = LanguageName.len;
    public int skinId = 1001;
    public int gold;
    public int hintPrice = 25;
    public int superHintInventory;
    public int superHintFreeTimes = 1;
    // Free super hints left, keyed by level id.
    public Dictionary<string, int> superHintFreeCount = new Dictionary<string, int>();
    public bool superHintGuide;
    public bool freeGiftGuide;
    public int playNewGuide;
    public int dailyChallengeAlert;
    public int recommendTimes;
    public int likeFBCount;
    // Rate taps, keyed by day as year, month and day without padding.
    public Dictionary<string, int> rateCount = new Dictionary<string, int>();
    // Purchase counts, keyed by goods type id.
    public Dictionary<string, int> shopProducts = new Dictionary<string, int>();
    public bool noAds;
    // Money paid, in hundredths of a cent: 1.99 is 19900.
    public int totalPay;
    public int skinPiece;
    // Owned skins; the first is the default skin.
    public List<int> skins = new List<int> { 1001 };
    public bool soundEffectOn = true;
    public bool musicOn = true;
    public DateTime startTime;
    public DateTime hours72StartTime;
    public int hours72FinishLevelCount;
    // Claimed flags per tier; sized by Hours72DataManager.
    public int[] hours72LevelClaim;
    public int[] hours72CoinClaim;

    // Classic mode. Entry i is the progress in pack 10001 + i.
    public int[] levelProgressInPacks;
    public int finishLevelsCount;
    public string finishedPackId = string.Empty;
    public string finishedLevelId = string.Empty;
    public string unfinishedLevelId = "0";
    public string finishedGuideLevel = string.Empty;
    // Spelled answers per level id: entry i is nonzero once answer i is spelled.
    public Dictionary<string, int[]> words = new Dictionary<string, int[]>();
    public List<string> extraWord = new List<string>();

    // Crossword mode. Entry i is the progress in pack 10000 + i.
    public int[] playNewLevelProgressInPacks;
    public int playNewFinishLevelsCount;
    public int playNewTotalLevelsCount;
    public string playNewFinishedPackId = string.Empty;
    public string playNewFinishedLevelId = string.Empty;
    public string playNewUnfinishedLevelId = "0";
    public Dictionary<string, int[]> playNewWords = new Dictionary<string, int[]>();
    public List<string> playNewExtraWord = new List<string>();
}
