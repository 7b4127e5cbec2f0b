using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The Sign window: a cycle of days with a coin reward each. Today, or a missed day of the cycle
/// (a make-up sign), is signed into SignDataSave under the key CoinSourceManager reads, and its
/// reward is paid through the SignReward window.
/// </summary>
public class SignManager : MonoBehaviour
{
    public static SignManager Instance;

    private const string SAVED_DATA_KEY = "sign_saved_data_key";

    /// <summary>Coins for each day of the cycle; its length is the cycle's length.</summary>
    public int[] rewards;

    private SignDataSave signData;

    private int todayIndex;

    void Awake()
    {
        Instance = this;
        LoadSign();
        ShowDays();
    }

    /// <summary>
    /// The running cycle, or a new one starting today when none is saved or the saved one is over.
    /// </summary>
    private void LoadSign()
    {
        if (PlayerPrefs.HasKey(SAVED_DATA_KEY))
        {
            signData = JsonMapper.ToObject<SignDataSave>(PlayerPrefs.GetString(SAVED_DATA_KEY));
            // Counted as CoinSourceManager counts it: day zero is day one.
            todayIndex = TimeFunc.GetSubtractDays(DateTime.Now.Subtract(signData.startTime));
            todayIndex = (todayIndex == 0) ? 1 : todayIndex;
            if (todayIndex <= signData.signInfo.Length)
            {
                return;
            }
        }
        signData = new SignDataSave();
        signData.startTime = DateTime.Today;
        signData.signInfo = new int[rewards.Length];
        todayIndex = 1;
    }

    private SignStatus GetStatus(int day)
    {
        if (signData.signInfo[day - 1] == 1)
        {
            return SignStatus.Signed;
        }
        if (day == todayIndex)
        {
            return SignStatus.SignEnabled;
        }
        return day < todayIndex ? SignStatus.Remedy : SignStatus.NOSignIn;
    }

    private void ShowDays()
    {
        for (int day = 1; day <= rewards.Length; day++)
        {
            Transform dayItem = transform.Find("Days/Day" + day);
            SignStatus status = GetStatus(day);
            dayItem.Find("TextReward").GetComponent<Text>().text = rewards[day - 1].ToString();
            dayItem.Find("ImageSigned").gameObject.SetActive(status == SignStatus.Signed);
            dayItem.GetComponent<Button>().interactable = status == SignStatus.SignEnabled || status == SignStatus.Remedy;
        }
    }

    /// <summary>
    /// A day's button is named DayN; only today and missed days can be signed.
    /// </summary>
    public void OnClickDayButton(ButtonManager btn)
    {
        int day = int.Parse(btn.name.Substring(3));
        SignStatus status = GetStatus(day);
        if (status != SignStatus.SignEnabled && status != SignStatus.Remedy)
        {
            return;
        }
        signData.signInfo[day - 1] = 1;
        signData.totalSignDays++;
        PlayerPrefs.SetString(SAVED_DATA_KEY, JsonMapper.ToJson(signData));
        UMengAnalyticesManager.Instance.Sign(day);
        ShowDays();

        WindowManager.Instance.OpenWindow(WindowName.signReward);
        List<string> rewardList = new List<string>();
        rewardList.Add("11," + rewards[day - 1]);
        SignReward.Instance.ShowReward(rewardList);
    }

    public void OnClickCloseButton()
    {
        WindowManager.Instance.CloseWindow(WindowName.sign);
    }
}
