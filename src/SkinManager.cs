using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Skin screen, opened by the pause menu's exchange button; its back button returns to where
/// PlayerPrefs "comeway" says: daily play, the crossword, else classic play.
/// </summary>
public class SkinManager : MonoBehaviour
{
    public static SkinManager Instance;

    void Awake()
    {
        Instance = this;
        transform.Find("TextTitle").GetComponent<Text>().text = LanguageManager.Instance.GetString("play_setting_exchange");
    }

    public void OnClickBackButton()
    {
        string comeway = PlayerPrefs.GetString("comeway", "");
        CutscenesManager.Instance.ShowCurtain(() =>
        {
            if (comeway == "daily")
            {
                // Daily play was closed on the way here; the home screen lies under it.
                ViewTransition.Instance.ForwardTo(LoginManager.Instance.transform as RectTransform);
                DailyChallengeManager.Instance.OpenWindow(DailyName.dailyPlay);
            }
            else if (comeway == "playnew")
            {
                ViewTransition.Instance.ForwardTo(PlayNewPlayManager.Instance.transform as RectTransform);
            }
            else
            {
                ViewTransition.Instance.ForwardTo(PlayManager.Instance.transform as RectTransform);
            }
        });
    }
}
