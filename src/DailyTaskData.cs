/// <summary>
/// One row of Config/dailytaskconfig, shaped like MissionData.
/// </summary>
public class DailyTaskData
{
    public string taskType;
    public string taskId;
    public string taskName;
    public string taskDemand;
    public string taskReward;
    public int typeIndex;
}
