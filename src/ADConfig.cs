/// <summary>
/// Plain record for one ad placement, filled from one XML table row by ADManager.
/// </summary>
public class ADConfig
{
    public string position;
    public bool open;
    public string adtype;
    public string rate;
    public int times;
    public int reward;
}
