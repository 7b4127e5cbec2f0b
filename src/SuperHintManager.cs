/*
 * Controls the super hint button, which stays locked until nine levels are finished in either
 * mode. OpenSuperHint marks the feature as introduced, and after that RefreshUI shows the stock
 * and the per-level free count. A press pays from saved stock first, then from a free video for
 * the current levelId, then with 300 gold, and otherwise sends the player to coin sources. The
 * hint itself runs in whichever words manager belongs to the active play screen. levelId must be
 * set before any press or refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class SuperHintManager: MonoBehaviour
{
    public static SuperHintManager Instance;
    public string levelId { get; set; }
    public RectTransform superhintBtn;
    /// <summary>
    /// Cached save object; changes are persisted through GameManager.Save.
    /// </summary>
    GameSave gameSaved;
    void Awake(){
        Instance = this;
        gameSaved = GameManager.Instance.gameSaved;
    }

    void Start(){
        if(!CheckOpenStatus()){
            superhintBtn.GetComponent<Image>().sprite = ResourceManager.Instance.GetCommonSprite("superhint_icon_gray");
        }else{
            RefreshUI();
        }
    }

    public void OpenSuperHint(){
        gameSaved.superHintGuide = true;
        GameManager.Instance.Save();
        superhintBtn.GetComponent<Image>().sprite = ResourceManager.Instance.GetCommonSprite("superhint_icon");
        RefreshUI();

        WindowManager.Instance.OpenWindow(WindowName.superHintGuide);
    }

    /// <summary>
    /// 超级提示
    /// </summary>
    public void OnClickSuperHintButton(){

        if(!CheckOpenStatus()){
            WindowManager.Instance.ShowTip(LanguageManager.Instance.GetString("superhint_alert"));
            return;
        }

        if(gameSaved.superHintInventory > 0){
            gameSaved.superHintInventory--;
            GameManager.Instance.Save();
            UserSuperHint();
        }else{
            // If this level has free uses left, the video window opens instead of anything being
            // spent here; UserSuperHintFreeVideo applies the hint later.
            if(gameSaved.superHintFreeCount.ContainsKey(levelId) && gameSaved.superHintFreeCount[levelId] > 0){
                WindowManager.Instance.OpenWindow(WindowName.superHintFree);
            }else{
                // Costs 300 gold; for example, 450 leaves 150.
                if(gameSaved.gold >= 300){
                    gameSaved.gold -= 300;
                    GameManager.Instance.Save();
                    UserSuperHint();
                }else{
                    //金币不够跳转到金币获取界面
                    SuperHintWithNOEnoughCoin();
                }
            }
        }
    }
    /// <summary>
    /// 使用超级提示
    /// </summary>
    public void UserSuperHint(){
        // Refreshes first so the badge already shows the reduced stock.
        RefreshUI();
        if(PlayManager.Instance != null && PlayManager.Instance.gameObject.activeSelf){
            WordsManager.Instance.OnClickSuperHintButton();
        }else if(PlayNewPlayManager.Instance != null && PlayNewPlayManager.Instance.gameObject.activeSelf){
            PlayNewWordsManager.Instance.OnClickSuperHintButton();
        }
    }
    /// <summary>
    /// 超级提示提示金币不足
    /// </summary>
    public void SuperHintWithNOEnoughCoin(){
        if(PlayManager.Instance != null && PlayManager.Instance.gameObject.activeSelf){
            WordsManager.Instance.SuperHintOpenCoinSource();
        }else if(PlayNewPlayManager.Instance != null && PlayNewPlayManager.Instance.gameObject.activeSelf){
            PlayNewWordsManager.Instance.SuperHintOpenCoinSource();
        }
    }
    /// <summary>
    /// 通过免费视频方式使用超级提示
    /// </summary>
    public void UserSuperHintFreeVideo(){
        // Takes one free use from this level before applying the hint.
        gameSaved.superHintFreeCount[levelId] --;
        GameManager.Instance.Save();
        UserSuperHint();
    }

    #region ui更新
    public void RefreshUI(){
        // Until the introduction has run, the badges are left as they are.
        if(!gameSaved.superHintGuide){
            return;
        }
        RefreshSuperHintCount();
        RefreshSuperHintVideoFree();
    }

    /// <summary>
    /// 每个关卡免费观看视频获取超级提示次数
    /// </summary>
    void RefreshSuperHintVideoFree(){
        if( gameSaved.superHintFreeCount.ContainsKey(levelId) && gameSaved.superHintFreeCount[levelId] > 0){
            superhintBtn.Find("ImageFree").gameObject.SetActive(true);
        }else{
            superhintBtn.Find("ImageFree").gameObject.SetActive(false);
        }
    }

    void RefreshSuperHintCount(){
        // With no stock the badge is hidden and the count text cleared; otherwise both show the
        // stock number.
        if(gameSaved.superHintInventory == 0){
            superhintBtn.Find("ImageRed").gameObject.SetActive(false);
            superhintBtn.Find("TextCount").GetComponent<Text>().text = string.Empty;
        }else{
            superhintBtn.Find("ImageRed").gameObject.SetActive(true);
            superhintBtn.Find("TextCount").gameObject.SetActive(true);
            superhintBtn.Find("TextCount").GetComponent<Text>().text = gameSaved.superHintInventory.ToString();
        }
    }
    #endregion
    bool CheckOpenStatus(){
        // Nine finished levels in either the classic or the new mode is enough to unlock.
        if(gameSaved.finishLevelsCount >= 9 || gameSaved.playNewFinishLevelsCount >= 9){
            return true;
        }
        return false;
    }
}
