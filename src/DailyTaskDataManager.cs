using UnityEngine;

/// <summary>
/// Daily tasks: the twin of MissionDataManager for tasks that start again each day.
/// </summary>
public class DailyTaskDataManager : MonoBehaviour
{
    public static DailyTaskDataManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public void finishedDailyTask(DailyTaskType type, int number)
    {
    }

    /// <summary>
    /// True when a finished task waits to be claimed.
    /// </summary>
    public bool CheckDailyTask()
    {
        return false;
    }
}
