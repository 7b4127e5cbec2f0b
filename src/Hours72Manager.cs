/*
 * Runs the 72-hour event window: a live countdown from the saved start time, and one of two reward
 * lists, for level milestones or payment milestones. Reward rows come from Hours72DataManager and
 * are borrowed from a pool into the scroll view. Depending on claim state and progress, each row's
 * button claims the reward, closes the window (levels) or opens the shop (payments). Claiming
 * writes the claim flag, gold and skin pieces to GameManager's save, refreshes red dots on active
 * screens, reports analytics and plays a coin effect. Awake sets up only the countdown; the lists
 * are filled when LoadUI is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

public class Hours72Manager : MonoBehaviour
{
    public Text titleText;
    public static Hours72Manager Instance;
    public Text time;
    public Text sliderTitle;
    public Slider slider;
    public Text sliderNumber;
    public Text containerTitleText;
    public ScrollRect scrollRect;
    public Hours72Item hours72Item;
    private GameObjectPool hours72ItemPool;
    private List<Hours72Data> hourLevelDatas = new List<Hours72Data>();
    private List<Hours72Data> hourShopDatas = new List<Hours72Data>();
    private int finishedLevelCount;
    private int totalCount;
    private int count;
    void Awake()
    {
        Instance = this;
        hours72ItemPool = new GameObjectPool(hours72Item.gameObject);
        hourLevelDatas = Hours72DataManager.Instance.hourLevelDatas;
        hourShopDatas = Hours72DataManager.Instance.hourShopDatas;
        // Remaining seconds: 72 hours is 259200, so a start one hour ago gives 255600; zero or
        // less means no countdown starts and the time label is left untouched.
        totalCount = 3600 * 72 - (int)DateTime.Now.Subtract(GameManager.Instance.gameSaved.hours72StartTime).TotalSeconds;
        if (totalCount > 0)
        {
            // Called once right away so the label is correct before the first repeat one second
            // later.
            ResetCountDown();
            InvokeRepeating("ResetCountDown", 1f, 1f);
        }
    }
    private void ResetCountDown()
    {
        // count is the number of seconds elapsed since the window opened; it rises before display,
        // so the first call already shows totalCount minus 1.
        count++;
        // The countdown stops at zero.
        if (totalCount - count <= 0)
        {
            CancelInvoke("ResetCountDown");
        }
        // Example: 3725 seconds left gives hour 1, min 2, sec 5, shown as 01:02:05; hours can run
        // past 24, e.g. 71:59:59.
        int hour = (totalCount - count) / 3600;
        int min = (totalCount - count - hour * 3600) / 60;
        int sec = totalCount - count - hour * 3600 - min * 60;
        string timeStr = string.Empty;
        if (hour < 10)
        {
            timeStr += "0";
        }
        timeStr += hour + ":";
        if (min < 10)
        {
            timeStr += "0";
        }
        timeStr += min + ":";
        if (sec < 10)
        {
            timeStr += "0";
        }
        timeStr += sec;
        time.text = timeStr;
    }
    public void LoadUI(Hours72Type hType)
    {
        if (hType == Hours72Type.level)
        {
            LoadLevelUI();
        }
        else
        {
            LoadCoinUI();
        }
    }
    private void LoadLevelUI()
    {
        titleText.text = "Progression Rewards";
        sliderTitle.text = "Level";
        containerTitleText.text = "Complete levels to earn these bonus reward!";
        finishedLevelCount = GameManager.Instance.gameSaved.hours72FinishLevelCount;
        sliderNumber.text = finishedLevelCount.ToString();
        LoadScrollView(Hours72Type.level);
    }
    private void LoadCoinUI()
    {
        titleText.text = "Recharging Quests";
        sliderTitle.text = "$";
        containerTitleText.text = "Buy some coins from the shop to get reward!";
        // totalPay is divided by 10000 and shown with two decimals, e.g. 49900 becomes 4.99.
        sliderNumber.text = (GameManager.Instance.gameSaved.totalPay / 10000f).ToString("f2");
        LoadScrollView(Hours72Type.coin);
    }
    private void LoadScrollView(Hours72Type hType)
    {
        List<Hours72Data> hDatas = hType == Hours72Type.level ? hourLevelDatas : hourShopDatas;
        // The last row's demand counts as the full bar for either list.
        slider.value = hType == Hours72Type.level ? finishedLevelCount / hDatas[hDatas.Count - 1].demand : GameManager.Instance.gameSaved.totalPay / 10000f / hDatas[hDatas.Count - 1].demand;
        GameSave gsaved = GameManager.Instance.gameSaved;
        RectTransform content = scrollRect.content;
        float offsetY = 0;
        for (int i = 0; i < hDatas.Count; i++)
        {
            Hours72Data data = hDatas[i];
            // Rows come from the pool, so each is reactivated, reparented under the content and
            // reset to unit scale, since SetParent keeps world scale by default.
            Hours72Item hItem = hours72ItemPool.Borrow().GetComponent<Hours72Item>();
            hItem.gameObject.SetActive(true);
            hItem.transform.SetParent(content);
            hItem.transform.localScale = Vector3.one;
            hItem.reward1.Find("TextNum").GetComponent<Text>().text = "x" + data.reward1;
            // A zero second reward hides that icon, leaving a coin-only row.
            if (data.reward2 != 0)
            {
                hItem.reward2.Find("TextNum").GetComponent<Text>().text = "x" + data.reward2;
            }
            else
            {
                hItem.reward2.gameObject.SetActive(false);
            }
            // Rewards and index are stored on the row so OnClickItem can apply them and set the
            // matching claim slot without the data list.
            hItem.coinReward = data.reward1;
            hItem.skinReward = data.reward2;
            hItem.index = i;

            if (hType == Hours72Type.level)
            {
                hItem.missionText.text = "" + data.demand + "Lv";
                hItem.itemType = Hours72Type.level;
                // A nonzero claim entry at this row's index means already claimed, so the button
                // is swapped for the claimed image.
                if (gsaved.hours72LevelClaim[i] != 0)
                {
                    hItem.claimButton.gameObject.SetActive(false);
                    hItem.claimImg.gameObject.SetActive(true);
                }
                else if (finishedLevelCount >= data.demand)
                {
                    hItem.claimButton.transform.Find("Text").GetComponent<Text>().text = "Claim";
                    Hours72Item _item = hItem;
                    // Clearing listeners before adding keeps a reused button to a single handler.
                    hItem.claimButton.onClick.RemoveAllListeners();
                    hItem.claimButton.onClick.AddListener(() =>
                    {
                        OnClickItem(_item);
                    });
                }
                else
                {
                    // Milestone not yet reached: the button gets the go sprite and only closes
                    // this window.
                    hItem.claimButton.GetComponent<Image>().sprite = ResourceManager.Instance.GetCommonSprite("hour72_go");
                    hItem.claimButton.onClick.RemoveAllListeners();
                    hItem.claimButton.onClick.AddListener(() =>
                    {
                        OnClickCloseButton();
                    });
                }
            }
            else
            {
                hItem.missionText.text = "$" + data.demand;
                hItem.itemType = Hours72Type.coin;
                if (gsaved.hours72CoinClaim[i] != 0)
                {
                    hItem.claimButton.gameObject.SetActive(false);
                    hItem.claimImg.gameObject.SetActive(true);
                }
                else
                {
                    // Uses the same 10000 scaling as the header number, compared against the row's
                    // demand.
                    float finishCoin = GameManager.Instance.gameSaved.totalPay / 10000f;
                    if (finishCoin >= data.demand)
                    {
                        hItem.claimButton.transform.Find("Text").GetComponent<Text>().text = "Claim";
                        Hours72Item _item = hItem;
                        hItem.claimButton.onClick.RemoveAllListeners();
                        hItem.claimButton.onClick.AddListener(() =>
                        {
                            OnClickItem(_item);
                        });
                    }
                    else
                    {
                        hItem.claimButton.onClick.RemoveAllListeners();
                        hItem.claimButton.GetComponent<Image>().sprite = ResourceManager.Instance.GetCommonSprite("hour72_go");
                        hItem.claimButton.onClick.AddListener(() =>
                        {
                            // Unmet payment rows swap this window for the shop.
                            WindowManager.Instance.CloseAndOpenWindow(WindowName.hours72, WindowName.shop);
                        });
                    }
                }
            }
            // Row heights are summed to size the content after the loop.
            offsetY += ((RectTransform)hItem.transform).rect.height;
        }
        content.offsetMax = Vector2.zero;
        // With offsetMax at zero, three 200-high rows give offsetMin (0, -600), placing the lower
        // edge 600 below its anchor so scrolling reaches every row.
        content.offsetMin = new Vector2(0, -offsetY);
    }
    private void OnClickItem(Hours72Item item)
    {
        // The row switches to claimed at once; the saved flag keeps it claimed when the list is
        // rebuilt.
        item.claimButton.gameObject.SetActive(false);
        item.claimImg.gameObject.SetActive(true);
        GameSave gsaved = GameManager.Instance.gameSaved;
        if (item.itemType == Hours72Type.level)
        {
            gsaved.hours72LevelClaim[item.index] = 1;
            // Red dots are recomputed after the flag is set so the row just claimed no longer
            // counts; only screens that are currently active get the update.
            bool showRed = Hours72DataManager.Instance.CheckHours72Level();
            if (LoginManager.Instance != null && LoginManager.Instance.gameObject.activeSelf)
            {
                LoginManager.Instance.ShowHours72LevelRed(showRed);
            }
            if (PlayManager.Instance != null && PlayManager.Instance.gameObject.activeSelf)
            {
                PlayManager.Instance.Show72HoursLevelRed(showRed);
            }
            if (PlayNewPlayManager.Instance != null && PlayNewPlayManager.Instance.gameObject.activeSelf)
            {
                PlayNewPlayManager.Instance.Show72HoursLevelRed(showRed);
            }
            // Analytics receive a 1-based milestone number.
            UMengAnalyticesManager.Instance.Hours72GetReward(Hours72Type.level, item.index + 1);
        }
        else
        {
            gsaved.hours72CoinClaim[item.index] = 1;
            bool showRed = Hours72DataManager.Instance.CheckHours72Shop();
            if (LoginManager.Instance != null && LoginManager.Instance.gameObject.activeSelf)
            {
                LoginManager.Instance.ShowHourd72PayRed(showRed);
            }
            if (PlayManager.Instance != null && PlayManager.Instance.gameObject.activeSelf)
            {
                PlayManager.Instance.Show72HoursPayRed(showRed);
            }
            if (PlayNewPlayManager.Instance != null && PlayNewPlayManager.Instance.gameObject.activeSelf)
            {
                PlayNewPlayManager.Instance.Show72HoursPayRed(showRed);
            }
            UMengAnalyticesManager.Instance.Hours72GetReward(Hours72Type.coin, item.index + 1);
        }
        // Coin and skin rewards are both added, whichever list this row belongs to, then saved in
        // one call.
        gsaved.gold += item.coinReward;
        gsaved.skinPiece += item.skinReward;
        GameManager.Instance.Save();
        // The start point follows the row's on-screen height by adding the content's scroll
        // position and fixed offsets to the row's local y.
        Vector3 startPos = new Vector3(280f, item.transform.localPosition.y - 100 + scrollRect.content.transform.localPosition.y + 555, 0);
        // Screen width is scaled to a 1920-high reference; e.g. 1080x1920 gives 1080, so the
        // target x is -(540 - 92) = -448, at y 890.
        float width = Screen.width * 1920f / Screen.height;
        width = width * 0.5f - 92;
        WindowManager.Instance.ShowCoinEffect(startPos, new Vector3(-width, 890, 0), () =>
        {
            // The header coin count refreshes only when the effect finishes, and only while the
            // play header is shown.
            if (PlayHeaderManager.Instance != null && PlayHeaderManager.Instance.gameObject.activeSelf)
            {
                PlayHeaderManager.Instance.RefreshCoin();
            }
        }, item.coinReward);
    }
    public void OnClickCloseButton()
    {
        WindowManager.Instance.CloseWindow(WindowName.hours72);
    }
}
