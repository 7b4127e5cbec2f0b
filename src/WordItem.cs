/// <summary>
/// State of one classic answer row.
/// </summary>
public class WordItem
{
    public bool isReward;
    public bool finished;
}
