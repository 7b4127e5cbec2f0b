/// <summary>
/// One classic level, as WordConfigManager reads it from Config/wordconfig.
/// </summary>
public class LevelData
{
    public int index;
    public int packIndex;
    public bool finished;
    public string themeName;
    public string themeId;
    public string levelId;
    public string levelName;
    public string letterId;
    public string letter;
    public string answerId;
    public int answerNum;
    public string[] answers;
    public string[] rewardWord;
    public string[] extraWord;
}
