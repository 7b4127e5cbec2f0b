using UnityEngine;

/// <summary>
/// State of one crossword answer: its grid placement, its object and how many letters are shown.
/// </summary>
public class PlayNewWordItem
{
    public Answer answer;
    public string word;
    public int wordLetterNumber;
    public GameObject wordGo;
    public bool isSpellSuccess;
    public bool finished;
    public int spellSuccessNumber;
}
