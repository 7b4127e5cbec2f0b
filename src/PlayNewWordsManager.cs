/*
 * Builds a grid of crossing answer words from pooled word objects, tracks which words the player
 * has found, and pays coins for streaks, extra words and hints. CreateWords calls ClearData, sizes
 * the cells to fit the panel, places each word and restores progress from a saved int array per
 * level, indexed by Answer.index. SpellTheWord handles every completed word, whether it comes from
 * typed input, from a crossing finished by CheckWord, or from a hint. CheckWord passes the letters
 * at shared cells on to the other words and can call SpellTheWord again recursively. The winShown
 * and hintEnabled flags keep the win view from opening twice and block hint taps while a hint is
 * in flight.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PlayNewWordsManager : MonoBehaviour {
    public GameObject textAnims;
    /// <summary>
    /// One streak banner is reused across quick successive correct spells; it is destroyed 1.2
    /// seconds after the last ShowTextAnimation call.
    /// </summary>
    [System.NonSerialized] private GameObject textAnimsObj;
    /// <summary>
    /// Set in Awake, so it refers to whichever instance woke last.
    /// </summary>
    public static PlayNewWordsManager Instance;
    /// <summary>
    /// Built in Awake from the playNewWordManager template. ClearData later nulls that reference,
    /// so after Awake the pool is the only way to get word objects.
    /// </summary>
    private GameObjectPool _wordPool;
    /// <summary>
    /// Holds the inactive template until ClearData nulls it; after CreateWords it points at the
    /// last word created.
    /// </summary>
    public PlayNewWordManager playNewWordManager;

    /// <summary>
    /// 字母的长度
    /// </summary>
    [System.NonSerialized]
    public Vector2 letterSize = new Vector2(168, 168);

    /// <summary>
    /// 字母之间的间距
    /// </summary>
    [System.NonSerialized]
    public float letterSpace = 8;
    public RectTransform hintLightRect;
    public GameObject tipEffectObj;
    public RectTransform xuanwoRect;
    /// <summary>
    /// Set when an extra-word effect reaches the box button; Update then spins xuanwoRect until
    /// animTime passes 0.4 seconds.
    /// </summary>
    private bool xuanwoAnimation;

    /// <summary>
    /// 拼写成功的单词个数
    /// </summary>
    private int totalSpellSuccessNum;

    /// <summary>
	/// 游戏数据
	/// </summary>
	private PlayNewLevelData levelData;

    /// <summary>
    /// 单词集合
    /// </summary>
    private Dictionary<string, PlayNewWordManager> wordList = new Dictionary<string, PlayNewWordManager>();

    /// <summary>
    /// 正确答案集合
    /// </summary>
    private Dictionary<string, Answer> answers = new Dictionary<string, Answer>();

    /// <summary>
    /// 每个字母的长度
    /// </summary>
    private float letterLength;
    /// <summary>
    /// 连续正确次数
    /// </summary>
    private int continuityNum;
    /// <summary>
    /// 已经完成过该关卡
    /// </summary>
    private bool isFinished;
    private float animTime;
    /// <summary>
    /// Cleared while a normal hint is in flight and once every word is found, so hint taps are
    /// ignored in both cases.
    /// </summary>
    private bool hintEnabled = true;
    /// <summary>
    /// The win is opened once per level, also when a crossing or a hint completes the last word
    /// inside another SpellTheWord call.
    /// </summary>
    private bool winShown;

    /// <summary>
    /// Streak handler, called for every new correct answer or extra word. The first correct spell
    /// in a row pays nothing. From the second on, it pays continuityNum - 1 gold, capped at 5.
    /// Example: the fourth in a row pays 3. A level that was already finished pays no gold.
    /// </summary>
    public void ShowTextAnimation() {
        // Cancels the previous call's pending destroy, so the reused banner stays visible for a
        // full 1.2 seconds after this call.
        CancelInvoke("DeleteAllTextAnimation");
        continuityNum++;
        if (continuityNum > 1 && !isFinished) {
            int rewardNum = (continuityNum - 1) > 5 ? 5 : (continuityNum - 1);
            GameManager.Instance.gameSaved.gold += rewardNum;
            GameManager.Instance.Save();

            UMengAnalyticesManager.Instance.Bonus(rewardNum, 5);
            MissionDataManager.Instance.finishedMission(MissionType.getCoins, rewardNum);
            DailyTaskDataManager.Instance.finishedDailyTask(DailyTaskType.getCoins, 1);

            // Converts the screen width to a 1920-high reference frame. Example: 1080x1920 gives
            // 1080, then 1080 * 0.5 - 92 = 448, so the coins fly to (-448, 890).
            float posXPerScreen = Screen.width * 1920f / Screen.height;
            posXPerScreen = posXPerScreen * 0.5f - 92f;
            WindowManager.Instance.ShowCoinEffect(new Vector3(0, 0, 0), new Vector3(-posXPerScreen, 890, 0),
            () => {
                PlayHeaderManager.Instance.AddCoinEffect(rewardNum);
                PlayHeaderManager.Instance.RefreshCoin();
            }, rewardNum);

            AddCoutinuityEffect(rewardNum);
        }
        // Clamped after the reward, so continuityNum stays in 1..5 and the banner index stays in
        // 0..4. The next correct spell raises it to 6, which still pays the capped 5.
        continuityNum = continuityNum > 5 ? 5 : continuityNum;
        string textName = AudioClipName.SPELL_TEXT_ANIMATIONS[continuityNum - 1];
        // Created lazily and reused while it exists; DeleteAllTextAnimation destroys it, and the
        // next call rebuilds it.
        if (textAnimsObj == null) {
            textAnimsObj = Instantiate(textAnims, transform.parent) as GameObject;
            textAnimsObj.transform.localScale = Vector3.one;
            textAnimsObj.SetActive(true);
            textAnimsObj.name = "TextAnimation";
        }
        textAnimsObj.transform.Find("Text").GetComponent<Image>().sprite = ResourceManager.Instance.GetCommonSprite(textName);
        textAnimsObj.transform.Find("Text").GetComponent<Image>().SetNativeSize();
        AudioManager.Instance.Play(AudioType.EFFECT, "word/" + textName);
        Invoke("DeleteAllTextAnimation", 1.2f);
    }

    /// <summary>
    /// 奖励金币的动画效果
    /// </summary>
    private void AddCoutinuityEffect(int num) {
        // A new reward label is loaded from Resources on every paying streak and placed just above
        // centre.
        GameObject continuityReward = Instantiate(Resources.Load("Prefabs/ContinuityReward"), transform.parent) as GameObject;
        continuityReward.name = "continuityReward";
        continuityReward.SetActive(true);
        (continuityReward.transform as RectTransform).localPosition = new Vector3(0, 150, 0);
        continuityReward.transform.localScale = Vector3.one;
        (continuityReward.transform as RectTransform).Find("TextNum").GetComponent<Text>().text = "+" + num;
        // The duration is 20 times the current frame's deltaTime, so it depends on frame rate
        // (about 0.33 s at 60 fps). The label moves up 100 units and is then destroyed.
        continuityReward.transform.DOLocalMoveY(250, 20 * Time.deltaTime).OnComplete(() => {
            Destroy(continuityReward);
        });
    }

    private void DeleteAllTextAnimation() {
        if (textAnimsObj != null) {
            Destroy(textAnimsObj);
        }
    }

    /// <summary>
    /// The pool must wrap the template before it is deactivated and before ClearData drops the
    /// reference, so copies are cloned from it here.
    /// </summary>
    void Awake() {
        Instance = this;
        _wordPool = new GameObjectPool(this.playNewWordManager.gameObject);
        this.playNewWordManager.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns all borrowed word objects and resets the level state whenever the panel is disabled.
    /// </summary>
    void OnDisable() {
        ClearData();
    }

    /// <summary>
    /// Resets all per-level state so that CreateWords can rebuild from scratch; pending streak
    /// banners are destroyed as well.
    /// </summary>
    private void ClearData() {
        if (_wordPool != null) {
            _wordPool.ReturnAll();
        }
        playNewWordManager = null;
        levelData = null;
        totalSpellSuccessNum = 0;
        if (answers != null && answers.Count != 0) {
            answers.Clear();
        }
        wordList.Clear();
        continuityNum = 0;
        isFinished = false;
        DeleteAllTextAnimation();
        xuanwoAnimation = false;
        hintEnabled = true;
        winShown = false;
    }

    /// <summary>
    /// 生成单词
    /// </summary>
    public void CreateWords(PlayNewLevelData data) {
        ClearData();
        // The header's box button image appears once 5 or more extra words are saved, the same
        // threshold SpellTheWord uses to start the box animation.
        transform.parent.Find("PanelHeader/ButtonBox").localRotation = Quaternion.Euler(0, 0, 0);
        if (GameManager.Instance.gameSaved.playNewExtraWord.Count >= 5) {
            transform.parent.Find("PanelHeader/ButtonBox/Image").gameObject.SetActive(true);
        }
        // A new dictionary with the same entries, so later changes here do not touch the level
        // data's own dictionary.
        answers = new Dictionary<string, Answer>(data.answers);
        levelData = data;
        GameSave saveData = GameManager.Instance.gameSaved;
        // The level counts as finished when its id is at or below the saved furthest finished id;
        // an empty saved id means none. Both ids are parsed as ints.
        isFinished = saveData.playNewFinishedLevelId == string.Empty ? false : int.Parse(levelData.levelId) <= int.Parse(saveData.playNewFinishedLevelId);
        // A finished level drops its saved progress, so a replay starts blank. Its word items
        // carry finished = true, and ShowTextAnimation pays no streak gold for it.
        if (isFinished && saveData.playNewWords.ContainsKey(levelData.levelId)) {
            saveData.playNewWords.Remove(levelData.levelId);
        }
        // A saved progress array whose length no longer matches the answer count is thrown away
        // and recreated below.
        if (saveData.playNewWords.ContainsKey(levelData.levelId) && saveData.playNewWords[levelData.levelId].Length != answers.Count) {
            saveData.playNewWords.Remove(levelData.levelId);
        }
        if (!saveData.playNewWords.ContainsKey(levelData.levelId)) {
            // One slot per answer, indexed by Answer.index: 0 means not found, and SpellTheWord
            // writes 1 when the word is found.
            saveData.playNewWords.Add(levelData.levelId, new int[levelData.answers.Count]);
            GameManager.Instance.Save();
        }

        //获取转置字母的长和转置字母的高
        float totalBigX = 0;
        float totalBigY = 0;
        //遍历表插入每个单词
        foreach (KeyValuePair<string, Answer> item in answers) {
            if (item.Value.direction == AnswerDirection.left_right) {
                totalBigX = (item.Value.x + item.Value.answer.Length - 1) > totalBigX ? (item.Value.x + item.Value.answer.Length - 1) : totalBigX;
            } else {
                totalBigY = (item.Value.y > totalBigY ? item.Value.y : totalBigY);
            }
        }

        /// 根据屏幕的宽和高，判断如何取word对象的位置
        float screenWidth = (this.transform as RectTransform).sizeDelta.x - 160;
        float screenHeight = (this.transform as RectTransform).sizeDelta.y - 160;

        // The cell size that fits n cells and n - 1 gaps. Example: width 1000 gives 840 usable;
        // with 5 columns, (840 - 4 * 8) / 5 = 161.6. The smaller of the two axes wins, capped at
        // letterSize.x (168).
        float lengthX = (screenWidth - (totalBigX - 1) * this.letterSpace) / totalBigX;
        float lengthY = (screenHeight - (totalBigY - 1) * this.letterSpace) / totalBigY;

        this.letterLength = lengthX < lengthY ? lengthX : lengthY;
        this.letterLength = this.letterLength < this.letterSize.x ? this.letterLength : this.letterSize.x;

        //第一个单词的X坐标
        float spellX = -(letterLength * totalBigX + letterSpace * (totalBigX - 1)) * 0.5f;
        //第一个单词的Y坐标
        float spellY = -(letterLength * totalBigY + letterSpace * (totalBigY - 1)) * 0.5f;

        foreach (KeyValuePair<string, Answer> item in answers) {
            Answer value = item.Value;
            GameObject wordObject = _wordPool.Borrow();
            wordObject.transform.SetParent(this.transform);
            wordObject.name = value.answer;
            wordObject.SetActive(true);
            float wordLength = value.answer.Length * letterLength + (value.answer.Length - 1) * letterSpace;
            float wordHeigth = letterLength;
            if (value.direction == AnswerDirection.top_bottom) {
                wordHeigth = wordLength;
                wordLength = letterLength;

                ((RectTransform)wordObject.transform).sizeDelta = new Vector2(wordLength, wordHeigth);
                // Vertical words place their bottom edge at row offset y - length, so a word spans
                // rows y - length + 1 through y, with y as its top row.
                wordObject.transform.localPosition = new Vector3(spellX + (wordLength * 0.5f) + (value.x - 1) * (letterLength + letterSpace), spellY + (wordHeigth * 0.5f) + (value.y - value.answer.Length) * (letterLength + letterSpace), 0f);
            } else {
                ((RectTransform)wordObject.transform).sizeDelta = new Vector2(wordLength, wordHeigth);
                // Horizontal words sit on row y, offset y - 1 cells up from the bottom edge,
                // starting at column x.
                wordObject.transform.localPosition = new Vector3(spellX + (wordLength * 0.5f) + (value.x - 1) * (letterLength + letterSpace), spellY + (wordHeigth * 0.5f) + (value.y - 1) * (letterLength + letterSpace), 0f);
            }

            wordObject.transform.localScale = Vector3.one;
            // Reassigned for every word, so the field ends up holding the last word created.
            playNewWordManager = wordObject.GetComponent<PlayNewWordManager>();
            playNewWordManager.OnInit();
            playNewWordManager.letterLength = letterLength;
            playNewWordManager.letterSize = letterSize;
            playNewWordManager.space = letterSpace;
            playNewWordManager.wordItem = new PlayNewWordItem();
            playNewWordManager.wordItem.answer = value;
            playNewWordManager.wordItem.word = value.answer;
            playNewWordManager.wordItem.wordLetterNumber = value.answer.Length;
            playNewWordManager.wordItem.wordGo = wordObject;
            playNewWordManager.wordItem.isSpellSuccess = false;
            playNewWordManager.wordItem.finished = isFinished;
            playNewWordManager.wordItem.spellSuccessNumber = 0;
            playNewWordManager.CreateWordLetter();
            // Runs before the Add below, so the new word is compared only with words placed
            // earlier, never with itself.
            this.HiddenSameLetter(playNewWordManager);
            wordList.Add(value.answer, playNewWordManager);

            // Restores saved progress: a word already found is marked fully spelled and its
            // letters are shown.
            if (saveData.playNewWords[levelData.levelId][value.index] != 0) {
                playNewWordManager.wordItem.isSpellSuccess = true;
                playNewWordManager.wordItem.spellSuccessNumber = value.answer.Length;
                totalSpellSuccessNum++;
                playNewWordManager.ShowLetter();
            }
            //如果表中的字母已全部缩放完成，判断在layer层中判断单词是否已经拼写完
            if (wordList.Count == answers.Count && totalSpellSuccessNum == answers.Count) {
                Debug.Log("完成了，但是之前没显示结算界面，现在显示出来");
                PlayNewPlayManager.Instance.DelayShowWinView();
                hintEnabled = false;
            }
        }
        // Second pass, once every word exists. It replays the crossings of restored words so that
        // perpendicular unfound words count and show their shared letters. A crossing can complete
        // a word through SpellTheWord.
        foreach (KeyValuePair<string, PlayNewWordManager> item in wordList) {
            PlayNewWordManager manager = item.Value;
            Answer answer = manager.wordItem.answer;
            if (saveData.playNewWords[levelData.levelId][answer.index] != 0) {
                CheckWord(manager);
            }
        }

    }

    /// <summary>
    /// Hides the crossing cell in each earlier perpendicular word that shares a position key with
    /// the new word, so each crossing is drawn only by the later word.
    /// </summary>
    private void HiddenSameLetter(PlayNewWordManager _wManager) {
        AnswerDirection direction = _wManager.wordItem.answer.direction;
        Dictionary<string, int> lettersPos = _wManager.lettersPos;
        foreach (var item in wordList) {
            PlayNewWordManager manager = item.Value;
            if (direction != manager.wordItem.answer.direction) {
                foreach (var letter in manager.lettersPos) {
                    if (lettersPos.ContainsKey(letter.Key)) {
                        //重复的字母位置，需要隐藏
                        manager.HideLetterAtIndex(letter.Value);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 拼写单词
    /// </summary>
    public void SpellTheWord(string ws) {
        // Empty input is ignored without feedback and without resetting the streak.
        if (ws.Length <= 0) {
            return;
        }
        GameSave saveData = GameManager.Instance.gameSaved;
        if (answers.ContainsKey(ws)) {
            SpellManager.Instance.SpellRight();
            PlayNewWordManager manager;
            // The manager comes from wordList by the same string, which relies on answers and
            // wordList sharing keys.
            wordList.TryGetValue(ws, out manager);
            // A first-time find. isSpellSuccess is set before CheckWord, so crossings that recurse
            // back here see this word as already done.
            if (!manager.wordItem.isSpellSuccess) {
                manager.wordItem.isSpellSuccess = true;
                manager.wordItem.spellSuccessNumber = ws.Length;
                totalSpellSuccessNum++;
                ShowTextAnimation();
                manager.ShowLetter();
                // Can call SpellTheWord recursively for crossing words it completes. Each of those
                // raises the streak and may pay gold before this word's progress is saved below.
                CheckWord(manager);
                LettersManager.Instance.SpellRight();
                //右侧的小球有飞到该单词的动画效果
                SpellRightAnimation(manager, ws);
                saveData.playNewWords[levelData.levelId][manager.wordItem.answer.index] = 1;
                GameManager.Instance.Save();
                MissionDataManager.Instance.finishedMission(MissionType.spellWords, 1);
            } else {
                SpellManager.Instance.SpellAlreadyFound();
                WindowManager.Instance.ShowTip(LanguageManager.Instance.GetString("already_found"));
            }

            // Checked after both branches. A recursive call may already have opened the win view,
            // and winShown stops a second opening.
            if (totalSpellSuccessNum == wordList.Count && !winShown) {
                winShown = true;
                Debug.Log("拼写完成");
                PlayNewPlayManager.Instance.DelayShowWinView();
                hintEnabled = false;
            }
        } else {
            // A level with no extra words treats any other input as wrong and resets the streak.
            if (levelData.extraWord == null || levelData.extraWord.Length == 0) {
                SpellManager.Instance.SpellWrong();
                LettersManager.Instance.SpellWrong();
                continuityNum = 0;
                AudioManager.Instance.Play(AudioType.EFFECT, "spellWrong");
                return;
            }
            List<string> results = new List<string>(levelData.extraWord);
            if (results.Contains(ws)) {
                // A new extra word is saved and keeps the streak going. At 5 or more saved extra
                // words the header box starts animating.
                if (!saveData.playNewExtraWord.Contains(ws)) {
                    saveData.playNewExtraWord.Add(ws);
                    GameManager.Instance.Save();

                    MissionDataManager.Instance.finishedMission(MissionType.extraWords, 1);
                    DailyTaskDataManager.Instance.finishedDailyTask(DailyTaskType.extraWords, 1);

                    SpellManager.Instance.SpellRight();
                    ShowTextAnimation();
                    FindExtraAnimation();
                    if (saveData.playNewExtraWord.Count >= 5) {
                        PlayHeaderManager.Instance.ShowBoxAnimation(true);
                    }
                } else {
                    SpellManager.Instance.SpellAlreadyFound();
                    WindowManager.Instance.ShowTip(LanguageManager.Instance.GetString("already_found"));
                }
            } else {
                // A wrong word resets the streak, so the next correct one counts as first and pays
                // nothing.
                continuityNum = 0;
                SpellManager.Instance.SpellWrong();
                LettersManager.Instance.SpellWrong();
                AudioManager.Instance.Play(AudioType.EFFECT, "spellWrong");
            }

        }
    }

    /// <summary>
    /// Spreads a found word's letters. For each word in the other direction that shares a position
    /// key with it, the shared cell is counted once (hitPos prevents double counting). Example: a
    /// 3-letter word with 2 cells already counted reaches 3 here and is spelled through
    /// SpellTheWord. A word short of its length records the cell and shows that letter instead.
    /// </summary>
    private void CheckWord(PlayNewWordManager _wManager) {
        AnswerDirection direction = _wManager.wordItem.answer.direction;
        Dictionary<string, int> lettersPos = _wManager.lettersPos;
        //遍历表插入每个单词
        foreach (var item in wordList) {
            PlayNewWordManager manager = item.Value;
            if (direction != manager.wordItem.answer.direction) {
                foreach (var letter in manager.lettersPos) {
                    if (lettersPos.ContainsKey(letter.Key)) {
                        string posStr = letter.Key;
                        if (!manager.hitPos.ContainsKey(posStr)) {
                            manager.wordItem.spellSuccessNumber++;
                            if (manager.wordItem.spellSuccessNumber == item.Key.Length) {
                                //表示一个单词拼写完毕
                                SpellTheWord(item.Key);
                            } else {
                                manager.hitPos.Add(posStr, true);
                                manager.HintLetter(letter.Value);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hint version: counts posKey for every word of either direction whose lettersPos has it,
    /// including the hinted word itself. A word whose count reaches its length is spelled through
    /// SpellTheWord.
    /// </summary>
    private void CheckWord(PlayNewWordManager _wManager, string posKey) {
        //遍历表插入每个单词
        foreach (var item in wordList) {
            PlayNewWordManager manager = item.Value;
            foreach (var letter in manager.lettersPos) {
                if (posKey == letter.Key && !manager.hitPos.ContainsKey(posKey)) {
                    manager.wordItem.spellSuccessNumber++;
                    if (manager.wordItem.spellSuccessNumber == item.Key.Length) {
                        //表示一个单词拼写完毕
                        SpellTheWord(item.Key);
                    } else {
                        manager.hitPos.Add(posKey, true);
                        manager.HintLetter(letter.Value);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Flies one effect per letter from (0, -415) to that letter's cell. The word's centre minus
    /// half its size gives its bottom-left corner, then each letter adds i cells along the word's
    /// direction, plus 30 in x.
    /// </summary>
    private void SpellRightAnimation(PlayNewWordManager wManager, string ws) {
        float spellX = (wManager.transform as RectTransform).localPosition.x;
        float spellY = (wManager.transform as RectTransform).localPosition.y;
        float sizeX = (wManager.transform as RectTransform).sizeDelta.x;
        float sizeY = (wManager.transform as RectTransform).sizeDelta.y;
        spellX -= sizeX * 0.5f;
        spellY -= sizeY * 0.5f;
        //播放每个字母的小球移动动画
        float taskTime = 10 * Time.deltaTime;
        for (int i = 0; i < ws.Length; i++) {
            float itemX = spellX;
            float itemY = spellY;
            if (wManager.wordItem.answer.direction == AnswerDirection.left_right) {
                itemX = spellX + ((letterLength + letterSpace) * i) + 30;
                itemY = spellY + letterLength * 0.5f;
            } else {
                itemX = spellX + 30;
                itemY = spellY + ((letterLength + letterSpace) * i) + letterLength * 0.5f;
            }
            GameObject hintEffectObj = Instantiate(tipEffectObj, transform) as GameObject;
            hintEffectObj.transform.localScale = Vector3.one;
            hintEffectObj.name = "spellEffect" + i;
            hintEffectObj.transform.localPosition = new Vector3(0, -415, 0);

            hintEffectObj.transform.DOLocalMove(new Vector3(itemX, itemY, 0), taskTime).OnComplete(() => {
                Destroy(hintEffectObj);
            });
        }
    }

    /// <summary>
    /// Flies an effect to the header's box button, whose position is the header's and the button's
    /// local positions summed, minus 50 in x, then starts the spin driven by Update.
    /// </summary>
    private void FindExtraAnimation() {
        float taskTime = 20 * Time.deltaTime;

        GameObject hintEffectObj = Instantiate(tipEffectObj, transform.parent) as GameObject;
        hintEffectObj.transform.localScale = Vector3.one;
        hintEffectObj.name = "hintEffect";
        hintEffectObj.transform.localPosition = new Vector3(-50, 0, 0);
        RectTransform headerTR = transform.parent.Find("PanelHeader") as RectTransform;
        RectTransform buttonBoxTR = headerTR.Find("ButtonBox") as RectTransform;
        Vector3 targetPos = new Vector3(headerTR.localPosition.x + buttonBoxTR.localPosition.x - 50, headerTR.localPosition.y + buttonBoxTR.localPosition.y, 0f);
        hintEffectObj.transform.DOLocalMove(targetPos, taskTime).OnComplete(() => {
            Destroy(hintEffectObj);
            xuanwoRect.gameObject.SetActive(true);
            xuanwoAnimation = true;
        });
    }

    /// <summary>
    /// Rotates 60 degrees per frame, not per second, until 0.4 seconds have passed, then hides the
    /// spinner and resets its rotation.
    /// </summary>
    private void Update() {
        if (xuanwoAnimation) {
            animTime += Time.deltaTime;
            if (animTime > 0.4f) {
                xuanwoAnimation = false;
                animTime = 0;
                xuanwoRect.gameObject.SetActive(false);
                xuanwoRect.localRotation = Quaternion.Euler(0, 0, 0);
            } else {
                xuanwoRect.Rotate(Vector3.forward * 60);
            }
        }
    }

    public void HintAction() {
        hintLightRect.DOShakeRotation(2, new Vector3(0, 0, 20), 10, 90, true);
    }

    /// <summary>
    /// Sets what the shop's callback does: offer a free video hint, limited per level name to 5
    /// views for levels up to 50 and 3 after that.
    /// </summary>
    private void OpenShop() {
        WindowManager.Instance.OpenWindow(WindowName.shop);
        ShopManager.Instance.callBack = () => {
            AdSave adSave = AdSavedManager.Instance.adSaved;
            // levelName is parsed as an int here, while progress is saved by levelId.
            if (int.Parse(levelData.levelName) <= 50) {
                if (adSave.hintVideoAds.ContainsKey(levelData.levelName) && adSave.hintVideoAds[levelData.levelName] >= 5) {
                    WindowManager.Instance.CloseWindow(WindowName.shop);
                    return;
                }
            } else {
                if (adSave.hintVideoAds.ContainsKey(levelData.levelName) && adSave.hintVideoAds[levelData.levelName] >= 3) {
                    WindowManager.Instance.CloseWindow(WindowName.shop);
                    return;
                }
            }
            // The view count rises when the offer is shown, before the player chooses, so
            // declining also uses one view.
            if (adSave.hintVideoAds.ContainsKey(levelData.levelName)) {
                adSave.hintVideoAds[levelData.levelName]++;
            } else {
                adSave.hintVideoAds.Add(levelData.levelName, 1);
            }
            AdSavedManager.Instance.SaveAdData();

            WindowManager.Instance.CloseAndOpenWindow(WindowName.shop, WindowName.alert);
            AlertManager.Instance.OnInitWithInfo(LanguageManager.Instance.GetString("watch_free_video"),
                            LanguageManager.Instance.GetString("close"), LanguageManager.Instance.GetString("watch"), () => {
                                WindowManager.Instance.CloseWindow(WindowName.alert);
                                GameSave gameSaved = GameManager.Instance.gameSaved;
                                string insertedRateStr = ADManager.Instance.adConfigData[ADPosition.freeGiftInsert].rate;
                                // Closing the offer may show an interstitial once finished levels
                                // reach the configured rate and ads are not turned off.
                                if (gameSaved != null && gameSaved.finishLevelsCount >= int.Parse(insertedRateStr) && !gameSaved.noAds) {
                                    ADManager.Instance.ShowAD(ADType.interstitial, ADPosition.freeGiftInsert);
                                }
                            }, () => {
                                WindowManager.Instance.CloseWindow(WindowName.alert);
                                ADManager.Instance.ShowAD(ADType.video, ADPosition.hint, (CallBackType ctype) => {
                                    // Only a rewarded result pays 50 gold; None and FailedToLoad
                                    // show a tip, and any other result does nothing.
                                    if (ctype == CallBackType.Rewarded) {
                                        GameManager.Instance.gameSaved.gold += 50;
                                        GameManager.Instance.Save();

                                        UMengAnalyticesManager.Instance.Bonus(50, 8);

                                        float posXPerScreen = Screen.width * 1920f / Screen.height;
                                        posXPerScreen = posXPerScreen * 0.5f - 92f;
                                        WindowManager.Instance.ShowCoinEffect(new Vector3(0, 0, 0), new Vector3(-posXPerScreen, 890, 0),
                                        () => {
                                            PlayHeaderManager.Instance.AddCoinEffect(50);
                                            PlayHeaderManager.Instance.RefreshCoin();
                                        }, 50);
                                    } else if (ctype == CallBackType.None || ctype == CallBackType.FailedToLoad) {
                                        WindowManager.Instance.ShowTip(LanguageManager.Instance.GetString("fail_to_load_ad"));
                                    }
                                });
                            });
        };
    }

    /// <summary>
    /// The coin-source window's callback leads on to the shop and its video offer.
    /// </summary>
    private void OpenCoinSource() {
        WindowManager.Instance.OpenWindow(WindowName.coinSource);
        CoinSourceManager.Instance.callBack = () => {
            OpenShop();
        };
    }

    /// <summary>
    /// hintEnabled is cleared at once, so taps during the flight are ignored. It is set back in the
    /// animation callback, or right away when gold is short.
    /// </summary>
    public void OnClickHintButton() {
        if (!hintEnabled) {
            return;
        }
        hintEnabled = false;
        if (GameManager.Instance.gameSaved.gold < GameManager.Instance.gameSaved.hintPrice) {
            hintEnabled = true;
            this.OpenCoinSource();
        } else {
            MissionDataManager.Instance.finishedMission(MissionType.useHint, 1);
            FirebaseManager.Instance.AnalyticsHint(levelData.levelId);
            string hintKey = string.Empty;
            PlayNewWordManager manager = null;
            // Picks the first unspelled word in wordList's enumeration order. If every word is
            // spelled, hintKey stays empty and the lookup below finds no manager.
            foreach (var item in wordList) {
                wordList.TryGetValue(item.Key, out manager);
                if (!manager.wordItem.isSpellSuccess) {
                    hintKey = item.Key;
                    break;
                }
            }
            wordList.TryGetValue(hintKey, out manager);
            if (manager != null) {
                // Targets the word's first position in enumeration order that has not yet been
                // counted.
                foreach (var letter in manager.lettersPos) {
                    if (!manager.hitPos.ContainsKey(letter.Key)) {
                        this.AddHintAnimation(manager, letter.Key, hintKey);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// hint效果
    /// </summary>
    private void AddHintAnimation(PlayNewWordManager wManager, string posStr, string hintKey) {
        // The gold is taken only when the effect lands, at the price read when the hint started,
        // not when the button is tapped.
        int posIndex = wManager.lettersPos[posStr];
        int hintPrice = GameManager.Instance.gameSaved.hintPrice;
        float taskTime = 20 * Time.deltaTime;
        RectTransform footTR = transform.parent.Find("PanelBottom") as RectTransform;
        RectTransform buttonHintTR = footTR.Find("ButtonHint") as RectTransform;
        GameObject hintEffectObj = Instantiate(tipEffectObj, transform.parent) as GameObject;
        hintEffectObj.transform.localScale = Vector3.one;
        hintEffectObj.name = "hintEffect";
        hintEffectObj.transform.localPosition = new Vector3(footTR.localPosition.x + buttonHintTR.localPosition.x - 50, footTR.localPosition.y + buttonHintTR.localPosition.y, 0f);
        float spellX = (wManager.transform as RectTransform).localPosition.x;
        float spellY = (wManager.transform as RectTransform).localPosition.y;
        float sizeX = (wManager.transform as RectTransform).sizeDelta.x;
        float sizeY = (wManager.transform as RectTransform).sizeDelta.y;
        spellX -= sizeX * 0.5f;
        // Adds this panel's local y because the effect is parented to the panel's parent, not to
        // the panel.
        spellY = spellY - sizeY * 0.5f + (transform as RectTransform).localPosition.y;
        if (wManager.wordItem.answer.direction == AnswerDirection.left_right) {
            spellX = spellX + ((letterLength + letterSpace) * posIndex) + 30;
            spellY += letterLength * 0.5f;
        } else {
            spellX += 30;
            spellY = spellY + ((letterLength + letterSpace) * posIndex) + letterLength * 0.5f;
        }

        hintEffectObj.transform.DOLocalMove(new Vector3(spellX, spellY, 0), taskTime).OnComplete(() => {
            Destroy(hintEffectObj);
            // CheckWord may already finish this word by calling SpellTheWord, so the length check
            // that follows spells it only if it is not spelled yet.
            this.CheckWord(wManager, posStr);
            if (wManager.wordItem.spellSuccessNumber == wManager.wordItem.wordLetterNumber) {
                //表示一个单词拼写完毕
                if (!wManager.wordItem.isSpellSuccess) {
                    SpellTheWord(hintKey);
                }
            } else {
                // Reached when the hinted word is still short of its length: shows the hinted
                // letter.
                wManager.HintLetter(posIndex);
            }

            MissionDataManager.Instance.finishedMission(MissionType.useCoins, hintPrice);
            DailyTaskDataManager.Instance.finishedDailyTask(DailyTaskType.useCoins, hintPrice);

            GameManager.Instance.gameSaved.gold -= hintPrice;
            GameManager.Instance.Save();
            PlayHeaderManager.Instance.AddCoinEffect(-hintPrice);
            PlayHeaderManager.Instance.RefreshCoin();
            UMengAnalyticesManager.Instance.UseCoin(hintPrice, "PlayHint");
            hintEnabled = true;
            AudioManager.Instance.Play(AudioType.EFFECT, "hint");
        });
    }

    /// <summary>
    /// 当金币数量不够时
    /// </summary>
    public void SuperHintOpenCoinSource() {
        Debug.LogError("金币不足时，弹出金币资源弹窗");
        this.OpenCoinSource();
    }

    /// <summary>
    /// Starts a hint for every unspelled word, one letter each. It does not check hintEnabled and
    /// charges no gold here.
    /// </summary>
    public void OnClickSuperHintButton() {
        Debug.LogError("使用超级hint");
        PlayNewWordManager manager = null;
        foreach (var item in wordList) {
            wordList.TryGetValue(item.Key, out manager);
            if (!manager.wordItem.isSpellSuccess) {
                foreach (var letter in manager.lettersPos) {
                    if (!manager.hitPos.ContainsKey(letter.Key)) {
                        this.AddSuperHintAnimation(manager, letter.Key, item.Key);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// supper hint动画效果
    /// </summary>
    private void AddSuperHintAnimation(PlayNewWordManager wManager, string posStr, string hintKey) {
        // Same flight and letter counting as AddHintAnimation, but it starts from the super hint
        // button and takes no gold. Each landing sets hintEnabled back to true.
        int posIndex = wManager.lettersPos[posStr];
        float taskTime = 20 * Time.deltaTime;
        RectTransform footTR = transform.parent.Find("PanelBottom") as RectTransform;
        RectTransform buttonHintTR = footTR.Find("ButtonSuperHint") as RectTransform;
        GameObject hintEffectObj = Instantiate(tipEffectObj, transform.parent) as GameObject;
        hintEffectObj.transform.localScale = Vector3.one;
        hintEffectObj.name = "hintEffect";
        hintEffectObj.transform.localPosition = new Vector3(footTR.localPosition.x + buttonHintTR.localPosition.x - 50, footTR.localPosition.y + buttonHintTR.localPosition.y, 0f);
        float spellX = (wManager.transform as RectTransform).localPosition.x;
        float spellY = (wManager.transform as RectTransform).localPosition.y;
        float sizeX = (wManager.transform as RectTransform).sizeDelta.x;
        float sizeY = (wManager.transform as RectTransform).sizeDelta.y;
        spellX -= sizeX * 0.5f;
        spellY = spellY - sizeY * 0.5f + (transform as RectTransform).localPosition.y;
        if (wManager.wordItem.answer.direction == AnswerDirection.left_right) {
            spellX = spellX + ((letterLength + letterSpace) * posIndex) + 30;
            spellY += letterLength * 0.5f;
        } else {
            spellX += 30;
            spellY = spellY + ((letterLength + letterSpace) * posIndex) + letterLength * 0.5f;
        }

        hintEffectObj.transform.DOLocalMove(new Vector3(spellX, spellY, 0), taskTime).OnComplete(() => {
            Destroy(hintEffectObj);
            this.CheckWord(wManager, posStr);
            if (wManager.wordItem.spellSuccessNumber == wManager.wordItem.wordLetterNumber) {
                //表示一个单词拼写完毕
                if (!wManager.wordItem.isSpellSuccess) {
                    SpellTheWord(hintKey);
                }
            } else {
                wManager.HintLetter(posIndex);
            }
            // Only refreshes the coin display, since no gold changes here.
            PlayHeaderManager.Instance.RefreshCoin();
            hintEnabled = true;
            AudioManager.Instance.Play(AudioType.EFFECT, "hint");
        });
    }
}
