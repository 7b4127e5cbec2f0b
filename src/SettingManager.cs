/*
 * Runs the settings window: it mirrors the saved sound and music flags into two toggles, shows a
 * flag for the current language and writes each change straight back to the save with an analytics
 * event. Other buttons grant capped gold rewards before opening external pages, switch between the
 * two handled language codes, and open mail, privacy and share actions.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SettingManager : MonoBehaviour
{
    public Toggle effectToggle;
    public Toggle musicToggle;

    void Awake()
    {
        effectToggle.isOn = GameManager.Instance.gameSaved.soundEffectOn;
        musicToggle.isOn = GameManager.Instance.gameSaved.musicOn;

        Localization();

        GameSave gameSave = GameManager.Instance.gameSaved;
        // Only these two language codes get a flag, so any other saved code keeps the button's
        // default sprite.
        if(gameSave.language== "lzh_tw")
        {
            transform.Find("PanelLanguage/ButtonLanguage").GetComponent<Image>().sprite = ResourceManager.Instance.GetCommonSprite("guoqi_ch");
        }else if(gameSave.language== "len")
        {
            transform.Find("PanelLanguage/ButtonLanguage").GetComponent<Image>().sprite = ResourceManager.Instance.GetCommonSprite("guoqi_meiguo");
        }
    }

    private void Localization()
    {
        transform.Find("TextTitle").GetComponent<Text>().text = LanguageManager.Instance.GetString("settings");
        effectToggle.transform.parent.Find("TextName").GetComponent<Text>().text = LanguageManager.Instance.GetString("sound");
        musicToggle.transform.parent.Find("TextName").GetComponent<Text>().text = LanguageManager.Instance.GetString("music");
        transform.Find("PanelLanguage/TextName").GetComponent<Text>().text = LanguageManager.Instance.GetString("language"); ;
        transform.Find("PanelBottom/ButtonContact/Text").GetComponent<Text>().text = LanguageManager.Instance.GetString("contace_us");
    }

    public void OnCloseButtonClick()
    {
        WindowManager.Instance.CloseWindow(WindowName.setting);
    }

    /// <summary>
    /// The knob sits at x -124 when on and -16 when off. The state is saved and logged as the
    /// string True or False.
    /// </summary>
    public void OnEffectValueChange(Toggle toggle)
    {
        Transform iconTrans = toggle.transform.Find("ImageIcon");
        if (toggle.isOn)
        {
            iconTrans.transform.localPosition = new Vector3(-124, 6, 0);
        }
        else
        {
            iconTrans.transform.localPosition = new Vector3(-16, 6, 0);
        }
        GameManager.Instance.gameSaved.soundEffectOn = toggle.isOn;
        GameManager.Instance.Save();
        FirebaseManager.Instance.AnalyticsSoundEffect(toggle.isOn.ToString());
    }

    public void OnSouneValueChage(Toggle toggle)
    {
        GameManager.Instance.gameSaved.musicOn = toggle.isOn;
        GameManager.Instance.Save();
        Transform iconTrans = toggle.transform.Find("ImageIcon");
        if (toggle.isOn)
        {
            iconTrans.transform.localPosition = new Vector3(-124, 6, 0);
            // Music restarts looping with the gameplay track when the play screen is active and
            // with the login track otherwise.
            if ((PlayManager.Instance != null && PlayManager.Instance.gameObject.activeSelf))
            {
                AudioManager.Instance.Play(AudioType.MUSIC, "play_bg", true);
            }
            else
            {
                AudioManager.Instance.Play(AudioType.MUSIC, "login_bg", true);
            }
        }
        else
        {
            AudioManager.Instance.Stop(AudioType.MUSIC);
            iconTrans.transform.localPosition = new Vector3(-16, 6, 0);
        }
        FirebaseManager.Instance.AnalyticsSound(toggle.isOn.ToString());
    }

    /// <summary>
    /// 点击 rate 按钮
    /// </summary>
    public void OnClickRateButton()
    {
        GameSave gameSave = GameManager.Instance.gameSaved;
        // Rewards are tracked per calendar day only while at most four days are stored. A fifth
        // day can still be added, but after that the whole block is skipped, including further
        // clicks on that fifth day.
        if (gameSave.rateCount.Count <= 4)
        {
            DateTime dateTime = System.DateTime.Now;
            // The key is zero-padded, so 3 Jan 2021 becomes "20210103" and no two dates share one.
            string key = string.Format("{0}{1:D2}{2:D2}", dateTime.Year, dateTime.Month, dateTime.Day);
            if (gameSave.rateCount.ContainsKey(key))
            {
                // A day's first click only records the day. Later clicks pay 5 gold while the
                // stored count is at most 5, so clicks two to six pay, giving 25 gold a day, and
                // the seventh click pays nothing.
                if (gameSave.rateCount[key] <= 5)
                {
                    gameSave.gold += 5;
                }
                gameSave.rateCount[key] += 1;
            }
            else
            {
                gameSave.rateCount.Add(key, 1);
            }
        }
        GameManager.Instance.Save();

        UMengAnalyticesManager.Instance.Rate();

        Debug.Log("Rate");
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.cyvolio.word");
    }

    /// <summary>
    /// 点击 指向 隐私保护政策按钮
    /// </summary>
    public void OnClickPrivacyPolicy()
    {
        UMengAnalyticesManager.Instance.PageBegin(WindowName.privacyPolicy);

        Debug.Log("PrivacyPolicy");
        WindowManager.Instance.OpenWindow(WindowName.privacyPolicy);
    }

    /// <summary>
    /// 点击 like on facebook 按钮
    /// </summary>
    public void OnClickLikeFbButton()
    {
        GameSave gameSave = GameManager.Instance.gameSaved;
        // The check runs before the increment, so starting from 0 the first four clicks pay 50
        // gold each.
        if (gameSave.likeFBCount <= 3)
        {
            gameSave.gold += 50;
        }
        gameSave.likeFBCount++;
        GameManager.Instance.Save();

        UMengAnalyticesManager.Instance.LikeFB();

        Debug.Log("Like us on Facebook");
        Application.OpenURL("https://www.facebook.com/wordcarnival2020/");
    }

    /// <summary>
    /// 点击语言切换按钮
    /// </summary>
    public void OnClickLanguageButton()
    {
        GameSave gameSave = GameManager.Instance.gameSaved;
        // Toggles between the two codes. Any other saved value is left unchanged but is still
        // saved, logged and re-localized.
        if (gameSave.language == "len")
        {
            transform.Find("PanelLanguage/ButtonLanguage").GetComponent<Image>().sprite = ResourceManager.Instance.GetCommonSprite("guoqi_ch");
            gameSave.language = "lzh_tw";
        }
        else if (gameSave.language == "lzh_tw")
        {
            transform.Find("PanelLanguage/ButtonLanguage").GetComponent<Image>().sprite = ResourceManager.Instance.GetCommonSprite("guoqi_meiguo");
            gameSave.language = "len";
        }
        GameManager.Instance.Save();
        FirebaseManager.Instance.AnalyticsLanguage(gameSave.language);
        // Re-reads the panel's captions from LanguageManager after the code changes.
        Localization();
    }

    public void OnClickContactUs()
    {
        string subject = "[USERFEED]word v1.1.0";
        string url = string.Format("mailto:{0}?subject={1}","toMail", subject);
        // Building a Uri escapes characters such as the space in the subject before the mail link
        // is opened.
        Uri uri = new Uri(url);
        Application.OpenURL(uri.AbsoluteUri);
    }

    public void OnClickShareButton()
    {
        FacebookManager.Instance.ShareFB("https://play.google.com/store/apps/details?id=com.cyvolio.word");
    }
}
