/*
 * Builds the in-app purchase shop screen and handles its store purchases through Unity IAP. Awake
 * reads product rows from the Config/shopproduct XML resource into shopProducts, then clones one
 * ShopItem per row into the scroll content. It picks one of three layouts by row position and
 * wires each buy button to OnClickBuyButtonAtIndex with that row index. Start begins store
 * initialization, and purchases work only after OnInitialized stores the controller. The same
 * index selects both the XML row and the store ID in kProducts, so ProcessPurchase can map a store
 * callback back to its row, credit the reward into the save and regray one-time items.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System.Collections.Generic;

public class ShopManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Overwritten by each Awake, so it points at the most recently created shop.
    /// </summary>
    public static ShopManager Instance;

    public ScrollRect scrollRect;
    /// <summary>
    /// Prefab cloned once per product row; each clone carries the normal, discount and recommend
    /// layouts, and Awake activates one of them.
    /// </summary>
    public ShopItem shopItem;

    /// <summary>
    /// When set, OnCloseButtonClick calls this instead of closing the shop window.
    /// </summary>
    public Action callBack;

    /// <summary>
    /// Replaced in Awake by a newly added component, so any value assigned beforehand is discarded.
    /// </summary>
    public CoinManager coinManager;

    /// <summary>
    /// Both stay null until OnInitialized; IsInitialized checks them before any purchase is
    /// started.
    /// </summary>
    private IStoreController m_StoreController;
    private IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// Parallel lists: shopItems[i] is the UI built for shopProducts[i], in XML row order.
    /// </summary>
    private List<ShopItem> shopItems = new List<ShopItem>();
    private List<ShopData> shopProducts = new List<ShopData>();

    /// <summary>
    /// Store product IDs indexed by row. Row i of the XML must describe kProducts[i], because buy
    /// clicks and ProcessPurchase translate between them purely by position.
    /// </summary>
    private string[] kProducts = {
        "shoppackage11", "shoppackage12",
        "shoppackage01", "shoppackage02", "shoppackage03",
        "shoppackage04", "shoppackage05", "shoppackage06",
        "shoppackage07", "shoppackage08", "shoppackage09", "shoppackage10"
    };

    void Awake()
    {
        Instance = this;

        transform.Find("ImageTitleBg/TextTitle").GetComponent<Text>().text = LanguageManager.Instance.GetString("shop");

        // Must run before the loop, which iterates over the rows it fills.
        LoadXMLData();

        GameSave save = GameManager.Instance.gameSaved;
        RectTransform content = scrollRect.content;
        // Running total of row heights, used after the loop to size the scroll content.
        float offsetY = 0;
        for (int i = 0; i < shopProducts.Count; i++)
        {
            ShopData shopData = shopProducts[i];

            ShopItem item = Instantiate(shopItem, content);
            item.transform.localScale = Vector3.one;
            item.name = "product" + i;
            item.data = shopData;
            // Per-iteration copy captured by the click closures; capturing the loop variable i
            // itself would hand every button the loop's final value.
            int goodsId = i;

            // Rows 0 and 1 use the tall recommend layout, rows 2 to 5 the discount layout, and
            // every later row the normal layout.
            if (i < 2)
            {
                item.normalObj.SetActive(false);
                item.discountObj.SetActive(false);
                item.recommendObj.SetActive(true);

                (item.transform as RectTransform).sizeDelta = new Vector2(Screen.width - 92, 300);

                // discount holds GoodsState times 100 as text, so a GoodsState of 0.2 shows "20%
                // more"; exactly "0" leaves the label empty.
                if (shopData.discount != "0")
                {
                    item.recommendDiscountText.text = shopData.discount + "% more";
                }
                else
                {
                    item.recommendDiscountText.text = string.Empty;
                }

                // The labels are crossed: the first reward shows Good2 and the second shows Good1.
                // These rows rely on the optional Good2 column, which ProcessPurchase also parses
                // for rows 0 and 1.
                item.recommendReward1.transform.Find("Text").GetComponent<Text>().text = shopData.good2Number;
                item.recommendReward2.transform.Find("Text").GetComponent<Text>().text = shopData.good1Number;
                // Row 1 grants skin pieces rather than coins in ProcessPurchase, so its second
                // reward icon is swapped for the skin sprite.
                if (i == 1)
                {
                    Image img = item.recommendReward2.GetComponent<Image>();
                    img.sprite = ResourceManager.Instance.GetCommonSprite("recommend_skin");
                    img.SetNativeSize();
                }

                item.recommendBuyButton.transform.Find("Text").GetComponent<Text>().text = shopData.price;

                // A one-time item (purchaseTimes 1) already recorded in the save gets a gray,
                // disabled button and no click listener. The same test recurs in each layout, in
                // ResetItemStatus and in OnClickBuyButtonAtIndex.
                if (save.shopProducts.ContainsKey(shopData.goodsTypeId.ToString()) && shopData.purchaseTimes == 1)
                {
                    item.recommendBuyButton.GetComponent<Image>().sprite = ResourceManager.Instance.GetCommonSprite("daily_play_gray_btn");
                    item.recommendBuyButton.interactable = false;
                }
                else
                {
                    item.recommendBuyButton.onClick.AddListener(() => { OnClickBuyButtonAtIndex(goodsId); });
                }
            }
            else if (i >= 2 && i < 6)
            {
                item.normalObj.SetActive(false);
                item.recommendObj.SetActive(false);
                item.discountObj.SetActive(true);

                (item.transform as RectTransform).sizeDelta = new Vector2(Screen.width - 92, 202);

                // Art names follow row position: rows 2 to 5 load shop_discount_bg1 to
                // shop_discount_bg4 and shop_coin_1 to shop_coin_4.
                item.discountBgImg2.sprite = ResourceManager.Instance.GetCommonSprite("shop_discount_bg" + (i - 1));
                item.discountBgImg2.SetNativeSize();
                item.discountBgImg2.rectTransform.localPosition = new Vector3(-143, 8, 0);

                item.discountCoinImg.sprite = ResourceManager.Instance.GetCommonSprite("shop_coin_" + (i - 1));
                item.discountCoinImg.SetNativeSize();

                item.discountCoinNumText.text = shopData.good1Number;

                if (shopData.discount != "0")
                {
                    item.discountText.text = shopData.discount + "% more";
                }
                else
                {
                    item.discountText.text = string.Empty;
                }

                item.discountBuyBtnTitle.text = shopData.price;

                // The no-ads badge stays visible only when GoodsType contains NoAds.
                if (shopData.goodsType.IndexOf("NoAds") < 0)
                {
                    item.discountNoAdsImg.gameObject.SetActive(false);
                }

                if (save.shopProducts.ContainsKey(shopData.goodsTypeId.ToString()) && shopData.purchaseTimes == 1)
                {
                    item.discountBuyBtn.GetComponent<Image>().sprite = ResourceManager.Instance.GetCommonSprite("daily_play_gray_btn");
                    item.discountBuyBtn.interactable = false;
                }
                else
                {
                    item.discountBuyBtn.onClick.AddListener(() => { OnClickBuyButtonAtIndex(goodsId); });
                }

                // Row 5, the last discount row, gets a taller 268-unit slot, a different buy
                // button sprite and a moved label background.
                if (i == 5)
                {
                    (item.transform as RectTransform).sizeDelta = new Vector2(Screen.width - 92, 268);
                    item.discountBuyBtn.GetComponent<Image>().sprite = ResourceManager.Instance.GetCommonSprite("shop_buy_2");
                    item.discountBuyBtn.GetComponent<Image>().SetNativeSize();
                    item.discountTextBgImg.rectTransform.localPosition = new Vector3(-425, 58, 0);
                    item.discountTextBgImg.sprite = ResourceManager.Instance.GetCommonSprite("shop_discount_text_bg2");
                }
            }
            else
            {
                item.normalObj.SetActive(true);
                item.recommendObj.SetActive(false);
                item.discountObj.SetActive(false);

                // Continues the coin art numbering after the discount rows: row 6 loads
                // shop_coin_5 and row 11 loads shop_coin_10.
                item.coinImg.sprite = ResourceManager.Instance.GetCommonSprite("shop_coin_" + (i + 1 - 2));
                item.coinImg.SetNativeSize();

                item.coinNumText.text = shopData.good1Number;
                item.flagImg.gameObject.SetActive(false);

                (item.transform as RectTransform).sizeDelta = new Vector2(Screen.width - 92, 220);

                // A non-empty State column shows a flag sprite named shop_ plus the lowercased
                // state.
                if (shopData.state != string.Empty)
                {
                    item.flagImg.gameObject.SetActive(true);
                    item.flagImg.sprite = ResourceManager.Instance.GetCommonSprite("shop_" + shopData.state);
                }

                if (shopData.discount != "0")
                {
                    item.disText.text = shopData.discount + "% more";
                }
                else
                {
                    item.disText.text = string.Empty;
                    // Without a discount label, the coin count moves to a fixed x of -54.
                    item.coinNumText.rectTransform.localPosition = new Vector3(-54, 0f, 0f);
                }

                if (shopData.goodsType.IndexOf("NoAds") < 0)
                {
                    item.noadsImg.gameObject.SetActive(false);
                }

                item.discountBgImg1.sprite = ResourceManager.Instance.GetCommonSprite("shop_item_normal");
                item.discountBgImg2.gameObject.SetActive(false);

                item.priceText.text = shopData.price;

                if (save.shopProducts.ContainsKey(shopData.goodsTypeId.ToString()) && shopData.purchaseTimes == 1)
                {
                    item.buyButton.GetComponent<Image>().sprite = ResourceManager.Instance.GetCommonSprite("daily_play_gray_btn");
                    item.buyButton.interactable = false;
                }
                else
                {
                    item.buyButton.onClick.AddListener(() => { OnClickBuyButtonAtIndex(goodsId); });
                }
            }

            shopItems.Add(item);

            // With twelve rows sized as above, the total is 2×300 + 3×202 + 268 + 6×220 = 2794.
            offsetY += (item.transform as RectTransform).rect.height;
        }

        // Pins the top-right offset to the anchors and puts the bottom edge offsetY + 104 below
        // its anchor. For twelve rows that is 2898, so the scroll range covers every row.
        content.offsetMax = Vector2.zero;
        content.offsetMin = new Vector2(0, -offsetY - 104);

        coinManager = gameObject.AddComponent<CoinManager>();
    }

    /// <summary>
    /// Turns each child element tagged table into a ShopData, in document order. GoodsTypeId,
    /// GoodsId, GoodsStateId and PurchaseTimes go through int.Parse and GoodsState through
    /// float.Parse, so a missing or malformed value throws before Awake builds any row.
    /// </summary>
    private void LoadXMLData()
    {
        string xml = Resources.Load<TextAsset>("Config/shopproduct").text;
        Mono.Xml.SecurityParser parse = new Mono.Xml.SecurityParser();
        parse.LoadXml(xml);
        System.Security.SecurityElement securityElement = parse.ToXml();
        foreach (System.Security.SecurityElement element in securityElement.Children)
        {
            if (element.Tag.Equals("table"))
            {
                ShopData shopData = new ShopData();
                shopData.goodsTypeId = int.Parse(element.Attribute("GoodsTypeId"));
                shopData.goodsType = element.Attribute("GoodsType");
                shopData.goodsId = int.Parse(element.Attribute("GoodsId"));
                shopData.good1Number = element.Attribute("Good1");
                // Good2 is optional; without it, good2Number keeps its default value.
                if (element.Attribute("Good2") != null && element.Attribute("Good2").Length > 0)
                {
                    shopData.good2Number = element.Attribute("Good2").ToLower();
                }

                shopData.goodsstateId = int.Parse(element.Attribute("GoodsStateId"));
                // The invariant culture makes the decimal point parse the same on every device
                // locale; for example, "0.5" becomes "50".
                shopData.discount = (float.Parse(element.Attribute("GoodsState"), System.Globalization.CultureInfo.InvariantCulture) * 100).ToString();
                shopData.price = element.Attribute("Price");
                shopData.purchaseTimes = int.Parse(element.Attribute("PurchaseTimes"));
                // Defaults to empty so that Awake's non-empty check keeps the flag hidden.
                shopData.state = string.Empty;
                if (element.Attribute("State") != null && element.Attribute("State").Length > 0)
                {
                    shopData.state = element.Attribute("State").ToLower();
                }
                shopProducts.Add(shopData);
            }
        }
    }

    /// <summary>
    /// Regrays every one-time item that is already in the save. All three buttons of a matching
    /// item are disabled, not only the visible one, so the method needs no knowledge of row
    /// layouts.
    /// </summary>
    private void ResetItemStatus()
    {
        for (int i = 0; i < shopItems.Count; i++)
        {
            GameSave save = GameManager.Instance.gameSaved;
            ShopItem shopItem = shopItems[i];
            if (save.shopProducts.ContainsKey(shopItem.data.goodsTypeId.ToString()) && shopItem.data.purchaseTimes == 1)
            {
                shopItem.discountBuyBtn.GetComponent<Image>().sprite = ResourceManager.Instance.GetCommonSprite("daily_play_gray_btn");
                shopItem.discountBuyBtn.interactable = false;

                shopItem.recommendBuyButton.GetComponent<Image>().sprite = ResourceManager.Instance.GetCommonSprite("daily_play_gray_btn");
                shopItem.recommendBuyButton.interactable = false;

                shopItem.buyButton.GetComponent<Image>().sprite = ResourceManager.Instance.GetCommonSprite("daily_play_gray_btn");
                shopItem.buyButton.interactable = false;
            }
        }
    }

    /// <summary>
    /// Click handler for a row. It refuses a repeat purchase of a one-time item and does nothing in
    /// the Windows or macOS editor. Otherwise it starts a store purchase of kProducts[index].
    /// </summary>
    void OnClickBuyButtonAtIndex(int index)
    {
        int goodsTypeid = shopProducts[index].goodsTypeId;
        DebugLog("商品ID：" + goodsTypeid + "购买金币：" + shopProducts[index].good1Number + " , , 商品id：" + kProducts[index]);

        // Checked again here because the save can change after the buttons were wired in Awake.
        if (GameManager.Instance.gameSaved.shopProducts.ContainsKey(goodsTypeid.ToString()) && shopProducts[index].purchaseTimes == 1)
        {
            DebugLog("重复购买");
            return;
        }

        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            DebugLog("editor buy coins");
            return;
        }
        BuyProductID(kProducts[index]);
    }

    /// <summary>
    /// Runs after Awake has built the rows; the store answers later through OnInitialized or
    /// OnInitializeFailed.
    /// </summary>
    void Start()
    {
        InitializePurchasing();
    }

    bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    void InitializePurchasing()
    {       
        // A second call after a successful initialization returns without rebuilding anything.
        if (IsInitialized())
        {
            DebugLog("初始化失败");
            return;
        }

        var module = StandardPurchasingModule.Instance();
        // Affects only the simulated store that Unity IAP uses when no real store is available.
        module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
        var builder = ConfigurationBuilder.Instance(module);
        var catalog = ProductCatalog.LoadDefaultCatalog();

        // Products come from the default IAP catalog asset. Entries with store-specific IDs
        // register them, so each store's own ID maps to the catalog ID.
        foreach (var product in catalog.allProducts)
        {
            if (product.allStoreIDs.Count > 0)
            {
                var ids = new IDs();
                foreach (var storeID in product.allStoreIDs)
                {
                    ids.Add(storeID.id, storeID.store);
                }
                builder.AddProduct(product.id, product.type, ids);
            }
            else
            {
                builder.AddProduct(product.id, product.type);
            }
        }

        // Registers this object as the IStoreListener for the callbacks below.
        UnityPurchasing.Initialize(this, builder);
    }


    /// <summary>
    /// Logs a payment start to analytics on every call. Before initialization it reports a failure
    /// and shows the purchase_failed tip; after it, an unknown or unavailable product is only
    /// logged.
    /// </summary>
    void BuyProductID(string productId)
    {
        FirebaseManager.Instance.AnalyticsPayBegin(productId);
        if (IsInitialized())
        {
            DebugLog("Buy ProductID: " + productId);
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                DebugLog(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // The result arrives later through ProcessPurchase or OnPurchaseFailed.
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                DebugLog("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            FirebaseManager.Instance.AnalyticsPayFail(productId);
            WindowManager.Instance.ShowTip(LanguageManager.Instance.GetString("purchase_failed"));
            DebugLog("没出初始化" + productId);
        }
    }

    /// <summary>
    /// Storing both references makes IsInitialized true, which lets BuyProductID proceed.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        DebugLog("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        DebugLog("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Matches the bought product ID against kProducts with an ordinal comparison to find the row.
    /// It then counts the purchase, grants the reward, adds the price to totalPay, refreshes the
    /// 72-hour pay markers and reports analytics. Returning Complete tells Unity IAP the
    /// transaction is finished, whether or not the ID was recognized.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        DebugLog(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

        int index = -1;
        for (int i = 0; i < kProducts.Length; i++)
        {
            if (string.Equals(args.purchasedProduct.definition.id, kProducts[i], StringComparison.Ordinal))
            {
                index = i;
                break;
            }
        }

        if (index == -1)
        {
            FirebaseManager.Instance.AnalyticsPayFail(args.purchasedProduct.definition.id);
            DebugLog(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }
        else
        {
            DebugLog("购买了" + shopProducts[index].good1Number + "个金币");

            GameSave save = GameManager.Instance.gameSaved;

            int goodsid = shopProducts[index].goodsTypeId;
            // save.shopProducts counts purchases per GoodsTypeId string; any entry at all marks a
            // one-time item as bought.
            if (save.shopProducts.ContainsKey(goodsid.ToString()))
            {
                save.shopProducts[goodsid.ToString()]++;
            }
            else
            {
                save.shopProducts.Add(goodsid.ToString(), 1);
            }


            // Row 0 grants coins plus super hints, row 1 grants skin pieces plus super hints, and
            // any other row grants coins only. Every one of these number columns must parse as an
            // integer.
            if (index == 0)
            {
                int num = int.Parse(shopProducts[index].good1Number);
                save.gold += num;
                save.superHintInventory += int.Parse(shopProducts[index].good2Number);

                // Screen width measured in units of a 1920-tall height, halved, minus 92. On a
                // 1080×1920 screen this gives 448, so the coins fly to (-448, 890).
                float width = Screen.width * 1920f / Screen.height;
                width = width * 0.5f - 92;
                WindowManager.Instance.ShowCoinEffect(new Vector3(0, 0, 0),
                                                            new Vector3(-width, 890, 0),
                                                            () =>
                                                                {
                                                                    // The displayed count refreshes only when the effect
                                                                    // finishes; the save already holds the new gold.
                                                                    coinManager.ReloadCoin(num);
                                                                },
                                                             num);
            }
            else if (index == 1)
            {
                save.skinPiece += int.Parse(shopProducts[index].good1Number);
                save.superHintInventory += int.Parse(shopProducts[index].good2Number);
            }
            else
            {
                int num = int.Parse(shopProducts[index].good1Number);
                save.gold += num;

                float width = Screen.width * 1920f / Screen.height;
                width = width * 0.5f - 92;
                WindowManager.Instance.ShowCoinEffect(new Vector3(0, 0, 0),
                                                            new Vector3(-width, 890, 0),
                                                            () =>
                                                            {
                                                                coinManager.ReloadCoin(num);
                                                            },
                                                             num);
            }

            // A GoodsType containing NoAds turns ads off in the save.
            if (shopProducts[index].goodsType.IndexOf("NoAds") >= 0)
            {
                save.noAds = true;
            }

            GameManager.Instance.Save();

            // Drops the first character of the price text and splits on the dot. For example,
            // "$4.99" adds 4×10000 + 99×100 = 49900 to totalPay.
            string price = shopProducts[index].price.Substring(1);
            string[] prices = price.Split('.');
            save.totalPay += int.Parse(prices[0]) * 10000;
            if (prices.Length == 2)
            {
                save.totalPay += int.Parse(prices[1]) * 100;
            }
            GameManager.Instance.Save();

            // A year of 2018 or later counts as a started 72-hour window; a default DateTime has
            // year 1 and is skipped. Markers refresh only while fewer than three whole days have
            // passed.
            if (save.hours72StartTime.Year >= 2018)
            {
                System.TimeSpan span = DateTime.Now.Subtract(save.hours72StartTime);
                if (span.Days < 3)
                {
                    // Only screens that exist and are active receive the new marker state.
                    bool isShow = Hours72DataManager.Instance.CheckHours72Shop();
                    if (LoginManager.Instance != null && LoginManager.Instance.gameObject.activeSelf)
                    {
                        LoginManager.Instance.ShowHourd72PayRed(isShow);
                    }
                    if (PlayManager.Instance != null && PlayManager.Instance.gameObject.activeSelf)
                    {
                        PlayManager.Instance.Show72HoursPayRed(isShow);
                    }
                }
            }

            // Regrays the bought item now that the save records it.
            ResetItemStatus();

            // Reuses the price text without its first character, parsed as an invariant-culture
            // float.
            UMengAnalyticesManager.Instance.Pay(float.Parse(price, System.Globalization.CultureInfo.InvariantCulture), 2, double.Parse(shopProducts[index].good1Number), args.purchasedProduct.receipt);
            UMengAnalyticesManager.Instance.PaySuccess(goodsid.ToString());
            UMengAnalyticesManager.Instance.Bonus(double.Parse(shopProducts[index].good1Number), 4);
        }
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Shows the failure tip and sends the reason, keyed by the store-specific ID, to analytics;
    /// save data is left unchanged.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        DebugLog(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        WindowManager.Instance.ShowTip(LanguageManager.Instance.GetString("purchase_failed"));
        FirebaseManager.Instance.AnalyticsPayFailReason(string.Format("Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    /// <summary>
    /// A caller that set callBack takes over closing; otherwise the shop window closes itself.
    /// </summary>
    public void OnCloseButtonClick()
    {
        if (callBack != null)
        {
            callBack();
        }
        else
        {
            WindowManager.Instance.CloseWindow(WindowName.shop);
        }
    }

    public void DebugLog(string msg)
    {

    }

}
