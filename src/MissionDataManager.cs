/*
 * Loads mission definitions from an XML resource into a two-level dictionary keyed by mission type
 * and then mission id, and keeps player progress (claimed mission ids and completion totals per
 * type) in a MissionSaved stored as JSON in PlayerPrefs. Start loads the config, then the saved
 * progress, and then tells LoginManager whether any mission can be claimed. CheckMission returns
 * false while the config is empty, so this order matters. When no saved JSON exists, Load rebuilds
 * the totals from the game's existing save. finishedMission and ReceivingMission update progress
 * and persist it on every call.
 */
using System.Collections.Generic;
using System.Security;
using LitJson;
using Mono.Xml;
using UnityEngine;

/// <summary>
/// One mission config row. Demand and reward stay strings and are parsed to int where they are
/// compared or paid.
/// </summary>
public class MissionData
{
    public string missionType;
    public string missionId;
    public string missionName;
    public string missionDemand;
    public string missionReward;
    /// <summary>
    /// Zero-based counter of distinct mission types in the order they are first met while loading.
    /// </summary>
    public int typeIndex;
}

public class MissionDataManager : MonoBehaviour
{
    public static MissionDataManager Instance;

    private const string SAVED_DATA_KEY = "saved_mission_data_key";

    /// <summary>
    /// The outer key is the type string from the config and is matched against the numeric value of
    /// MissionType. The inner key is the mission id.
    /// </summary>
    public Dictionary<string, Dictionary<string, MissionData>> missionConfigData =
        new Dictionary<string, Dictionary<string, MissionData>>();

    public MissionSaved missionSaved = new MissionSaved();

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        LoadConfigData();
        Load();
        LoginManager.Instance.ShowMissionAction(CheckMission());
    }

    private void LoadConfigData()
    {
        var content = Resources.Load<TextAsset>("Config/missionconfig").text;
        SecurityParser parser = new SecurityParser();
        parser.LoadXml(content);
        SecurityElement xml = parser.ToXml();
        // Starts at -1 so the first new type gets index 0. A row whose type is already known takes
        // the current counter, which is the index of the latest new type. Types A, B, A give 0, 1,
        // 1.
        var typeIndex = -1;
        foreach (SecurityElement itemSe in xml.Children)
        {
            // Only "table" children become missions, and other elements are ignored.
            if (itemSe.Tag.Equals("table"))
            {
                MissionData data = new MissionData();
                data.missionType = itemSe.Attribute("MissionType");
                data.missionId = itemSe.Attribute("MissionId");
                data.missionName = itemSe.Attribute("MissionName");
                data.missionDemand = itemSe.Attribute("Demand");
                data.missionReward = itemSe.Attribute("Reward");
                if (missionConfigData.ContainsKey(data.missionType))
                {
                    data.typeIndex = typeIndex;
                    // Dictionary.Add throws if the same mission id appears twice within one type.
                    missionConfigData[data.missionType].Add(data.missionId,data);
                }
                else
                {
                    typeIndex++;
                    data.typeIndex = typeIndex;
                    missionConfigData.Add(data.missionType,
                        new Dictionary<string, MissionData>() { { data.missionId, data } });
                }
            }
        }
    }

    public MissionData GetMissionData(MissionType mType, string missionId)
    {
        // The enum's numeric value becomes the key, so a type value of 3 looks up "3". Returns
        // null when either the type or the id is absent.
        var key = ((int) mType).ToString();
        if (missionConfigData.ContainsKey(key) && missionConfigData[key].ContainsKey(missionId))
        {
            return missionConfigData[key][missionId];
        }
        return null;
    }

    /// <summary>
    /// Adds count to the running total for the type, creating the entry on first use, and saves at
    /// once.
    /// </summary>
    public void finishedMission(MissionType mType, int count = 1)
    {
        var key = ((int)mType).ToString();
        if (missionSaved.finishedData.ContainsKey(key))
        {
            missionSaved.finishedData[key] += count;
        }
        else
        {
            missionSaved.finishedData.Add(key, count);
        }
        Save();
    }

    /// <summary>
    /// Stores the id only once but saves even when it was already present.
    /// </summary>
    public void ReceivingMission(string missionID)
    {
        if (!missionSaved.receivingData.Contains(missionID))
        {
            missionSaved.receivingData.Add(missionID);
        }
        Save();
    }

    public void Save()
    {
        var json = JsonMapper.ToJson(missionSaved);
        PlayerPrefs.SetString(SAVED_DATA_KEY, json);
        DebugManager.DebugLog(ClassName.MissionDataManager,"save data：" + json, DebugType.Log);
    }

    public void Load()
    {
        var json = PlayerPrefs.GetString(SAVED_DATA_KEY);
        // With no mission save, progress is seeded from GameManager's save. Most totals are seeded
        // only when finishLevelsCount is above zero.
        if (string.IsNullOrEmpty(json))
        {
            var gameSaved = GameManager.Instance.gameSaved;
            if (gameSaved.finishLevelsCount > 0)
            {
                finishedMission(MissionType.unlockLevels,gameSaved.finishLevelsCount+1);
                //词数
                int sum = 0;
                // Counts the nonzero entries across all word arrays, so [1,0,2] and [0,0] give 2.
                foreach (var item in gameSaved.words)
                {
                    for (int i = 0; i < item.Value.Length; i++)
                    {
                        if (item.Value[i] != 0)
                        {
                            sum++;
                        }
                    }
                }
                finishedMission(MissionType.spellWords, sum);
                finishedMission(MissionType.extraWords, gameSaved.extraWord.Count);
                //每日
                string finish_key = "daily_saved_data_key";
                if (PlayerPrefs.HasKey(finish_key))
                {
                    string _sJson = PlayerPrefs.GetString(finish_key);
                    DailySaved _dSaved = JsonMapper.ToObject<DailySaved>(_sJson);
                    MissionDataManager.Instance.finishedMission(MissionType.getDailyStar, _dSaved.starNumber);
                }
                //皮肤主题
                int skinCount = gameSaved.skins.Count;
                // With 3 skins and 40 pieces, this adds 40 + 2×100 = 240 pieces and 3 - 1 = 2
                // themes.
                int pieceCount = gameSaved.skinPiece + (skinCount-1) * 100;
                finishedMission(MissionType.getThemePieces, pieceCount);
                finishedMission(MissionType.getThemes, skinCount - 1);
            }
            if (gameSaved.playNewFinishLevelsCount > 0)
            {
                finishedMission(MissionType.unlockPlayNewLevels, gameSaved.playNewFinishLevelsCount + 1);
            }
        }
        else
        {
            // The loaded JSON replaces the whole missionSaved object.
            missionSaved = JsonMapper.ToObject<MissionSaved>(json);
            DebugManager.DebugLog(ClassName.MissionDataManager, "load data：" + json, DebugType.Log);
        }
    }

    /// <summary>
    /// For each type, it skips claimed missions and tests only the first unclaimed one. It returns
    /// true if the type's total reaches that mission's demand and otherwise moves on to the next
    /// type. With a total of 5 and demands 3 (claimed) then 10, the type gives nothing. int.Parse
    /// throws on a non-numeric demand.
    /// </summary>
    public bool CheckMission()
    {
        if (missionSaved == null || Instance.missionConfigData.Count == 0)
        {
            return false;
        }
        Dictionary<string,int> finished = missionSaved.finishedData;
        List<string> receiving = missionSaved.receivingData;
        foreach (var item in Instance.missionConfigData)
        {
            var count = finished.ContainsKey(item.Key) ? finished[item.Key] : 0;
            foreach (var subItem in item.Value)
            {
                if (receiving.Contains(subItem.Key))
                {
                    continue;
                }
                var demand = int.Parse(subItem.Value.missionDemand);
                if (count >= demand)
                {
                    return true;
                }
                break;
            }
        }
        return false;
    }
}
