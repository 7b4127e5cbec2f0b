/*
 * Sets up the recommended-offer popup, switching it to a skin gift variant on one particular open
 * based on a saved counter, and routes its buy and close buttons to the window manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecommendManager : MonoBehaviour
{
    public static RecommendManager Instance;
    void Awake()
    {
        Instance = this;
        GameSave gameSave = GameManager.Instance.gameSaved;
        // The counter is checked before it is incremented, so the variant appears only when it is
        // exactly 1 on entry. Starting from 0, the first open shows the default look and the
        // second shows the gift bag. The new count is saved on every open.
        if (gameSave.recommendTimes == 1)
        {
            SkinGiftBag();
        }
        gameSave.recommendTimes++;
        GameManager.Instance.Save();
    }

    /// <summary>
    /// Swaps the flag, icon, button and first reward sprites, resizes each to native size, and
    /// overwrites both reward amounts with fixed text.
    /// </summary>
    void SkinGiftBag()
    {
        Image flagImg = transform.Find("ImageFlag").GetComponent<Image>();
        flagImg.sprite = ResourceManager.Instance.GetCommonSprite("recommend_flag_2");
        flagImg.SetNativeSize();
        (transform.Find("ImageFlag") as RectTransform).localPosition = new Vector3(-224, 432, 0);

        Image iconImg = transform.Find("ImageIcon").GetComponent<Image>();
        iconImg.sprite = ResourceManager.Instance.GetCommonSprite("recommend_icon_2");
        iconImg.SetNativeSize();

        Image buyBtnImg = transform.Find("Button").GetComponent<Image>();
        buyBtnImg.sprite = ResourceManager.Instance.GetCommonSprite("recommend_btn_2");
        buyBtnImg.SetNativeSize();

        Transform rewardTrans1 = transform.Find("ImagePrice/Reward1");
        Image rewardImg = rewardTrans1.Find("Image").GetComponent<Image>();
        rewardImg.sprite = ResourceManager.Instance.GetCommonSprite("recommend_skin");
        rewardImg.SetNativeSize();
        rewardTrans1.Find("Text").GetComponent<Text>().text = "400";

        transform.Find("ImagePrice/Reward2/Text").GetComponent<Text>().text = "10";
    }

    public void OnClickBuyButton()
    {
        WindowManager.Instance.CloseAndOpenWindow(WindowName.recommendShop, WindowName.shop);
    }

    public void OnClickCloseButton()
    {
        WindowManager.Instance.CloseWindow(WindowName.recommendShop);
    }
}
