/*
 * Drives the bonus-word box window: the number of bonus words saved for the active play mode fills
 * a progress bar toward a five-word goal, and claiming spends five words for 20 gold. Awake,
 * OnClickGetButton and ReloadUI each pick the list the same way, checking the classic play screen
 * before the new mode, and the count stays 0 if neither is active. A rewarded video grants the
 * same gold without spending words. Update spins the video button's loading icon once an ad opens
 * or fails to load.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoxManager : MonoBehaviour
{
    public Text extraWordNumberText;
    public Image  scheduleImg;
    public Text rewardText;
    public Button getButton;
    public Button videoButton;
    /// <summary>
    /// Child icon of the video button, rotated by Update while beginLoading is set.
    /// </summary>
    GameObject videoLoading;
    bool beginLoading;
    /// <summary>
    /// Words needed per claim, and also the divisor for the progress bar.
    /// </summary>
    int rewardNumber = 5;
    int coinNumber = 20;
    void Awake()
    {
        // Stays 0 when neither play screen is active, which leaves the box empty.
        int number = 0;
        if(PlayManager.Instance != null && PlayManager.Instance.gameObject.activeSelf){
            number = GameManager.Instance.gameSaved.extraWord.Count;
        }else if(PlayNewPlayManager.Instance != null && PlayNewPlayManager.Instance.gameObject.activeSelf){
            number = GameManager.Instance.gameSaved.playNewExtraWord.Count;
        }

        videoLoading = videoButton.transform.Find("Image").gameObject;
        beginLoading = false;
        ReloadUI(number);
        Localization();
    }

    void Localization()
    {
        transform.Find("PanelHeader/ImageTitleBg/TextTitle").GetComponent<Text>().text = LanguageManager.Instance.GetString("prize_Box");
        getButton.transform.Find("Text").GetComponent<Text>().text = LanguageManager.Instance.GetString("get");
    }

    public void OnClickHelpButton()
    {

    }

    public void OnClickCloseButton()
    {
        WindowManager.Instance.CloseWindow(WindowName.box);
    }

    public void OnClickGetButton()
    {
        int number = 0;
        if(PlayManager.Instance != null && PlayManager.Instance.gameObject.activeSelf){
            number = GameManager.Instance.gameSaved.extraWord.Count;
        }else if(PlayNewPlayManager.Instance != null && PlayNewPlayManager.Instance.gameObject.activeSelf){
            number = GameManager.Instance.gameSaved.playNewExtraWord.Count;
        }

        // Below five words the click does nothing, matching the grayed button.
        if(number >= rewardNumber)
        {
            var gameSaved = GameManager.Instance.gameSaved;
            // Gold is added to the save first; the header counter only catches up in the coin
            // effect's callback.
            gameSaved.gold += coinNumber;
            UMengAnalyticesManager.Instance.Bonus(coinNumber, 6);
            // Converts screen width to a 1920-high reference space. A 1080x1920 screen gives width
            // 1080 and editorWidth 540 - 92 = 448, so the coins fly from the centre to (-448,
            // 890).
            float width = (float)Screen.width / Screen.height * 1920f;
            float editorWidth = width * 0.5f - 92;
            WindowManager.Instance.ShowCoinEffect(new Vector3(0f, 0f, 0f), new Vector3(-editorWidth, 890f, 0f), () =>
            {
                if(PlayHeaderManager.Instance != null && PlayHeaderManager.Instance.gameObject.activeSelf){
                    PlayHeaderManager.Instance.AddCoinEffect(coinNumber);
                    PlayHeaderManager.Instance.RefreshCoin();
                }
            }, coinNumber);

            // Walks indices 4 down to 0 so each RemoveAt leaves the lower indices in place. This
            // drops the first five saved words and keeps any extras, so 7 words leave 2.
            for (int i = rewardNumber - 1; i >= 0; i--)
            {
                if(PlayManager.Instance != null && PlayManager.Instance.gameObject.activeSelf){
                    gameSaved.extraWord.RemoveAt(i);
                }else if(PlayNewPlayManager.Instance != null && PlayNewPlayManager.Instance.gameObject.activeSelf){
                    gameSaved.playNewExtraWord.RemoveAt(i);
                }

            }
            // Saves once, after both the gold and the word list have changed.
            GameManager.Instance.Save();

            if(PlayManager.Instance != null && PlayManager.Instance.gameObject.activeSelf){
                number = gameSaved.extraWord.Count;
            }else if(PlayNewPlayManager.Instance != null && PlayNewPlayManager.Instance.gameObject.activeSelf){
                number = gameSaved.playNewExtraWord.Count;
            }

            ReloadUI(number);
        }else{
            return;
        }
    }

    public void OnClickVideoButton(){
        AudioManager.Instance.Play(AudioType.EFFECT, "skipButton");
        // Only a Rewarded result grants coins. Opened or FailedToLoad just set beginLoading and
        // show the spinner.
        ADManager.Instance.ShowAD(ADType.video,ADPosition.playBox,(CallBackType ctype)=>{
            if(ctype == CallBackType.Rewarded){
                GameManager.Instance.gameSaved.gold += coinNumber;
                UMengAnalyticesManager.Instance.Bonus(coinNumber, 8);
                GameManager.Instance.Save();
                // Here the effect is skipped entirely when either manager is missing, though the
                // gold is already saved.
                if(PlayHeaderManager.Instance != null && WindowManager.Instance != null){
                    float width = (float)Screen.width / Screen.height * 1920f;
                    float editorWidth = width * 0.5f - 92;
                    WindowManager.Instance.ShowCoinEffect(new Vector3(0f, 0f, 0f), new Vector3(-editorWidth, 890f, 0f), () =>
                    {
                        PlayHeaderManager.Instance.AddCoinEffect(coinNumber);
                        PlayHeaderManager.Instance.RefreshCoin();
                    }, coinNumber);
                }
            }else if(ctype == CallBackType.Opened || ctype == CallBackType.FailedToLoad){
                videoLoading.SetActive(true);
                beginLoading = true;
            }
        });
    }

    public void ReloadUI(int num)
    {
        // The fill is num / 5, so 3 words give 0.6, and the text ends in 3/5 after the localized
        // prefix.
        scheduleImg.GetComponent<Image>().fillAmount = (float)num / rewardNumber;
        extraWordNumberText.text = LanguageManager.Instance.GetString("bonus_words_collected") + num + "/" + rewardNumber;
        transform.Find("PanelSchedule/ImageSchedule/TextTip").GetComponent<Text>().text = LanguageManager.Instance.GetString("bonus_words_reward");
        transform.Find("PanelSchedule/TextTip").GetComponent<Text>().text = LanguageManager.Instance.GetString("bonus_words_des");
        rewardText.text = coinNumber.ToString();
        Image imageSprite = transform.Find("PanelSchedule/ImageSchedule/ImageBox").GetComponent<Image>();
        // At five or more words the box shows closed with the claim sprite. Below five the button
        // is grayed and disabled, and the header's box animation is turned off.
        if (num >= rewardNumber)
        {
            getButton.GetComponent<Image>().sprite = ResourceManager.Instance.GetCommonSprite("box_close_bg");
            imageSprite.sprite = ResourceManager.Instance.GetCommonSprite("box_box_close");
        }
        else
        {
            imageSprite.sprite = ResourceManager.Instance.GetCommonSprite("box_box_open");
            getButton.GetComponent<Image>().sprite = ResourceManager.Instance.GetCommonSprite("daily_play_gray_btn");
            getButton.enabled = false;
            PlayHeaderManager.Instance.ShowBoxAnimation(false);
            getButton.GetComponent<Image>().material = null;
        }
        imageSprite.SetNativeSize();

        // The video option appears only while a claim is available.
        if(num >= rewardNumber)
        {
            videoButton.gameObject.SetActive(true);
        }
        else
        {
            videoButton.gameObject.SetActive(false);
        }
    }

    public void OnClickExtraButton()
    {
        // Swaps this window for the bonus-word list.
        WindowManager.Instance.CloseAndOpenWindow(WindowName.box, WindowName.extraWord);
    }

    /// <summary>
    /// Turns -200 degrees per second around z, independent of frame rate through deltaTime.
    /// </summary>
    void Update(){
        if(beginLoading){
            videoLoading.transform.Rotate(0,0,-200 * Time.deltaTime);
        }
    }

}
