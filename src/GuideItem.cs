/// <summary>
/// One row of the guide configuration, keyed by the level that shows it.
/// </summary>
public class GuideItem
{
	public string gLevelId;

	public int index;

	public int guideType;

	public string name;

	public string title;

	public string iconName;

	public string description;
}
