/*
 * Lists today's daily tasks as pooled MissionItem rows built from DailyTaskDataManager's config
 * and saved progress, and pays out claims. OnInitUI runs once at Start and again after every
 * claim, so the whole list is rebuilt from the saved state each time. A claim adds gold, records
 * the task id as claimed, plays the coin effect and then rebuilds the list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The DailyTask window: MissionManager's twin over today's tasks, in MissionItem rows.
/// </summary>
public class DailyTaskManager : MonoBehaviour
{
    public static DailyTaskManager Instance;

    public ScrollRect scrollRect;

    public MissionItem missionItem;

    private GameObjectPool missionItemPool;

    private CoinManager coinManager;

    void Awake()
    {
        Instance = this;
        // The pool is made in Awake so it exists before Start calls OnInitUI.
        missionItemPool = new GameObjectPool(missionItem.gameObject);
    }

    void Start()
    {
        OnInitUI();
        // Added after the first OnInitUI; it is only used inside the coin effect callback of a
        // claim.
        coinManager = gameObject.AddComponent<CoinManager>();
    }

    void OnInitUI()
    {
        // Every row goes back to the pool first, so a rebuild after a claim does not stack new
        // rows on the old ones.
        missionItemPool.ReturnAll();
        DailyTaskDataManager.Instance.CheckNewDay();
        MissionSaved taskSaved = DailyTaskDataManager.Instance.taskSaved;
        Dictionary<string, int> finishedData = taskSaved.finishedData;
        List<string> receivingData = taskSaved.receivingData;
        // The list is filled in three bands: claimable rows before topItemNum, in-progress rows
        // after them, claimed rows at the end. E.g. type A with row A1 claimed and A2 claimable,
        // then type B with B1 in progress: A1 is appended, A2 is inserted at 0, B1 at 1, giving
        // A2, B1, A1.
        int topItemNum = 0;
        int bottomItemNum = 0;
        List<DailyTaskData> showList = new List<DailyTaskData>();
        // Same order as the missions: claimable first, then one in-progress row per type, then
        // claimed rows.
        foreach (var item in DailyTaskDataManager.Instance.taskConfigData)
        {
            var count = finishedData.ContainsKey(item.Key) ? finishedData[item.Key] : 0;
            foreach (var subItem in item.Value)
            {
                if (receivingData.Contains(subItem.Key))
                {
                    showList.Add(subItem.Value);
                    continue;
                }
                if (count >= int.Parse(subItem.Value.taskDemand))
                {
                    showList.Insert(topItemNum, subItem.Value);
                    topItemNum++;
                }
                else
                {
                    showList.Insert(topItemNum + bottomItemNum, subItem.Value);
                    bottomItemNum++;
                }
                // Rows after the first unclaimed one of a type are not shown until it is claimed.
                break;
            }
        }
        RectTransform content = scrollRect.content;
        var offsetY = 0f;
        for (int i = 0; i < showList.Count; i++)
        {
            var taskType = showList[i].taskType;
            // Progress is per type, so every row of a type reads the same total.
            var count = finishedData.ContainsKey(taskType) ? finishedData[taskType] : 0;

            var _item = missionItemPool.Borrow().GetComponent<MissionItem>();
            _item.transform.SetParent(content);
            _item.transform.localScale = Vector3.one;
            _item.name = showList[i].taskId;
            _item.taskData = showList[i];
            _item.contentText.text = showList[i].taskName;
            // Pooled rows keep their old state, so slider, images, button and text are all reset
            // before one state is switched on.
            _item.slider.value = 0;
            _item.rewardNumText.text = showList[i].taskReward;

            (_item.transform as RectTransform).localPosition = new Vector3(0, -offsetY, 0);
            _item.finishedImg.gameObject.SetActive(false);
            _item.claimButton.gameObject.SetActive(false);
            _item.sliderPanel.SetActive(true);
            _item.scheduleText.text = string.Empty;
            if (receivingData.Contains(showList[i].taskId))
            {
                _item.sliderPanel.SetActive(false);
                _item.finishedImg.gameObject.SetActive(true);
            }
            else if (count >= int.Parse(showList[i].taskDemand))
            {
                _item.sliderPanel.SetActive(false);
                _item.claimButton.gameObject.SetActive(true);
                _item.claimButton.transform.Find("TextNum").GetComponent<Text>().text = showList[i].taskReward;
                var item = _item;
                // A reused row may still carry the listener from an earlier build; without this
                // one tap would claim twice.
                _item.claimButton.onClick.RemoveAllListeners();
                _item.claimButton.onClick.AddListener(() => OnClickItem(item));
            }
            else
            {
                // E.g. 3 done of a demand of 5 gives a slider value of 0.6 and the text 3/5.
                _item.slider.value = count / (float)(int.Parse(showList[i].taskDemand));
                _item.scheduleText.text = string.Format("{0}/{1}", count, showList[i].taskDemand);
            }
            // Rows are stacked downward by summing their heights, and the sum sets the content
            // height below.
            offsetY += (_item.transform as RectTransform).rect.height;
        }
        content.offsetMax = Vector2.zero;
        content.offsetMin = new Vector2(0, -offsetY);
    }

    void OnClickItem(MissionItem item)
    {
        var coinNum = int.Parse(item.taskData.taskReward);
        GameManager.Instance.gameSaved.gold += coinNum;
        GameManager.Instance.Save();
        Vector3 startPos = new Vector3(280, item.transform.localPosition.y - 100 + scrollRect.content.transform.localPosition.y + 655);
        // x is half the screen width in a space 1920 units tall, less 92, so the coins fly towards
        // the left part of the top.
        float x = Screen.width * 1920f / Screen.height;
        x = x * 0.5f - 92f;
        WindowManager.Instance.ShowCoinEffect(startPos, new Vector3(-x, 890f, 0), () => {
            // The shown gold is reloaded only when the effect ends.
            coinManager.ReloadCoin(coinNum);
        }, coinNum);
        // The claim is saved before the rebuild so the row comes back in the claimed band.
        DailyTaskDataManager.Instance.ReceivingDailyTask(item.taskData.taskId);
        UMengAnalyticesManager.Instance.DailyTask(item.taskData.taskId);
        UMengAnalyticesManager.Instance.Bonus(coinNum, 10);
        OnInitUI();
    }

    public void OnClickCloseButton()
    {
        FirebaseManager.Instance.AnalyticsViewClose(FirebaseKeys.dailyTask);
        WindowManager.Instance.CloseWindow(WindowName.dailyTask);
    }
}
