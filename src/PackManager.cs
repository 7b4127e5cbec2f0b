using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// The chapters screen of the classic mode: PlayNewPackManager's twin over WordConfigManager's
/// packs. One row per pack; tapping an open pack lists its levels under it.
/// </summary>
public class PackManager : MonoBehaviour
{
    public static PackManager Instance;

    public ScrollRect scrollRect;
    public ContainerManager containerItem;
    public PackItem packItem;
    public LevelItem levelItem;

    public PlayManager playManager;

    private int selectedIndex = -1;
    private Dictionary<int, ContainerManager> containerItems = new Dictionary<int, ContainerManager>();

    private float normalHeight = 200;

    private List<LevelItem> levelItems = new List<LevelItem>();

    void Awake()
    {
        Instance = this;

        // Width in a reference space 1920 units tall; item widths subtract 80 from this.
        float realScreenWidth = Screen.width * 1920f / Screen.height;

        foreach (var data in WordConfigManager.Instance.packsData)
        {
            var index = data.Value.index;
            var container = Instantiate<ContainerManager>(containerItem, scrollRect.content);
            container.transform.localScale = Vector3.one;
            container.name = "Pack" + index;
            ((RectTransform)container.transform).sizeDelta = new Vector2(0, normalHeight);
            var item = Instantiate<PackItem>(packItem, container.transform);
            item.name = "Pack" + index;
            ((RectTransform)item.transform).sizeDelta = new Vector2(realScreenWidth - 80, 176);
            item.transform.localScale = Vector3.one;
            item.data = data.Value;
            item.onClick = OnClickPackItem;
            container.packItem = item;
            containerItems.Add(index, container);
        }
        ResetContentHeight(0);
    }

    /// <summary>
    /// Each arrival folds the open pack and shows the saved progress again.
    /// </summary>
    void OnTransitionFinished()
    {
        if (selectedIndex != -1)
        {
            OnClickPackItem(containerItems[selectedIndex].packItem);
        }
        OnRefreshUI();
    }

    void OnRefreshUI()
    {
        transform.Find("PanelHeader/TextTitle").GetComponent<Text>().text = LanguageManager.Instance.GetString("chapter");

        bool isLocked = false;
        int[] progress = GameManager.Instance.gameSaved.levelProgressInPacks;
        foreach (var container in containerItems)
        {
            PackItem item = container.Value.packItem;
            int count = item.data.levelsData.Count;
            item.titleText.text = LanguageManager.Instance.GetString("chapter") + container.Key;
            // A pack opens once the one before it is finished; every pack after the first locked
            // one stays locked (packs are visited in index order).
            if (!isLocked && container.Key > 1)
            {
                PackData previousData = WordConfigManager.Instance.GetPackDataByIndex(container.Key - 1);
                isLocked = progress[previousData.index - 1] < previousData.levelsData.Count;
            }
            if (isLocked)
            {
                item.stateText.text = LanguageManager.Instance.GetString("locked");
            }
            else if (progress[container.Key - 1] == count)
            {
                item.stateText.text = LanguageManager.Instance.GetString("finished");
            }
            else
            {
                item.stateText.text = string.Format("{0}\n{1}/{2}", LanguageManager.Instance.GetString("finished"), progress[container.Key - 1], count);
            }

            item.starImg.gameObject.SetActive(!isLocked);
            item.lockImg.gameObject.SetActive(isLocked);
            item.canvasGroup.interactable = !isLocked;
            item.canvasGroup.alpha = isLocked ? 0.5f : 1f;
        }
    }

    void OnClickPackItem(PackItem item)
    {
        // Locked packs are non-interactable, so the flag doubles as the lock test.
        if (!item.canvasGroup.interactable)
        {
            WindowManager.Instance.ShowTip(LanguageManager.Instance.GetString("chapter_locked"));
            return;
        }
        if (selectedIndex != -1)
        {
            // Fold the open pack: its level rows go and its container shrinks back.
            for (int i = levelItems.Count - 1; i >= 0; i--)
            {
                Destroy(levelItems[i].gameObject);
            }
            levelItems.Clear();
            ((RectTransform)containerItems[selectedIndex].transform).sizeDelta = new Vector2(0, normalHeight);
            ResetContentHeight(0);
        }
        // Tapping the open pack again only folds it; tapping another moves the list there.
        if (item.data.index == selectedIndex)
        {
            selectedIndex = -1;
        }
        else
        {
            AddLevels(item);
            selectedIndex = item.data.index;
        }
    }

    void AddLevels(PackItem item)
    {
        int progress = GameManager.Instance.gameSaved.levelProgressInPacks[item.data.index - 1];
        float realScreenWidth = Screen.width * 1920f / Screen.height;
        foreach (var levelData in item.data.levelsData)
        {
            LevelItem levelItem = Instantiate<LevelItem>(this.levelItem, item.transform.parent);
            levelItem.transform.localScale = Vector3.one;
            levelItem.titleText.text = LanguageManager.Instance.GetString("level") + levelData.Value.levelName;
            levelItem.name = "Level" + levelData.Value.levelName;
            levelItem.onClick = OnClickLevelItem;
            levelItem.data = levelData.Value;

            ((RectTransform)levelItem.transform).localPosition = new Vector3(0, -170 * levelData.Value.index, 0);
            ((RectTransform)levelItem.transform).sizeDelta = new Vector2(realScreenWidth - 80, 146);

            // Levels up to the progress replay; the one after it is playable; later ones are
            // locked.
            if (levelData.Value.index <= progress)
            {
                levelItem.button.GetComponent<Image>().sprite = ResourceManager.Instance.GetCommonSprite("level_again");
            }
            else if (levelData.Value.index > progress + 1)
            {
                levelItem.button.gameObject.SetActive(false);
                levelItem.canvasGroup.interactable = false;
                levelItem.canvasGroup.alpha = 0.5f;
            }
            levelItems.Add(levelItem);
        }

        ResetContentHeight(170 * levelItems.Count);
        ((RectTransform)item.transform.parent).sizeDelta = new Vector2(0, normalHeight + 170 * levelItems.Count);

        // Scrolls so the opened pack is near the top, e.g. pack 3 of 10 gives 0.8.
        scrollRect.verticalNormalizedPosition = 1 - 1.0f * (item.data.index - 1) / containerItems.Count;
    }

    /// <summary>
    /// Content height: every pack folded, plus the rows of the open one.
    /// </summary>
    void ResetContentHeight(float levelsHeight)
    {
        RectTransform contentTransform = scrollRect.content;
        float packItemHeight = normalHeight + contentTransform.GetComponent<VerticalLayoutGroup>().spacing;
        contentTransform.offsetMin = new Vector2(0, -packItemHeight * containerItems.Count - levelsHeight);
        contentTransform.offsetMax = Vector2.zero;
    }

    void OnClickLevelItem(LevelItem item)
    {
        if (!item.canvasGroup.interactable)
        {
            WindowManager.Instance.ShowTip(LanguageManager.Instance.GetString("level_locked"));
            return;
        }
        // The level is handed over before the curtain, so the play screen has it on arrival.
        playManager.levelData = item.data;
        CutscenesManager.Instance.ShowCurtain(() =>
        {
            ViewTransition.Instance.ForwardTo(playManager.transform as RectTransform);
        });
    }

    public void OnClickLoginButton()
    {
        CutscenesManager.Instance.ShowCurtain(() =>
        {
            ViewTransition.Instance.ForwardTo(LoginManager.Instance.transform as RectTransform);
        });
    }
}
