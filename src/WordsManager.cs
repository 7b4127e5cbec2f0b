using UnityEngine;

/// <summary>
/// The answer rows of the classic mode, one WordManager per answer.
/// </summary>
public class WordsManager : MonoBehaviour
{
    public static WordsManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public void CreateWords(LevelData levelData)
    {
    }

    public void OnClickSuperHintButton()
    {
    }

    public void SuperHintOpenCoinSource()
    {
    }
}
