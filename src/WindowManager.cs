/*
 * Opens, closes and tracks UI windows built from prefabs loaded by name from Resources. It also
 * keeps a shared dimming backdrop, DOTween scale and fade animations, one self-closing tip, and a
 * coin animation passed to an added CoinEffectManager. Each live window sits in the windows
 * dictionary under its prefab name, which is also its GameObject name. The backdrop stays shown
 * while any window other than the tip remains. Opening turns LettersManager touch off and the
 * close methods turn it back on. Awake sets Instance and adds the coin component, so callers must
 * wait for it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

public class WindowManager : MonoBehaviour {
    private CoinEffectManager coinEffectManager;
    private string prePath = "Prefabs/";//预制体默认路径
    public Image shadowImage;//阴影
    /// <summary>
    /// Keyed by prefab name. An animated close keeps its entry until the shrink finishes, so a
    /// reopen during that time is ignored.
    /// </summary>
    private Dictionary<string, RectTransform> windows = new Dictionary<string, RectTransform>();//存在的窗口
    public static WindowManager Instance;
    /// <summary>
    /// Windows open from this scale up to one, and an animated close shrinks them back to it.
    /// </summary>
    private float scaleTimes;//打开 关闭窗口的时间
    /// <summary>
    /// Tween durations are activeTime * Time.deltaTime, eight frames' worth at the current rate:
    /// about 0.13 s at 60 fps and 0.27 s at 30 fps.
    /// </summary>
    private float activeTime = 8f;

    private void OnInitCoinEffect() {
        coinEffectManager = gameObject.AddComponent<CoinEffectManager>();
    }

    //打开硬币效果
    public void ShowCoinEffect(Vector3 startPos, Vector3 endPos, System.Action callBack, int num) {
        // Integer division: 23 coins become 4, and any count under 5 becomes 0.
        coinEffectManager.CoinEffect(startPos, endPos, callBack, num / 5);
    }

    void Awake() {
        Instance = this;
        OnInitCoinEffect();
    }

    //设置阴影
    private void OpenShadow(bool show) {
        if (show) {
            shadowImage.gameObject.SetActive(true);
            shadowImage.DOFade(0.8f, activeTime * Time.deltaTime);
        } else {
            // Hides the backdrop only after the fade to zero ends, so the dimming eases out rather
            // than vanishing.
            shadowImage.DOFade(0, activeTime * Time.deltaTime).OnComplete(() => {
                shadowImage.gameObject.SetActive(false);
            }).SetEase(Ease.InBack);
        }
    }

    //根据名字实例化一个预制体
    RectTransform OnInstantiate(string name) {
        // The window is parented under this object, and its name is set so that
        // SetCloseWindowActive can find the key from the GameObject.
        GameObject go = Instantiate(Resources.Load(prePath + name), gameObject.transform) as GameObject;
        go.name = name;
        // Dictionary.Add throws on a duplicate key, so every caller first checks for or removes an
        // existing entry.
        windows.Add(name, go.transform as RectTransform);
        return go.transform as RectTransform;
    }

    //打开窗口
    void SetOpenWindowActive(RectTransform rectTransform) {
        rectTransform.localScale = Vector3.one * scaleTimes;
        rectTransform.DOScale(Vector3.one, activeTime * Time.deltaTime).OnComplete(() => {
            // Turns the backdrop back on if a close's fade deactivated it while this window was
            // growing.
            if (!shadowImage.gameObject.activeSelf) {
                shadowImage.gameObject.SetActive(true);
            }
        }).SetEase(Ease.OutBack);
    }

    //关闭窗口
    private void SetCloseWindowActive(RectTransform rectTransform) {
        rectTransform.DOScale(Vector3.one * scaleTimes, activeTime * Time.deltaTime).OnComplete(() => {
            // Removes by GameObject name, which OnInstantiate set equal to the key.
            windows.Remove(rectTransform.name);
            Destroy(rectTransform.gameObject);
        }).SetEase(Ease.InBack);
    }

    public void OpenWindow(string name) {
        if (LettersManager.Instance) {
            // Touch is disabled even when the window is already open and the call returns early.
            LettersManager.Instance.touchEnable = false;
        }
        if (windows.ContainsKey(name)) {
            return;
        }
        DebugManager.DebugLog(ClassName.WindowManager, "打开界面：" + name, DebugType.Log);
        // A backdrop still fading out after the last close is faded in again.
        if (!shadowImage.gameObject.activeSelf || shadowImage.color.a < 0.8f) {
            OpenShadow(true);
        }
        OnInstantiate(name);
        SetOpenWindowActive(windows[name]);
        if (AudioManager.Instance != null && AudioManager.Instance.gameObject.activeSelf) {
            AudioManager.Instance.Play(AudioType.EFFECT, "skipButton");
        }
    }

    //关闭界面
    public void CloseWindow(string name) {
        if (LettersManager.Instance) {
            LettersManager.Instance.touchEnable = true;
        }
        if (!windows.ContainsKey(name)) {
            return;
        }

        DebugManager.DebugLog(ClassName.WindowManager, "关闭界面：" + name, DebugType.Log);
        SetCloseWindowActive(windows[name]);
        // The closing window is still counted until its shrink ends. So Count 1 means it was the
        // last window, and Count 2 with a tip means only the tip stays.
        if (windows.Count == 1 || (windows.Count == 2 && windows.ContainsKey(WindowName.tip))) {
            OpenShadow(false);
        }
        if (AudioManager.Instance != null && AudioManager.Instance.gameObject.activeSelf) {
            AudioManager.Instance.Play(AudioType.EFFECT, "close", false);
        }
    }

    //关闭界面(立刻关闭)
    public void CloseImmediately(string name) {
        if (!windows.ContainsKey(name)) {
            return;
        }
        if (LettersManager.Instance) {
            LettersManager.Instance.touchEnable = true;
        }
        Destroy(windows[name].gameObject);
        windows.Remove(name);
        // Here the entry is already removed, so the counts are one lower than in CloseWindow.
        if (windows.Count == 0 || (windows.Count == 1 && windows.ContainsKey(WindowName.tip))) {
            shadowImage.gameObject.SetActive(false);
        }
    }

    //先关闭打开菜单界面，再打开活动界面(从游戏界面过来的)
    public void CloseAndOpenWindow(string closeName, string openName) {
        if (LettersManager.Instance) {
            LettersManager.Instance.touchEnable = true;
        }
        if (windows.ContainsKey(closeName)) {
            Destroy(windows[closeName].gameObject);
            windows.Remove(closeName);
            // The tip is cleared only when closeName was open.
            if (windows.ContainsKey(WindowName.tip)) {
                Destroy(windows[WindowName.tip].gameObject);
                windows.Remove(WindowName.tip);
                // The tip's pending CloseTip goes with it.
                StopAllCoroutines();
            }
        }
        // OpenWindow turns touch off again.
        OpenWindow(openName);
    }

    //关闭所有界面
    public void CloseAllWindows() {
        if (LettersManager.Instance) {
            LettersManager.Instance.touchEnable = true;
        }
        foreach (KeyValuePair<string, RectTransform> keyValue in windows) {
           // Destroy is deferred and does not touch the dictionary, so the loop can run over it
           // safely.
           Destroy(keyValue.Value.gameObject);
        }
        shadowImage.gameObject.SetActive(false);
        windows.Clear();
        // Any tip went too, so its pending CloseTip stops.
        StopAllCoroutines();
    }

    //显示提示
    public void ShowTip(string msg) {
        if (msg == null || msg.Length==0) {
            return;
        }
        // Stopping the old tip's CloseTip prevents it from fading out and destroying the new tip
        // one second early.
        if (windows.ContainsKey(WindowName.tip)) {
            Destroy(windows[WindowName.tip].gameObject);
            windows.Remove(WindowName.tip);
            StopAllCoroutines();
        }
        OnInstantiate(WindowName.tip);
        windows[WindowName.tip].transform.Find("Text").GetComponent<Text>().text = msg;
        // Padding of 40 with a floor of 124. A preferred text height of 60 gives 124, and 200
        // gives 240. The width stays fixed at 1077.
        float height = windows[WindowName.tip].transform.Find("Text").GetComponent<Text>().preferredHeight + 40f;
        if (height < 124f) {
            height = 124f;
        }
        windows[WindowName.tip].transform.GetComponent<RectTransform>().sizeDelta = new Vector2(1077f, height);
        StartCoroutine(CloseTip());
    }

    //关闭提示，1秒后开始执行
    private IEnumerator CloseTip() {
        // The tip stays fully visible for one second before its fade starts.
        yield return new WaitForSeconds(1f);
        windows[WindowName.tip].GetComponent<Image>().DOFade(0, 10f * Time.deltaTime);
        // Removal waits for the text fade, which runs as long as the image fade.
        windows[WindowName.tip].transform.Find("Text").GetComponent<Text>().DOFade(0, 10f * Time.deltaTime).OnComplete(() => {
            Destroy(windows[WindowName.tip].gameObject);
            windows.Remove(WindowName.tip);
            StopAllCoroutines();
        });
    }
}
/// <summary>
/// Each value is used both as a windows key and as the prefab path under Prefabs/.
/// </summary>
public class WindowName {
    public static string setting = "Setting";
    public static string shop = "Shop";
    public static string playSetting = "PlaySetting";
    public static string win = "Win";
    public static string winPack = "WinPack";
    public static string box = "Box";
    /// <summary>
    /// WindowManager handles this name specially: it is replaced rather than stacked, it closes
    /// itself, and it does not keep the backdrop shown.
    /// </summary>
    public static string tip = "Tip";
    public static string extraWord = "ExtraWord";
    public static string guide1 = "Guide1";
    public static string guide10 = "Guide10";
    public static string alert = "Alert";
    public static string dailyPlayRule = "DailyPlayRule";
    public static string sign = "Sign";
    public static string videoReward = "VideoReward";
    public static string signReward = "SignReward";
    public static string mission = "Mission";
    public static string privacyPolicy = "PrivacyPolicy";
    public static string hours72Alert = "Hours72Alert";
    public static string hours72 = "Hours72";
    public static string mail = "Mail";
    public static string mailRead = "MailRead";
    public static string dailyTask = "DailyTask";
    public static string dailyAlert = "DailyChallengeAlert";
    public static string coinSource = "CoinSource";
    public static string finishedLevel = "FinishedLevel";
    public static string playNewGuide = "PlayNewGuide";
    public static string superHintGuide = "SuperHintGuide";
    public static string superHintFree = "SuperHintFree";
    public static string recommendShop = "RecommendShop";
    public static string loading = "Loading";
}
