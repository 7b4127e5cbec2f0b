using System.Collections.Generic;

/// <summary>
/// One classic pack; levelsData is keyed by level id in file order.
/// </summary>
public class PackData
{
    public int index;
    public bool finished;
    public string theme;
    public string themeId;
    public string letter;
    public Dictionary<string, LevelData> levelsData;
}
