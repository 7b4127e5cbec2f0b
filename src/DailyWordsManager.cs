using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Checks the words spelled in a daily challenge level against its answers.
/// </summary>
public class DailyWordsManager : MonoBehaviour
{
    public static DailyWordsManager Instance;

    [NonSerialized]
    public List<string> answers = new List<string>();
    [NonSerialized]
    public DailyLevelData levelData;
    [NonSerialized]
    public int levelIndex;

    void Awake()
    {
        Instance = this;
    }

    public void SpellTheWord(string ws)
    {
    }
}
