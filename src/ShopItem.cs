/*
 * Holds the inspector references for one shop entry, grouped into discount, normal and recommend
 * layouts, plus the ShopData that the entry displays.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{
    public GameObject discountObj;
    public Image discountBgImg1;
    public Image discountBgImg2;
    public Image discountTextBgImg;
    public Text discountText;
    public Image discountCoinImg;
    public Text discountCoinNumText;
    public Image discountNoAdsImg;
    public Button discountBuyBtn;
    public Text discountBuyBtnTitle;

    public GameObject normalObj;
    public Image flagImg;
    public Image coinImg;
    public Text coinNumText;
    public Text disText;
    public Image noadsImg;
    public Button buyButton;
    public Text priceText;

    /// <summary>
    /// Unity does not serialize this field, so it starts null until code assigns it.
    /// </summary>
    [System.NonSerialized]
    public ShopData data;

    public GameObject recommendObj;
    public Text recommendDiscountText;
    public GameObject recommendReward1;
    public GameObject recommendReward2;
    public Button recommendBuyButton;
}
