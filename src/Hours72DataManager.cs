/*
 * Loads two 72-hour reward tables from XML text assets under Resources/Config into lists, and
 * resizes the saved claim arrays to match each table's row count. Awake publishes the static
 * instance. Start loads the level table, then the shop table, and only then runs the two checks
 * that drive the login screen's red indicators. A row counts as claimable when its claim slot is 0
 * and progress meets its demand.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class Hours72DataManager : MonoBehaviour
{
    public static Hours72DataManager Instance;
    public List<Hours72Data> hourLevelDatas = new List<Hours72Data>();
    public List<Hours72Data> hourShopDatas = new List<Hours72Data>();
    private void Awake()
    {
        Instance = this;
    }
    private void Start()
    {
        LoadLevelsData();
        LoadShopData();
        LoginManager.Instance.ShowHours72LevelRed(CheckHours72Level());
        LoginManager.Instance.ShowHourd72PayRed(CheckHours72Shop());
    }
    /// <summary>
    /// 读取关卡数据
    /// </summary>
    private void LoadLevelsData()
    {
        LoadData("hours72level");

        var gameSaved = GameManager.Instance.gameSaved;
        if (gameSaved.hours72LevelClaim == null)
            gameSaved.hours72LevelClaim = new int[hourLevelDatas.Count];
        else
        {
            // Existing claim flags are kept by index. If the table grew, the new slots start at 0
            // (unclaimed); if it shrank, the trailing flags are dropped. For example, a saved
            // length of 5 with a 3-row table copies slots 0 to 2 and discards slots 3 and 4.
            int[] temp = new int[gameSaved.hours72LevelClaim.Length];
            gameSaved.hours72LevelClaim.CopyTo(temp, 0);
            gameSaved.hours72LevelClaim = new int[hourLevelDatas.Count];
            for (int i = 0; i < temp.Length; i++)
            {
                if (i < gameSaved.hours72LevelClaim.Length)
                    gameSaved.hours72LevelClaim[i] = temp[i];
            }
        }
    }

    void LoadShopData()
    {
        LoadData("hours72shop");

        GameSave gameSaved = GameManager.Instance.gameSaved;
        if (gameSaved.hours72CoinClaim == null)
            gameSaved.hours72CoinClaim = new int[hourShopDatas.Count];
        else
        {
            int[] temp = new int[gameSaved.hours72CoinClaim.Length];
            gameSaved.hours72CoinClaim.CopyTo(temp, 0);
            gameSaved.hours72CoinClaim = new int[hourShopDatas.Count];
            for (int i = 0; i < temp.Length; i++)
            {
                if (i < gameSaved.hours72CoinClaim.Length)
                    gameSaved.hours72CoinClaim[i] = temp[i];
            }
        }
    }

    /// <summary>
    /// 读取配置文件
    /// </summary>
    /// <param name="configName"></param>
    void LoadData(string configName)
    {
        var result = Resources.Load<TextAsset>("Config/" + configName).text;
        Mono.Xml.SecurityParser securityParser = new Mono.Xml.SecurityParser();
        securityParser.LoadXml(result);
        System.Security.SecurityElement root = securityParser.ToXml();
        // Only child elements tagged "table" become rows, and the config name decides which list
        // receives them.
        foreach (System.Security.SecurityElement level in root.Children)
        {
            if (level.Tag.Equals("table"))
            {
                Hours72Data data = new Hours72Data();
                data.id = int.Parse(level.Attribute("LevelID"));
                data.name = level.Attribute("Level");
                // Demand is parsed with the invariant culture so a decimal point reads the same on
                // every locale.
                data.demand = float.Parse(level.Attribute("Demand"), System.Globalization.CultureInfo.InvariantCulture);
                data.reward1 = int.Parse(level.Attribute("Reward1"));
                // Reward2 may be absent or empty, in which case it stays 0.
                if (level.Attribute("Reward2") != null && level.Attribute("Reward2").Length > 0)
                    data.reward2 = int.Parse(level.Attribute("Reward2"));
                if (configName == "hours72shop")
                    hourShopDatas.Add(data);
                else
                    hourLevelDatas.Add(data);
            }
        }
    }

    public bool CheckHours72Level()
    {
        GameSave gameSaved = GameManager.Instance.gameSaved;
        int count = gameSaved.hours72FinishLevelCount;
        for (int i = 0; i < hourLevelDatas.Count; i++)
        {
            Hours72Data data = hourLevelDatas[i];
            // Returns true on the first unclaimed row whose demand is met by the finished-level
            // count. It relies on LoadLevelsData having sized hours72LevelClaim to the list
            // length.
            if (gameSaved.hours72LevelClaim[i] == 0 && count >= data.demand)
            {
                return true;
            }
        }
        return false;

    }


    public bool CheckHours72Shop()
    {
        GameSave gameSaved = SingletonBehaviour<GameManager>.Instance.gameSaved;
        // The stored total is divided by 10000 before it is compared with demand, so a stored
        // 60000 compares as 6.0.
        var totalPay = SingletonBehaviour<GameManager>.Instance.gameSaved.totalPay / 10000.0f;
        for (int i = 0; i < hourShopDatas.Count; i++)
        {
            Hours72Data data = hourShopDatas[i];
            if (gameSaved.hours72CoinClaim[i] == 0 && totalPay >= data.demand)
            {
                return true;
            }
        }
        return false;
    }
}
