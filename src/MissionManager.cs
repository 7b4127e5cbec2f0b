/*
 * Builds the mission list window from MissionDataManager's config and saved progress. Each type
 * contributes its claimed missions and its first unclaimed one. Claimable rows are ordered first,
 * in-progress rows next and claimed rows last, and the rows are stacked in pooled MissionItem
 * objects inside the scroll content. Claiming a row pays gold, plays a coin effect, records the
 * claim and rebuilds the list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MissionManager : MonoBehaviour
{
    public static MissionManager Instance;

    public ScrollRect scrollRect;

    /// <summary>
    /// Template row that the pool clones.
    /// </summary>
    public MissionItem missionItem;

    private GameObjectPool missionItemPool;

    private CoinManager coinManager;

    void Awake()
    {
        Instance = this;
        missionItemPool = new GameObjectPool(missionItem.gameObject);
    }

    void OnEnable()
    {
        missionItemPool.ReturnAll();
    }

    void Start()
    {
        OnInitUI();
        // Created after the first build; it is only used inside the claim effect's completion
        // callback.
        coinManager = gameObject.AddComponent<CoinManager>();
    }

    void OnInitUI()
    {
        missionItemPool.ReturnAll();
        MissionSaved missioSaved = MissionDataManager.Instance.missionSaved;
        Dictionary<string, int> finishedData = missioSaved.finishedData;
        List<string> receivingData = missioSaved.receivingData;
        // topItemNum counts claimable rows at the front, and bottomItemNum counts in-progress rows
        // after them. Claimable X, in-progress Y, claimable Z insert to give [X, Z, Y]. Claimed
        // rows are appended, so later inserts land before them.
        int topItemNum = 0;
        int bottomItemNum = 0;
        List<MissionData> showList = new List<MissionData>();
        foreach (var item in MissionDataManager.Instance.missionConfigData)
        {
            var count = finishedData.ContainsKey(item.Key) ? finishedData[item.Key] : 0;
            foreach (var subItem in item.Value)
            {
                if (receivingData.Contains(subItem.Key))//处于已领取条件下 -》显示在最后，但不影响这组的下个条件
                {
                    showList.Add(subItem.Value);
                    continue;
                }
                var demand = int.Parse(subItem.Value.missionDemand);
                if (count >= demand)//处于未领取条件下 -》显示（领取）
                {
                    showList.Insert(topItemNum, subItem.Value);
                    topItemNum++;
                }
                else//处于未完成条件下 -》显示（进度） 这里只显示第一个进行中的条件
                {
                    showList.Insert(topItemNum + bottomItemNum,subItem.Value);
                    bottomItemNum++;
                }
                // Stops at the first unclaimed mission of a type, so claimed missions after it are
                // not listed.
                break;
            }
        }
        // Turns off the login screen's mission indicator when no row is claimable.
        if (topItemNum == 0 && LoginManager.Instance != null && LoginManager.Instance.gameObject.activeSelf)
        {
            LoginManager.Instance.ShowMissionAction(false);
        }
        RectTransform content = scrollRect.content;
        var offsetY = 0f;
        for (int i = 0; i < showList.Count; i++)
        {
            var missionType = showList[i].missionType;
            var count = finishedData.ContainsKey(missionType) ? finishedData[missionType] : 0;

            // Pooled rows keep their old state, so each one is reset below before it is used.
            var _item = missionItemPool.Borrow().GetComponent<MissionItem>();
            _item.transform.SetParent(content);
            _item.transform.localScale = Vector3.one;
            _item.name = showList[i].missionId;
            _item.data = showList[i];
            _item.contentText.text = showList[i].missionName;
            _item.slider.value = 0;
            _item.rewardNumText.text = showList[i].missionReward;

            (_item.transform as RectTransform).localPosition = new Vector3(0, -offsetY, 0);
            _item.finishedImg.gameObject.SetActive(false);
            _item.claimButton.gameObject.SetActive(false);
            _item.sliderPanel.SetActive(true);
            _item.scheduleText.text = string.Empty;
            if (receivingData.Contains(showList[i].missionId))
            {
                _item.sliderPanel.SetActive(false);
                _item.finishedImg.gameObject.SetActive(true);
            }
            else if (count >= int.Parse(showList[i].missionDemand))
            {
                _item.sliderPanel.SetActive(false);
                _item.claimButton.gameObject.SetActive(true);
                _item.claimButton.transform.Find("TextNum").GetComponent<Text>().text = showList[i].missionReward;
                var item = _item;
                // Clears listeners left by earlier uses of the row. The captured copy binds the
                // closure to this row.
                _item.claimButton.onClick.RemoveAllListeners();
                _item.claimButton.onClick.AddListener(() => OnClickItem(item));
            }
            else
            {
                // A total of 3 against a demand of 10 shows 0.3 and "3/10".
                _item.slider.value = count / (float)(int.Parse(showList[i].missionDemand));
                _item.scheduleText.text = string.Format("{0}/{1}", count, showList[i].missionDemand);
            }
            offsetY += (_item.transform as RectTransform).rect.height;
        }
        // The content's top edge sits on its anchors and its bottom edge sits offsetY below, so
        // the scroll area fits every row.
        content.offsetMax = Vector2.zero;
        content.offsetMin = new Vector2(0, -offsetY);
    }

    void OnClickItem(MissionItem item)
    {
        var coinNum = int.Parse(item.data.missionReward);
        GameManager.Instance.gameSaved.gold += coinNum;
        GameManager.Instance.Save();
        // The row's y is shifted by the content's scroll position so the effect starts where the
        // row currently appears.
        Vector3 startPos = new Vector3(280, item.transform.localPosition.y - 100 + scrollRect.content.transform.localPosition.y + 655);
        // Scales the screen width to a 1920-high reference. A 1080×1920 screen gives 1080, then
        // 540 - 92 = 448, so the target is (-448, 890).
        float x = Screen.width * 1920f / Screen.height;
        x = x * 0.5f - 92f;
        WindowManager.Instance.ShowCoinEffect(startPos, new Vector3(-x,890f,0), () => {
            coinManager.ReloadCoin(coinNum);
        },coinNum);
        MissionDataManager.Instance.ReceivingMission(item.data.missionId);
        UMengAnalyticesManager.Instance.Mission(item.data.missionId);
        UMengAnalyticesManager.Instance.Bonus(coinNum, 10);
        // Rebuilds the list so the claimed row moves to the end and the type's next mission
        // appears.
        OnInitUI();
    }

    public void OnClickCloseButton()
    {
        FirebaseManager.Instance.AnalyticsViewClose(FirebaseKeys.mission);
        WindowManager.Instance.CloseWindow(WindowName.mission);
    }
}
