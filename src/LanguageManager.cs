/*
 * Loads localized strings from the languageconfig XML resource into a dictionary keyed by each
 * row's name, and GetString returns the column matching the saved language. Rows load in Start, so
 * lookups made earlier return an empty string.
 */
using UnityEngine;
using Mono.Xml;
using System.Security;
using System.Collections.Generic;

public class LanguageItem
{
    public string name;
    public string len;

    public string lzh_cn;

    public string lzh_tw;
}

public class LanguageManager : MonoBehaviour
{
    public static LanguageManager Instance;

    /// <summary>
    /// Filled by Loadlanguage, which clears it first.
    /// </summary>
    private Dictionary<string, LanguageItem> languageItems = new Dictionary<string, LanguageItem>();

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        Loadlanguage();
    }

    void Loadlanguage()
    {
        languageItems.Clear();
        string content = Resources.Load<TextAsset>("Config/languageconfig").text;
        SecurityParser reader = new SecurityParser();
        reader.LoadXml(content);
        SecurityElement xml = reader.ToXml();

        foreach (SecurityElement rows in xml.Children)
        {
            // Only children tagged "table" are rows; other tags are skipped.
            if (rows.Tag.Equals("table"))
            {
                LanguageItem item = new LanguageItem();
                item.name = rows.Attribute("name");
                item.len = rows.Attribute("len");

                item.lzh_cn = rows.Attribute("lzh_cn");

                item.lzh_tw = rows.Attribute("lzh_tw");

                // Add throws if two rows share a name.
                languageItems.Add(item.name, item);
            }
        }
    }

    /// <summary>
    /// 读取key为KEY的语言值
    /// </summary>
    /// <param name="key"></param>
    public string GetString(string key)
    {
        LanguageItem item;
        languageItems.TryGetValue(key, out item);
        // Unknown keys give an empty string rather than null.
        if (item == null)
        {
            return string.Empty;
        }
        GameSave gameSaved = GameManager.Instance.gameSaved;

        // An unlisted language also gives an empty string, while a row lacking the chosen
        // attribute yields null.
        if (gameSaved.language == LanguageName.len)
        {
            return item.len;
        }
        else if (gameSaved.language == LanguageName.lzh_cn)
        {
            return item.lzh_cn;
        }
        else if (gameSaved.language == LanguageName.lzh_tw)
        {
            return item.lzh_tw;
        }

        return string.Empty;
    }
}
