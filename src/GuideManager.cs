/*
 * Fills a how-to-play window for the guide level stored in the save. It looks up the item in
 * PlayManager's guide table and takes the localized name, title and description by the item's
 * index. It logs a view-close event whenever one of its buttons shuts the window. Several guide
 * windows share this script, so the optional fields and children are checked for null.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuideManager : MonoBehaviour
{
    public Text ruleText;
    public Text titleText;
    public Image ruleImg;
    public Text desText;
    GuideItem guideItem;
    void Start()
    {
        // int.Parse throws if the saved level string is not a whole number, and Start then stops
        // before filling any text.
        int levelIndex = int.Parse(GameManager.Instance.gameSaved.finishedGuideLevel);
        guideItem = PlayManager.Instance.guildItems[levelIndex.ToString()];
        // An empty localized string means no specific name exists, so the generic heading is used.
        if(LanguageManager.Instance.GetString("guide_name_" + guideItem.index) != string.Empty){
            ruleText.text = LanguageManager.Instance.GetString("guide_name_" + guideItem.index);
        }else{
            ruleText.text = LanguageManager.Instance.GetString("how_to_play");
        }

        if(titleText != null && LanguageManager.Instance.GetString("guide_title_" + guideItem.index) != string.Empty){
            titleText.text = LanguageManager.Instance.GetString("guide_title_" + guideItem.index);
        }else if(titleText != null){
            // Without a title the whole title holder is hidden, not just cleared.
            titleText.transform.parent.gameObject.SetActive(false);
            titleText.text = string.Empty;
        }

        if(ruleImg != null && guideItem.iconName != string.Empty){
            ruleImg.sprite = ResourceManager.Instance.GetCommonSprite(guideItem.iconName);
        }
        desText.text = LanguageManager.Instance.GetString("guide_des_" + guideItem.index);
        // Only layouts with a labelled close button also have the like button, and both get
        // localized together.
        if(transform.Find("ButtonClose/Text") != null){
            transform.Find("ButtonClose/Text").GetComponent<Text>().text = LanguageManager.Instance.GetString("no_love");
            transform.Find("ButtonLike/Text").GetComponent<Text>().text = LanguageManager.Instance.GetString("love");
        }
    }

    public void OnClickCloseButton()
    {
        FirebaseManager.Instance.AnalyticsViewClose(FirebaseKeys.playGuide + guideItem.index.ToString());
        WindowManager.Instance.CloseWindow(WindowName.guide1);
    }

    /// <summary>
    /// The close-10 and rate buttons both close the guide10 window and log the same event.
    /// </summary>
    public void OnClickClose10Button()
    {
        FirebaseManager.Instance.AnalyticsViewClose(FirebaseKeys.playGuide + guideItem.index.ToString());
        WindowManager.Instance.CloseWindow(WindowName.guide10);
    }

    public void OnClickRateButton()
    {
        FirebaseManager.Instance.AnalyticsViewClose(FirebaseKeys.playGuide + guideItem.index.ToString());
        WindowManager.Instance.CloseWindow(WindowName.guide10);
        Debug.Log("前往评价");
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.cyvolio.word");
    }
}
