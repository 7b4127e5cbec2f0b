/*
 * Builds a vertical, scrollable list of chapter packs, one per entry in the config's pack data,
 * and expands one pack at a time to show its level buttons. Pack and level lock states come from
 * the saved per-pack progress array. A 1-based pack index selects both the container dictionary
 * entry and, minus one, the progress slot. The selectedIndex field ties the flow together: a click
 * on a pack either opens it, closes it, or closes the open pack and opens another. A click on an
 * open level hands its data to the play manager behind a curtain transition.
 */
using UnityEngine;
using System.Collections.Generic;
using DG;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System;


public class PlayNewPackManager : MonoBehaviour {

    public static PlayNewPackManager Instance;

    public ScrollRect scrollRect;
    public ContainerManager containerItem;
    public PackItem packItem;
    public LevelItem levelItem;

    /// <summary>
    /// Index of the expanded pack, or -1 when every pack is collapsed.
    /// </summary>
    private int selectedIndex;
    private Dictionary<int, ContainerManager> containerItems = new Dictionary<int, ContainerManager>();

    /// <summary>
    /// Collapsed height of each pack container; expanded containers add 170 per level.
    /// </summary>
    private float normalHeight = 200;

    private List<LevelItem> levelItems = new List<LevelItem>();

    public PlayNewPlayManager playManager;

    void Awake()
    {
        Instance = this;

        PlayNewConfigManager configManager = PlayNewConfigManager.Instance;
 
        // Width in units of a 1920-high reference canvas, e.g. a 1080x1920 screen gives 1080 and
        // items 1000 wide.
        float realScreenWidth = Screen.width * 1920f / Screen.height;

        foreach (var data in configManager.packsData)
        {
            var index = data.Value.index;
            var container = Instantiate<ContainerManager>(containerItem, scrollRect.content);
            container.transform.localScale = Vector3.one;
            container.name = "Pack" + index;
            ((RectTransform)container.transform).sizeDelta = new Vector3(0, normalHeight);
            var item = Instantiate<PackItem>(packItem, container.transform);
            item.name = "Pack" + index;
            item.titleText.text = LanguageManager.Instance.GetString("chapter") + index;
            item.starImg.gameObject.SetActive(false);
            item.stateText.text = LanguageManager.Instance.GetString("locked");
            ((RectTransform)item.transform).sizeDelta = new Vector2(realScreenWidth - 80, 176);
            item.transform.localScale = Vector3.one;
            item.playNewData = data.Value;
            item.onClick = OnClickPackItem;
            container.packItem = item;
            containerItems.Add(index, container);
        }

        RectTransform contentTransform = scrollRect.content;
        // Content height is one slot (container height plus layout spacing) per pack, so 10 packs
        // with spacing 20 need 2200.
        float packItemHeight = normalHeight + contentTransform.GetComponent<VerticalLayoutGroup>().spacing;
        contentTransform.offsetMin = new Vector2(0, -packItemHeight * configManager.packsData.Count);
        contentTransform.offsetMax = Vector2.zero;

        // Start with nothing expanded, so the first pack click takes the plain expand path.
        selectedIndex = -1;
    }

    // Use this for initialization
    void Start () {
        OnRefreshUI();
    }
    
	void OnRefreshUI () {

        if (containerItems == null || containerItems.Count == 0)
        {
            return;
        }

        transform.Find("PanelHeader/TextTitle").GetComponent<Text>().text = LanguageManager.Instance.GetString("chapter");

        // isLocked is never reset inside the loop, so once one pack is locked, every pack visited
        // after it in dictionary order is also shown locked.
        bool isLocked = false;
        GameSave gameSave = GameManager.Instance.gameSaved;
        var configManager = PlayNewConfigManager.Instance;
        foreach (var item in containerItems)
        {
            item.Value.packItem.titleText.text = LanguageManager.Instance.GetString("chapter") + item.Key;
            // A pack counts as finished when its saved progress equals its level count.
            bool isFinished = gameSave.playNewLevelProgressInPacks[item.Key - 1] == item.Value.packItem.playNewData.levelsData.Count;          
            if (isFinished)
            {
                Debug.Log("已通关");
                item.Value.packItem.stateText.text = LanguageManager.Instance.GetString("finished");
            }
            else
            {
                if (item.Key == 1)
                {
                    item.Value.packItem.stateText.text = string.Format("{0}\n{1}/{2}", LanguageManager.Instance.GetString("finished"), gameSave.playNewLevelProgressInPacks[item.Key - 1], item.Value.packItem.playNewData.levelsData.Count);
                    // With a pack already expanded, this routes the unlocked pack through the
                    // click toggle.
                    if (selectedIndex != -1)
                    {
                        OnClickPackItem(item.Value.packItem);
                    }
                }
                else
                {
                    string originalId = item.Value.packItem.playNewData.themeId;
                    // The previous pack is found by treating themeId as a number and subtracting
                    // one, e.g. "12" looks up "11"; a non-numeric id makes int.Parse throw.
                    string previousId = (int.Parse(originalId) - 1).ToString();                //第X关的前一关的主题id
                    PlayNewPackData previousData = configManager.GetPackData(previousId);   //第X关的前一关的数据
                    if (previousData.levelsData.Count == gameSave.playNewLevelProgressInPacks[previousData.index - 1])  //如果第X关的前一关已经通关
                    {
                        item.Value.packItem.stateText.text = string.Format("{0}\n{1}/{2}", LanguageManager.Instance.GetString("finished"), gameSave.playNewLevelProgressInPacks[item.Key - 1], item.Value.packItem.playNewData.levelsData.Count);
                        if (selectedIndex != -1)
                        {
                            OnClickPackItem(item.Value.packItem);
                        }
                    }
                    else
                    {
                        isLocked = true;
                    }
                }
            }

            // Star, lock icon, clickability and half-transparency all follow the same flag.
            item.Value.packItem.starImg.gameObject.SetActive(!isLocked);
            item.Value.packItem.lockImg.gameObject.SetActive(isLocked);
            item.Value.packItem.canvasGroup.interactable = !isLocked;
            item.Value.packItem.canvasGroup.alpha = isLocked ? 0.5f : 1f;
        }
    }

    void OnClickPackItem(PackItem item)
    {
        // Locked packs stay clickable as objects but only show a tip, because interactable is the
        // lock marker set by the refresh.
        if (!item.canvasGroup.interactable)
        {
            WindowManager.Instance.ShowTip(LanguageManager.Instance.GetString("chapter_locked"));
            return;
        }
        // Nothing open: expand this pack directly.
        if (selectedIndex == -1)
        {
            AddLevels(item);
            selectedIndex = item.playNewData.index;
        }
        else
        {
            var configManager = PlayNewConfigManager.Instance;
            if (selectedIndex != -1 && levelItems.Count > 0) //移除选中pack下已加载的各Level
            {
                // Iterates backwards so RemoveAt does not shift the remaining indices.
                for (int i = levelItems.Count - 1; i >= 0; i--)
                {
                    Destroy(levelItems[i].gameObject);
                    levelItems.RemoveAt(i);
                }

                RectTransform contentTransform = scrollRect.content;
                float packItemHeight = normalHeight + contentTransform.GetComponent<VerticalLayoutGroup>().spacing;
                contentTransform.offsetMin = new Vector2(0, -packItemHeight * configManager.packsData.Count);
                contentTransform.offsetMax = Vector2.zero;

                ((RectTransform)item.transform.parent).sizeDelta = new Vector2(0, normalHeight);    //把当前item占位设为默认

                levelItems.Clear();
            }

            // Clicking the open pack only collapses it; any other pack shrinks the old container
            // back to normal height and expands the new one.
            if (item.playNewData.index == selectedIndex)
            {
                selectedIndex = -1;
            }
            else
            {
                ((RectTransform)containerItems[selectedIndex].transform).sizeDelta = new Vector2(0, normalHeight);  //把当前selectedIndex item占位设为默认

                AddLevels(item);
                selectedIndex = item.playNewData.index;
            }
        }
    }

    void AddLevels(PackItem item)
    {
        GameSave gameSave = GameManager.Instance.gameSaved;
        float realScreenWidth = Screen.width * 1920f / Screen.height;
        foreach (var levelData in item.playNewData.levelsData)
        {
            LevelItem levelItem = Instantiate<LevelItem>(this.levelItem, item.transform.parent);
            levelItem.transform.localScale = Vector3.one;
            string levelItemTitle = LanguageManager.Instance.GetString("level") + levelData.Value.levelName;
            levelItem.titleText.text = levelItemTitle;
            levelItem.name = levelItemTitle;
            levelItem.onClick = OnClickLevelItem;
            // Each level is placed 170 below the pack header per level index, inside the pack's
            // container.
            levelItem.playNewData = levelData.Value;

            ((RectTransform)levelItem.transform).localPosition = new Vector3(0, -170 * levelData.Value.index, 0);
            ((RectTransform)levelItem.transform).sizeDelta = new Vector2(realScreenWidth - 80, 146);

            // With saved progress 3, levels 1 to 3 get the replay sprite, level 4 keeps the
            // default button as the next playable one, and levels 5 and up are hidden and locked.
            if (levelData.Value.index <= gameSave.playNewLevelProgressInPacks[levelData.Value.packIndex - 1])
            {
                levelItem.button.GetComponent<Image>().sprite = ResourceManager.Instance.GetCommonSprite("level_again");
            }
            else if (levelData.Value.index > gameSave.playNewLevelProgressInPacks[levelData.Value.packIndex - 1] + 1)
            {
                levelItem.button.gameObject.SetActive(false);
                levelItem.canvasGroup.interactable = false;
                levelItem.canvasGroup.alpha = 0.5f;
            }

            levelItems.Add(levelItem);
        }

        PlayNewConfigManager configManager = PlayNewConfigManager.Instance;
        RectTransform contentTransform = scrollRect.content;
        float packItemHeight = normalHeight + contentTransform.GetComponent<VerticalLayoutGroup>().spacing;
        // Content grows by 170 per level of the expanded pack on top of the collapsed height of
        // all packs.
        contentTransform.offsetMin = new Vector2(0, -packItemHeight * configManager.packsData.Count - 170 * item.playNewData.levelsData.Count);
        contentTransform.offsetMax = Vector2.zero;

        ((RectTransform)item.transform.parent).sizeDelta = new Vector2(0, normalHeight + 170 * levelItems.Count);  //把当前item占位设为加载levels的大小

        // Scrolls so the opened pack is roughly at the top: with 10 packs, pack 1 gives 1.0 and
        // pack 6 gives 0.5.
        scrollRect.verticalNormalizedPosition = 1 - 1.0f * (item.playNewData.index - 1) / configManager.packsData.Count;
    }

    void OnClickLevelItem(LevelItem item)
    {
        if (!item.canvasGroup.interactable)
        {
            WindowManager.Instance.ShowTip(LanguageManager.Instance.GetString("level_locked"));
            return;
        }
        // The level data must be set before the transition so the play manager has it when it is
        // shown.
        playManager.playNewLevelData = item.playNewData;
        
        // The view switch runs as the curtain callback, after the curtain is shown.
        CutscenesManager.Instance.ShowCurtain(()=> {
            ViewTransition.Instance.ForwardTo(playManager.transform as RectTransform);
        });

    }

    public void OnClickLoginButton()
    {
        // Replaces the current scene with the scene named Game.
        SceneManager.LoadScene("Game", LoadSceneMode.Single);
    }

    public void OnClickBackButton()
    {
    }
}
