/*
 * Drives the in-game pause panel opened from one of three play screens. Awake records which screen
 * is active in comeFrom and labels the pack button to match. The login, pack and exchange handlers
 * then branch on that value to choose where to go. Login and pack close the panel and leave
 * through the curtain transition, a window swap or a scene reload, then may show an interstitial
 * ad gated by completed levels. Exchange writes a PlayerPrefs marker of the origin before moving
 * to the skin view.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class PlaySettingManager : MonoBehaviour
{
    /// <summary>
    /// Set once in Awake and read by the login, pack and exchange handlers to pick the destination.
    /// </summary>
    ComeFrom comeFrom;

    /// <summary>
    /// Checks run in the order play, daily, then playNew, so if more than one screen is active the
    /// first match wins. The icon is resized whichever branch ran. The skin preview comes from the
    /// saved skinId, so skinId 3 loads the sprite named skin3.
    /// </summary>
    void Awake()
    {
        if(PlayManager.Instance!=null&& PlayManager.Instance.gameObject.activeSelf)
        {
            comeFrom = ComeFrom.play;
            transform.Find("ButtonPack/Text").GetComponent<Text>().text = LanguageManager.Instance.GetString("chapter");
            transform.Find("ButtonPack/ImageIcon").GetComponent<Image>().sprite = ResourceManager.Instance.GetCommonSprite("play_setting_pack");
        }
        else if(DailyPlayManager.Instance!=null&& DailyPlayManager.Instance.gameObject.activeSelf)
        {
            comeFrom = ComeFrom.daily;
            transform.Find("ButtonPack/Text").GetComponent<Text>().text = LanguageManager.Instance.GetString("daily");
            transform.Find("ButtonPack/ImageIcon").GetComponent<Image>().sprite = ResourceManager.Instance.GetCommonSprite("play_setting_daily");
        }
        else if (PlayNewPlayManager.Instance && PlayNewPlayManager.Instance.gameObject.activeSelf)
        {
            comeFrom = ComeFrom.playNew;
            transform.Find("ButtonPack/Text").GetComponent<Text>().text = LanguageManager.Instance.GetString("chapter");
            transform.Find("ButtonPack/ImageIcon").GetComponent<Image>().sprite = ResourceManager.Instance.GetCommonSprite("play_setting_pack");
        }
        transform.Find("ButtonPack/ImageIcon").GetComponent<Image>().SetNativeSize();
        Localization();
        transform.Find("SkinItem/ImageSkin").GetComponent<Image>().sprite = ResourceManager.Instance.GetCommonSprite("skin" + GameManager.Instance.gameSaved.skinId);
    }

    /// <summary>
    /// Sets the four fixed button captions; the pack caption is set in Awake because it depends on
    /// the origin.
    /// </summary>
    void Localization()
    {
        transform.Find("ButtonLogin/Text").GetComponent<Text>().text = LanguageManager.Instance.GetString("home");
        transform.Find("ButtonSetting/Text").GetComponent<Text>().text = LanguageManager.Instance.GetString("settings");
        transform.Find("ButtonBack/Text").GetComponent<Text>().text = LanguageManager.Instance.GetString("resume");
        transform.Find("ButtonExchange/Text").GetComponent<Text>().text = LanguageManager.Instance.GetString("play_setting_exchange");
    }

    /// <summary>
    /// 点击登录按钮
    /// </summary>
    public void OnClickLoginButton()
    {
        // Closes this panel and logs the view-close event before the curtain plays or the scene
        // reloads.
        OnClickBackButton();

        if(comeFrom==ComeFrom.play)
        {
            // The forward transition runs inside the curtain callback, so the view switch happens
            // behind the curtain.
            CutscenesManager.Instance.ShowCurtain(() =>
            {
                ViewTransition.Instance.ForwardTo(LoginManager.Instance.transform as RectTransform);
            });
            FirebaseManager.Instance.AnalyticsPlaySettingLogin();
        }
        else if(comeFrom==ComeFrom.daily)
        {
            DailyChallengeManager.Instance.CloseWindow(DailyName.dailyPlay);
            FirebaseManager.Instance.AnalyticsDailySettingLogin();
        }else if(comeFrom==ComeFrom.playNew)
        {
            // This origin returns home by reloading the whole Game scene instead of using a view
            // transition.
            SceneManager.LoadScene("Game");
        }

        GameSave gameSaved = GameManager.Instance.gameSaved;
        var data = ADManager.Instance.adConfigData;
        var configData = data[ADPosition.playSettingLogin];
        string rate = configData.rate;
        // The interstitial shows only when a save exists, the finished-level count reaches the
        // configured threshold and ad removal is not owned. With rate "5", 4 finished levels show
        // nothing and 5 show the ad. The rate string is parsed on every click, so it must hold a
        // plain integer.
        if (gameSaved != null && gameSaved.finishLevelsCount >= int.Parse(rate))
        {
            if (!gameSaved.noAds)
            {
                ADManager.Instance.ShowAD(ADType.interstitial, ADPosition.playSettingLogin);
            }
        }
    }

    /// <summary>
    /// 点击设置按钮
    /// </summary>
    public void OnClickSettingButton()
    {
        FirebaseManager.Instance.AnalyticsViewOpen(FirebaseKeys.playSettingSetting);
        WindowManager.Instance.CloseAndOpenWindow(WindowName.playSetting, WindowName.setting);
    }

    /// <summary>
    /// 点击Pack按钮
    /// </summary>
    public void OnClickPackButton()
    {
        // Play and playNew close the panel and curtain-transition to their own pack view, while
        // daily swaps daily windows.
        if(comeFrom== ComeFrom.play)
        {
            OnClickBackButton();

            CutscenesManager.Instance.ShowCurtain(() =>
            {
                ViewTransition.Instance.ForwardTo(PlayManager.Instance.packManager.transform as RectTransform);
            });
            FirebaseManager.Instance.AnalyticsPlaySettingPack();
        }
        else if(comeFrom==ComeFrom.daily)
        {
            // This branch closes the panel immediately instead of calling OnClickBackButton, so no
            // view-close event is logged here.
            FirebaseManager.Instance.AnalyticsPlaySettingDaily();
            WindowManager.Instance.CloseImmediately(WindowName.playSetting);
            DailyChallengeManager.Instance.CloseAndOpenWindow(DailyName.dailyPlay, DailyName.daily);

        }else if(comeFrom==ComeFrom.playNew)
        {
            OnClickBackButton();

            CutscenesManager.Instance.ShowCurtain(() =>
            {
                ViewTransition.Instance.ForwardTo(PlayNewPlayManager.Instance.packManager.transform as RectTransform);
            });
        }

        // Same ad gate as the login button, but it reads the pack position's own threshold.
        GameSave gameSaved = GameManager.Instance.gameSaved;
        var data = ADManager.Instance.adConfigData;
        var configData = data[ADPosition.playSettingPack];
        string rate = configData.rate;
        if (gameSaved != null && gameSaved.finishLevelsCount >= int.Parse(rate))
        {
            if (!gameSaved.noAds)
            {
                ADManager.Instance.ShowAD(ADType.interstitial, ADPosition.playSettingPack);
            }
        }
    }

    /// <summary>
    /// 点击返回按钮
    /// </summary>
    public void OnClickBackButton()
    {
        FirebaseManager.Instance.AnalyticsViewClose(FirebaseKeys.playSetting);
        WindowManager.Instance.CloseWindow(WindowName.playSetting);
    }

    public void OnClickExchangeButton()
    {
        // The key is cleared first, so the play origin leaves it absent while daily and playNew
        // store their own value.
        PlayerPrefs.DeleteKey("comeway");
        if (comeFrom == ComeFrom.daily)
        {
            // The daily play window closes at once, before the curtain, while this panel closes
            // inside the callback.
            DailyChallengeManager.Instance.CloseImmediately(DailyName.dailyPlay);
            PlayerPrefs.SetString("comeway", "daily");
        }
        else if (comeFrom == ComeFrom.playNew)
        {
            PlayerPrefs.SetString("comeway", "playnew");
        }
        CutscenesManager.Instance.ShowCurtain(() =>
        {
            WindowManager.Instance.CloseImmediately(WindowName.playSetting);
            // The skin view is looked up by name under this panel's grandparent, so it must stay
            // at that place in the hierarchy.
            ViewTransition.Instance.ForwardTo((transform.parent.parent.Find("Skin") as RectTransform));
        });
    }


}
