using System;
using UnityEngine;

/// <summary>
/// The letter wheel of the play screens: the player swipes across its letters to spell a word.
/// </summary>
public class LettersManager : MonoBehaviour
{
    public static LettersManager Instance;

    /// <summary>
    /// Letter input is ignored while this is false, e.g. while a window is open.
    /// </summary>
    [NonSerialized]
    public bool touchEnable = true;
    [NonSerialized]
    public LevelData levelData;
    [NonSerialized]
    public PlayNewLevelData playNewLevelData;

    void Awake()
    {
        Instance = this;
    }

    public void CreateLetter(string letter)
    {
    }

    public void LettersHidden()
    {
    }

    public void SpellRight()
    {
    }

    public void SpellWrong()
    {
    }
}
