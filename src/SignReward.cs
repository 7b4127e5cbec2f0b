using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The SignReward window: shows rewards given as "type,amount" strings (type 11 is coins) and
/// pays them when its claim button is pressed.
/// </summary>
public class SignReward : MonoBehaviour
{
    public static SignReward Instance;

    public RectTransform container;

    public GameObject rewardItem;

    private int coins;

    void Awake()
    {
        Instance = this;
    }

    public void ShowReward(List<string> rewards)
    {
        foreach (string reward in rewards)
        {
            string[] parts = reward.Split(',');
            GameObject item = Instantiate(rewardItem, container);
            item.name = "Reward" + parts[0];
            item.transform.localScale = Vector3.one;
            item.transform.Find("TextNum").GetComponent<Text>().text = "x" + parts[1];
            if (parts[0] == "11")
            {
                coins += int.Parse(parts[1]);
            }
        }
    }

    public void OnClickClaimButton()
    {
        GameManager.Instance.gameSaved.gold += coins;
        GameManager.Instance.Save();
        UMengAnalyticesManager.Instance.Bonus(coins, 10);
        float x = Screen.width * 1920f / Screen.height;
        x = x * 0.5f - 92f;
        WindowManager.Instance.ShowCoinEffect(Vector3.zero, new Vector3(-x, 890f, 0), () =>
        {
            if (PlayHeaderManager.Instance != null && PlayHeaderManager.Instance.gameObject.activeSelf)
            {
                PlayHeaderManager.Instance.RefreshCoin();
            }
        }, coins);
        // Paid once: a second press finds nothing left to pay.
        coins = 0;
        WindowManager.Instance.CloseWindow(WindowName.signReward);
    }
}
