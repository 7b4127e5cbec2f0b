/*
 * Builds the classic mode's answer rows for one level and judges each spelled word against them.
 * CreateWords must run first: it clears the previous level, sets levelData, brings the level's
 * found flags in gameSaved.words into line with its answers, and lays out one pooled WordManager
 * row per answer, restoring rows already found. SpellTheWord then sorts a word into answer, bonus
 * word or miss. It updates the save, missions, the combo streak and the win check. Both hint paths
 * reveal letters through HintRow, which hands a row to SpellTheWord once its last letter shows.
 * totalSpellSuccessNum and hintEnabled are the shared state that ends the level when every row is
 * spelled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The answer rows of the classic mode, one WordManager per answer.
/// </summary>
public class WordsManager : MonoBehaviour
{
    public static WordsManager Instance;

    /// <summary>
    /// Template row, the prototype of the row pool.
    /// </summary>
    public WordManager wordManager;

    /// <summary>
    /// Built in Awake from the template row; ClearData takes back every row lent for the previous
    /// level.
    /// </summary>
    private GameObjectPool _wordPool;

    /// <summary>
    /// Null from ClearData until CreateWords assigns it, so spelling and hints need CreateWords to
    /// have run.
    /// </summary>
    private LevelData levelData;

    /// <summary>
    /// Rows in answer order, so a row's index is its slot in gameSaved.words.
    /// </summary>
    private List<WordManager> wordList = new List<WordManager>();

    /// <summary>
    /// Rows spelled so far; when it equals wordList.Count the win view is shown.
    /// </summary>
    private int totalSpellSuccessNum;

    /// <summary>
    /// 连续正确次数
    /// </summary>
    private int continuityNum;

    /// <summary>
    /// 已经完成过该关卡
    /// </summary>
    private bool isFinished;

    /// <summary>
    /// Turned off once every row is spelled, so the hint button does nothing after a win.
    /// </summary>
    private bool hintEnabled = true;

    /// <summary>
    /// Rows are this far apart, top to bottom.
    /// </summary>
    private float rowSpace = 184f;

    void Awake()
    {
        Instance = this;
        _wordPool = new GameObjectPool(wordManager.gameObject);
        // The template itself stays hidden; CreateWords activates each row it borrows.
        wordManager.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns every field to its state before any level, including re-enabling hints.
    /// </summary>
    private void ClearData()
    {
        _wordPool.ReturnAll();
        wordList.Clear();
        levelData = null;
        totalSpellSuccessNum = 0;
        continuityNum = 0;
        isFinished = false;
        hintEnabled = true;
    }

    public void CreateWords(LevelData data)
    {
        ClearData();
        levelData = data;
        GameSave saveData = GameManager.Instance.gameSaved;
        // Same threshold of 5 saved bonus words that SpellTheWord checks.
        PlayHeaderManager.Instance.ShowBoxAnimation(saveData.extraWord.Count >= 5);
        // A level no higher than the last finished one is a replay: it starts from scratch.
        isFinished = saveData.finishedLevelId != string.Empty && int.Parse(levelData.levelId) <= int.Parse(saveData.finishedLevelId);
        // Saved flags are dropped on a replay, or when their count differs from the answers. For
        // example, 4 flags for a level with 5 answers are discarded. Both level ids must parse as
        // integers.
        if (saveData.words.ContainsKey(levelData.levelId) && (isFinished || saveData.words[levelData.levelId].Length != levelData.answers.Length))
        {
            saveData.words.Remove(levelData.levelId);
        }
        if (!saveData.words.ContainsKey(levelData.levelId))
        {
            // One slot per answer: 0 not yet found, 1 found.
            saveData.words.Add(levelData.levelId, new int[levelData.answers.Length]);
            // Saved at once, so the fresh flag array persists even if nothing is spelled.
            GameManager.Instance.Save();
        }
        for (int i = 0; i < levelData.answers.Length; i++)
        {
            GameObject wordObject = _wordPool.Borrow();
            wordObject.transform.SetParent(transform);
            wordObject.name = "Word" + i;
            wordObject.SetActive(true);
            wordObject.transform.localScale = Vector3.one;
            // Rows stack downward; the third row (i = 2) sits at y = -368.
            wordObject.transform.localPosition = new Vector3(0f, -rowSpace * i, 0f);
            WordManager manager = wordObject.GetComponent<WordManager>();
            manager.OnInit();
            manager.index = i;
            manager.wordItem = new WordItem();
            manager.wordItem.word = levelData.answers[i];
            manager.wordItem.finished = isFinished;
            manager.CreateWordLetter(levelData.answers[i]);
            wordList.Add(manager);
            // A row found earlier shows all its letters and counts toward the win check.
            if (saveData.words[levelData.levelId][i] != 0)
            {
                manager.wordItem.isSpellSuccess = true;
                manager.wordItem.spellSuccessNumber = levelData.answers[i].Length;
                totalSpellSuccessNum++;
                manager.ShowLetter();
            }
        }
        // A level whose flags are all set on load is won at once; a replay never gets here, since
        // its flags were removed.
        if (totalSpellSuccessNum == wordList.Count)
        {
            PlayManager.Instance.DelayShowWinView();
            hintEnabled = false;
        }
    }

    public void SpellTheWord(string ws)
    {
        // An empty word is ignored and leaves the streak as it was.
        if (ws.Length <= 0)
        {
            return;
        }
        GameSave saveData = GameManager.Instance.gameSaved;
        // Exact, case-sensitive match; the first answer equal to ws gives the row.
        int index = Array.IndexOf(levelData.answers, ws);
        if (index >= 0)
        {
            WordManager manager = wordList[index];
            // Only a first find grows the streak, shows the letters and sets the saved flag.
            if (!manager.wordItem.isSpellSuccess)
            {
                manager.wordItem.isSpellSuccess = true;
                manager.wordItem.spellSuccessNumber = ws.Length;
                totalSpellSuccessNum++;
                SpellManager.Instance.SpellRight();
                LettersManager.Instance.SpellRight();
                ShowContinuityReward();
                manager.ShowLetter();
                saveData.words[levelData.levelId][index] = 1;
                GameManager.Instance.Save();
                MissionDataManager.Instance.finishedMission(MissionType.spellWords, 1);
            }
            else
            {
                SpellManager.Instance.SpellAlreadyFound();
                WindowManager.Instance.ShowTip(LanguageManager.Instance.GetString("already_found"));
            }
            // Checked after repeats too, so a repeat on a complete level still triggers the win
            // view.
            if (totalSpellSuccessNum == wordList.Count)
            {
                PlayManager.Instance.DelayShowWinView();
                hintEnabled = false;
            }
        }
        else if (levelData.extraWord != null && Array.IndexOf(levelData.extraWord, ws) >= 0)
        {
            // Bonus words are stored once across the whole save; a repeat keeps the streak.
            if (!saveData.extraWord.Contains(ws))
            {
                saveData.extraWord.Add(ws);
                GameManager.Instance.Save();
                MissionDataManager.Instance.finishedMission(MissionType.extraWords, 1);
                DailyTaskDataManager.Instance.finishedDailyTask(DailyTaskType.extraWords, 1);
                SpellManager.Instance.SpellRight();
                ShowContinuityReward();
                if (saveData.extraWord.Count >= 5)
                {
                    PlayHeaderManager.Instance.ShowBoxAnimation(true);
                }
            }
            else
            {
                SpellManager.Instance.SpellAlreadyFound();
                WindowManager.Instance.ShowTip(LanguageManager.Instance.GetString("already_found"));
            }
        }
        else
        {
            // A miss resets the streak, so the next correct word starts again at 1 and earns no
            // coins.
            continuityNum = 0;
            SpellManager.Instance.SpellWrong();
            LettersManager.Instance.SpellWrong();
            AudioManager.Instance.Play(AudioType.EFFECT, AudioClipName.SPELL_WRONG);
        }
    }

    /// <summary>
    /// The combo reward, as in the crossword: the streak length minus one, at most 5, never on a
    /// replayed level.
    /// </summary>
    private void ShowContinuityReward()
    {
        // Streak 1 pays nothing, 2 pays 1 coin, and 6 or more pays 5. Because of the cap below,
        // once the streak is at 5 each correct word makes it 6, pays 5, and sets it back to 5.
        continuityNum++;
        if (continuityNum > 1 && !isFinished)
        {
            int rewardNum = (continuityNum - 1) > 5 ? 5 : (continuityNum - 1);
            GameManager.Instance.gameSaved.gold += rewardNum;
            GameManager.Instance.Save();
            UMengAnalyticesManager.Instance.Bonus(rewardNum, 5);
            MissionDataManager.Instance.finishedMission(MissionType.getCoins, rewardNum);
            DailyTaskDataManager.Instance.finishedDailyTask(DailyTaskType.getCoins, 1);
            // Half the canvas width at height 1920, less 92. On a 1080×1920 screen that is 448, so
            // the coins fly to (-448, 890).
            float posXPerScreen = Screen.width * 1920f / Screen.height * 0.5f - 92f;
            WindowManager.Instance.ShowCoinEffect(Vector3.zero, new Vector3(-posXPerScreen, 890, 0), () =>
            {
                PlayHeaderManager.Instance.RefreshCoin();
            }, rewardNum);
            PlayHeaderManager.Instance.AddCoinEffect(rewardNum);
        }
        // The cap keeps the sound index continuityNum - 1 between 0 and 4.
        continuityNum = continuityNum > 5 ? 5 : continuityNum;
        AudioManager.Instance.Play(AudioType.EFFECT, "word/" + AudioClipName.SPELL_TEXT_ANIMATIONS[continuityNum - 1]);
    }

    /// <summary>
    /// Reveals the next hidden letter of a row; the row counts as spelled once all are shown.
    /// </summary>
    private void HintRow(WordManager manager)
    {
        // spellSuccessNumber is both the count of shown letters and the index of the next hidden
        // one. With 2 shown, HintLetter(2) reveals the third letter.
        manager.HintLetter(manager.wordItem.spellSuccessNumber);
        manager.wordItem.spellSuccessNumber++;
        // Revealing the last letter sends the row through SpellTheWord like a typed word, so it is
        // saved and counts toward the streak.
        if (manager.wordItem.spellSuccessNumber == manager.wordItem.word.Length)
        {
            SpellTheWord(manager.wordItem.word);
        }
        AudioManager.Instance.Play(AudioType.EFFECT, AudioClipName.HINT);
    }

    public void OnClickHintButton()
    {
        if (!hintEnabled)
        {
            return;
        }
        GameSave gameSaved = GameManager.Instance.gameSaved;
        // Short of gold: the coin window opens and nothing is charged.
        if (gameSaved.gold < gameSaved.hintPrice)
        {
            OpenCoinSource();
            return;
        }
        // The first unspelled row in answer order; null once all are spelled.
        WordManager manager = wordList.Find(item => !item.wordItem.isSpellSuccess);
        if (manager == null)
        {
            return;
        }
        int hintPrice = gameSaved.hintPrice;
        MissionDataManager.Instance.finishedMission(MissionType.useHint, 1);
        MissionDataManager.Instance.finishedMission(MissionType.useCoins, hintPrice);
        DailyTaskDataManager.Instance.finishedDailyTask(DailyTaskType.useCoins, hintPrice);
        FirebaseManager.Instance.AnalyticsHint(levelData.levelId);
        UMengAnalyticesManager.Instance.UseCoin(hintPrice, "PlayHint");
        gameSaved.gold -= hintPrice;
        GameManager.Instance.Save();
        PlayHeaderManager.Instance.AddCoinEffect(-hintPrice);
        PlayHeaderManager.Instance.RefreshCoin();
        HintRow(manager);
    }

    /// <summary>
    /// Reveals one letter in every unspelled row; SuperHintManager has already charged for it.
    /// </summary>
    public void OnClickSuperHintButton()
    {
        // FindAll builds its list first, so rows completed by HintRow during the loop do not
        // disturb the iteration.
        foreach (WordManager manager in wordList.FindAll(item => !item.wordItem.isSpellSuccess))
        {
            HintRow(manager);
        }
        // Updates the coin display for the charge made before this call and for any combo coins
        // from rows it completed.
        PlayHeaderManager.Instance.RefreshCoin();
    }

    public void SuperHintOpenCoinSource()
    {
        // Public route to the coin window for callers outside this class.
        OpenCoinSource();
    }

    private void OpenCoinSource()
    {
        WindowManager.Instance.OpenWindow(WindowName.coinSource);
    }
}
