using System;
using System.Collections.Generic;
using System.Security;
using LitJson;
using Mono.Xml;
using UnityEngine;

/// <summary>
/// Daily tasks: the twin of MissionDataManager for tasks that start again each day. Progress and
/// claims are kept in a MissionSaved under one key, and the day they belong to under another.
/// </summary>
public class DailyTaskDataManager : MonoBehaviour
{
    public static DailyTaskDataManager Instance;

    private const string SAVED_DATA_KEY = "saved_daily_task_data_key";

    private const string SAVED_DAY_KEY = "saved_daily_task_day_key";

    /// <summary>
    /// Outer key is the DailyTaskType as its integer string, inner key is taskId, in table order.
    /// </summary>
    public Dictionary<string, Dictionary<string, DailyTaskData>> taskConfigData =
        new Dictionary<string, Dictionary<string, DailyTaskData>>();

    public MissionSaved taskSaved = new MissionSaved();

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        LoadConfigData();
        Load();
    }

    private void LoadConfigData()
    {
        var content = Resources.Load<TextAsset>("Config/dailytaskconfig").text;
        SecurityParser parser = new SecurityParser();
        parser.LoadXml(content);
        SecurityElement xml = parser.ToXml();
        var typeIndex = -1;
        foreach (SecurityElement itemSe in xml.Children)
        {
            if (itemSe.Tag.Equals("table"))
            {
                DailyTaskData data = new DailyTaskData();
                data.taskType = itemSe.Attribute("TaskType");
                data.taskId = itemSe.Attribute("TaskId");
                data.taskName = itemSe.Attribute("TaskName");
                data.taskDemand = itemSe.Attribute("Demand");
                data.taskReward = itemSe.Attribute("Reward");
                if (taskConfigData.ContainsKey(data.taskType))
                {
                    data.typeIndex = typeIndex;
                    taskConfigData[data.taskType].Add(data.taskId, data);
                }
                else
                {
                    typeIndex++;
                    data.typeIndex = typeIndex;
                    taskConfigData.Add(data.taskType,
                        new Dictionary<string, DailyTaskData>() { { data.taskId, data } });
                }
            }
        }
    }

    /// <summary>
    /// Adds number to today's total for the type and saves at once.
    /// </summary>
    public void finishedDailyTask(DailyTaskType type, int number)
    {
        CheckNewDay();
        var key = ((int)type).ToString();
        if (taskSaved.finishedData.ContainsKey(key))
        {
            taskSaved.finishedData[key] += number;
        }
        else
        {
            taskSaved.finishedData.Add(key, number);
        }
        Save();
    }

    public void ReceivingDailyTask(string taskId)
    {
        CheckNewDay();
        if (!taskSaved.receivingData.Contains(taskId))
        {
            taskSaved.receivingData.Add(taskId);
        }
        Save();
    }

    /// <summary>
    /// On a day other than the saved one, progress and claims start again from nothing.
    /// </summary>
    public void CheckNewDay()
    {
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        if (PlayerPrefs.GetString(SAVED_DAY_KEY) != today)
        {
            taskSaved = new MissionSaved();
            PlayerPrefs.SetString(SAVED_DAY_KEY, today);
            Save();
        }
    }

    public void Save()
    {
        var json = JsonMapper.ToJson(taskSaved);
        PlayerPrefs.SetString(SAVED_DATA_KEY, json);
        DebugManager.DebugLog(ClassName.DailyTaskDataManager, "save data：" + json, DebugType.Log);
    }

    public void Load()
    {
        var json = PlayerPrefs.GetString(SAVED_DATA_KEY);
        if (!string.IsNullOrEmpty(json))
        {
            taskSaved = JsonMapper.ToObject<MissionSaved>(json);
        }
        CheckNewDay();
    }

    /// <summary>
    /// True when a finished task waits to be claimed.
    /// </summary>
    public bool CheckDailyTask()
    {
        if (taskConfigData.Count == 0)
        {
            return false;
        }
        CheckNewDay();
        Dictionary<string, int> finished = taskSaved.finishedData;
        List<string> receiving = taskSaved.receivingData;
        foreach (var item in taskConfigData)
        {
            var count = finished.ContainsKey(item.Key) ? finished[item.Key] : 0;
            // As with missions, only the first unclaimed row of a type counts.
            foreach (var subItem in item.Value)
            {
                if (receiving.Contains(subItem.Key))
                {
                    continue;
                }
                if (count >= int.Parse(subItem.Value.taskDemand))
                {
                    return true;
                }
                break;
            }
        }
        return false;
    }
}
