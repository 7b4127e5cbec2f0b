/// <summary>
/// State of one classic answer row.
/// </summary>
public class WordItem
{
    public bool isReward;
    public bool finished;
    public string word;
    public bool isSpellSuccess;
    /// <summary>
    /// Letters shown from the start of the row, by hints or all of them once spelled.
    /// </summary>
    public int spellSuccessNumber;
}
