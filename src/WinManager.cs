/*
 * Drives the level-complete screen: celebration effects, the choice between a plain continue
 * button and a watch-video panel, and coin rewards for ads. ShowEffect shows the chapter or level
 * effect and starts a fireworks loop that reschedules itself every 0.7 seconds until OnDestroy
 * cancels it. The continue paths end in OnClickContinueButton, which closes the win windows and
 * plays a cutscene before ShowPlayView resumes whichever play screen is active. Video results
 * arrive in OnVideoCallBack, which falls back to an interstitial when the video could not play.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WinManager : MonoBehaviour
{
    public static WinManager Instance;
    public GameObject chapterEffectObj;
    public GameObject levelEffectObj;
    public GameObject continueBtn;
    public GameObject videoPanel;
    public GameObject fireworksObj;
    /// <summary>
    /// Pool of firework instances, filled on the first ShowFireworksEffect call and reused
    /// afterwards.
    /// </summary>
    public List<GameObject> firewordkObjs = new List<GameObject>();
    private bool isAgain;
    private bool received;
    private bool chapterFinished;
    private GameObject videoLoading;
    /// <summary>
    /// While true, Update spins the video loading icon.
    /// </summary>
    private bool beginLoading;

    void Awake()
    {
        Instance = this;
        received = false;
        chapterFinished = false;
        isAgain = false;
        beginLoading = false;
        videoLoading = videoPanel.transform.Find("ButtonVideo/ImageLoding").gameObject;
        transform.Find("TextTip").GetComponent<Text>().text = LanguageManager.Instance.GetString("tap_to_continue");
    }

    /// <summary>
    /// Hides both effects first, so only the chosen one is active even on a repeat call.
    /// </summary>
    public void ShowEffect(bool isChapterFinished)
    {
        chapterEffectObj.gameObject.SetActive(false);
        levelEffectObj.gameObject.SetActive(false);
        if (isChapterFinished)
        {
            chapterEffectObj.gameObject.SetActive(true);
        }
        else
        {
            levelEffectObj.gameObject.SetActive(true);
        }

        ShowFireworksEffect();
    }

    public void ShowFireworksEffect()
    {
        // Creates five hidden instances only once.
        if (firewordkObjs.Count == 0)
        {
            for (int i = 0; i < 5; i++)
            {
                GameObject item = Instantiate(fireworksObj, transform);
                item.transform.localScale = Vector3.one;
                item.SetActive(false);
                item.name = "fire" + i;
                firewordkObjs.Add(item);
            }
        }

        // Random.Range with int bounds excludes the maximum, so with five pooled items each tick
        // fires 1 to 4 fireworks.
        int num = UnityEngine.Random.Range(1, firewordkObjs.Count);
        for (int i = 0; i < num; i++)
        {
            int r1 = UnityEngine.Random.Range(0, 100);
            int r2 = UnityEngine.Random.Range(0, 100);
            // r1 and r2 run from 0 to 99, so x spans -450 to 441 in steps of 9 and y spans -400 to
            // 689 in steps of 11.
            int offsetX = -450 + (r1 * 9);
            int offsetY = -400 + (r2 * 11);
            GameObject item = firewordkObjs[i];
            // Switching the object off and then on re-enables it at its new position, even if it
            // was still active from the previous tick.
            item.SetActive(false);
            item.transform.localPosition = new Vector3(offsetX, offsetY, -40);
            item.SetActive(true);

            AudioManager.Instance.Play(AudioType.EFFECT, AudioClipName.FIREWORK);
        }

        // The loop reschedules itself; only the CancelInvoke in OnDestroy stops it.
        Invoke("ShowFireworksEffect", 0.7f);
    }

    /// <summary>
    /// Uses the level ID modulo 1000. For example, "2015" gives 15, which is odd, so continue shows
    /// and an interstitial follows after 0.3 seconds; "2014" gives 14, so the video panel shows.
    /// Values below 10, or a case where neither ad type is loaded, show only continue.
    /// </summary>
    public void ShowVideoUIAtIndexDouble(string levelId)
    {
        int index = int.Parse(levelId) % 1000;
        if (index >= 10)
        {
            if (ADManager.Instance.IsLoaded(ADType.video) == false && ADManager.Instance.IsLoaded(ADType.interstitial) == false)
            {
                continueBtn.SetActive(true);
                videoPanel.SetActive(false);
            }
            else
            {
                continueBtn.SetActive(index % 2 != 0);
                videoPanel.SetActive(index % 2 == 0);

                if (index % 2 != 0)
                {
                    Invoke("ShowInterstitial", 0.3f);
                }
            }
        }
        else
        {
            continueBtn.SetActive(true);
            videoPanel.SetActive(false);
        }
    }

    private void ShowInterstitial()
    {
        // Clears any other pending ShowInterstitial call, so one scheduled interstitial runs at
        // most once.
        CancelInvoke("ShowInterstitial");
        // Players whose save has noAds set get no interstitial.
        if (GameManager.Instance.gameSaved.noAds == false)
        {
            ADManager.Instance.ShowAD(ADType.interstitial, ADPosition.winContinue, (CallBackType type) =>
                {

                });
        }
    }

    public void ShowSchedule(bool again, bool isChapterFinished, int levelIndex = 0, int totalCount = 0)
    {
    }

    public void OnClickContinueButton()
    {
        // Closes both win window variants without animation; the cutscene then calls ShowPlayView.
        WindowManager.Instance.CloseImmediately(WindowName.win);
        WindowManager.Instance.CloseImmediately(WindowName.winPack);
        CutscenesManager.Instance.ShowCutscenes(ShowPlayView);
    }

    public void OnClickVideoButton()
    {
        ADManager.Instance.ShowAD(ADType.video, ADPosition.winVideoContinue, OnVideoCallBack);
    }

    /// <summary>
    /// Grants 5 coins and saves them at once. The header display catches up when the coin effect
    /// finishes, and only if the header is active.
    /// </summary>
    public void OnClickVideoContinueButton()
    {
        float width = Screen.width * 1920f / Screen.height;
        width = width * 0.5f - 92;
        WindowManager.Instance.ShowCoinEffect(new Vector3(0, 0, 0),
                                                    new Vector3(-width, 890, 0),
                                                    () =>
                                                        {
                                                            if (PlayHeaderManager.Instance != null &&
                                                                PlayHeaderManager.Instance.gameObject.activeSelf)
                                                            {
                                                                PlayHeaderManager.Instance.AddCoinEffect(5);
                                                                PlayHeaderManager.Instance.RefreshCoin();
                                                            }
                                                        },
                                                     5);
        GameManager.Instance.gameSaved.gold += 5;
        GameManager.Instance.Save();

        OnClickContinueButton();
    }

    private void ShowPlayView()
    {
        // Checks PlayManager first and resumes only the first active play screen it finds.
        if (LettersManager.Instance)
        {
            LettersManager.Instance.touchEnable = true;
        }
        if (PlayManager.Instance != null && PlayManager.Instance.gameObject.activeSelf)
        {
            PlayManager.Instance.ShowEnabled();
            PlayManager.Instance.ShowPlayAd();

        }
        else if (PlayNewPlayManager.Instance != null && PlayNewPlayManager.Instance.gameObject.activeSelf)
        {
            PlayNewPlayManager.Instance.ShowEnabled();
            PlayNewPlayManager.Instance.ShowPlayAd();
        }
    }

    void Update()
    {
        if (beginLoading)
        {
            // Rotates at 200 degrees per second, in the negative z direction.
            videoLoading.transform.Rotate(0, 0, -200 * Time.deltaTime);
        }
    }

    void OnDestroy()
    {
        CancelInvoke("ShowFireworksEffect");
    }

    /// <summary>
    /// Rewarded grants 100 coins. None or FailedToLoad falls back to an interstitial that grants 20
    /// coins once it is Closed. Any other result, or any other interstitial outcome, shows the
    /// spinning loading icon instead of continuing.
    /// </summary>
    void OnVideoCallBack(CallBackType ctype)
    {
        if (ctype == CallBackType.Rewarded)
        {
            int num = 100;
            // The gold is saved before the effect runs; the effect callback only refreshes the
            // header.
            GameManager.Instance.gameSaved.gold += num;
            GameManager.Instance.Save();

            float width = Screen.width * 1920f / Screen.height;
            width = width * 0.5f - 92;
            WindowManager.Instance.ShowCoinEffect(new Vector3(0, 0, 0),
                                                        new Vector3(-width, 890, 0),
                                                        () =>
                                                            {
                                                                if (PlayHeaderManager.Instance != null &&
                                                                    PlayHeaderManager.Instance.gameObject.activeSelf)
                                                                {
                                                                    PlayHeaderManager.Instance.AddCoinEffect(num);
                                                                    PlayHeaderManager.Instance.RefreshCoin();
                                                                }
                                                            },
                                                         num);
            OnClickContinueButton();
        }
        else if (ctype == CallBackType.None || ctype == CallBackType.FailedToLoad)
        {
            ADManager.Instance.ShowAD(ADType.interstitial, ADPosition.winVideoContinue, (CallBackType itype) =>
                {
                    if (itype == CallBackType.Closed)
                    {
                        int num = 20;
                        GameManager.Instance.gameSaved.gold += num;
                        GameManager.Instance.Save();

                        float width = Screen.width * 1920f / Screen.height;
                        width = width * 0.5f - 92;
                        WindowManager.Instance.ShowCoinEffect(new Vector3(0, 0, 0),
                                                                    new Vector3(-width, 890, 0),
                                                                    () =>
                                                                        {
                                                                            if (PlayHeaderManager.Instance != null &&
                                                                                PlayHeaderManager.Instance.gameObject.activeSelf)
                                                                            {
                                                                                PlayHeaderManager.Instance.AddCoinEffect(num);
                                                                                PlayHeaderManager.Instance.RefreshCoin();
                                                                            }
                                                                        },
                                                                     num);
                        OnClickContinueButton();
                    }
                    else
                    {
                        videoLoading.SetActive(true);
                        beginLoading = true;
                    }
                });
        }
        else
        {
            videoLoading.SetActive(true);
            beginLoading = true;
        }
    }
}
