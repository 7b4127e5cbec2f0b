using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class CoinsTests : GameTest
{
    [Fact]
    public void CoinSourceShowsRedDotsAndRunsTheCallerOnClose()
    {
        Start();
        MissionDataManager.Instance.finishedMission(MissionType.unlockLevels, 5);
        bool closed = false;
        WindowManager.Instance.OpenWindow(WindowName.coinSource);
        CoinSourceManager.Instance.callBack = () => closed = true;
        Host.Wait(1);
        string screen = Host.Screen();
        Assert.Contains("Canvas/Windows/CoinSource/ButtonDailyGift/ImageRed", screen);
        Assert.Contains("Canvas/Windows/CoinSource/ButtonQuest/ImageRed", screen);
        Assert.DoesNotContain("ButtonHours72Level", screen);

        Click("Canvas/Windows/CoinSource/ButtonDailyChallenge");
        Assert.Contains("Canvas/Windows/Tip/Text", Host.Screen());
        Click("Canvas/Windows/CoinSource/ButtonClose");
        Assert.True(closed);
        Assert.Null(Host.Find("Canvas/Windows/CoinSource"));
        Assert.Empty(Host.exceptions);
    }
}

public class ShopTests : GameTest
{
    private const string Items = "Canvas/Windows/Shop/Scroll/Content/";

    [Fact]
    public void ShopListsProductsRefusesUnpaidAndGrantsApprovedBuys()
    {
        Start();
        Click("Canvas/Login/ButtonShop");
        string screen = Host.Screen();
        Assert.Contains(Items + "product0/Recommend/ButtonBuy/Text  \"$4.99\"", screen);
        Assert.Contains(Items + "product2/Discount/TextCoin  \"600\"", screen);
        Assert.Contains(Items + "product11/Normal/TextCoin  \"18000\"", screen);

        Click(Items + "product2/Discount/ButtonBuy");
        Assert.Contains("Canvas/Windows/Tip/Text  \"Purchase failed.\"", Host.Screen());
        Assert.Equal(0, Save.gold);

        StandardPurchasingModule.ApproveNextPurchase = true;
        Click(Items + "product0/Recommend/ButtonBuy");
        Assert.Equal(1000, Save.gold);
        Assert.Equal(3, Save.superHintInventory);
        Assert.True(Save.noAds);
        Assert.Equal(49900, Save.totalPay);
        Assert.Contains(Items + "product0/Recommend/ButtonBuy  [button disabled]", Host.Screen());

        // A shop opened again, from the header's coin button, is the one that hears the store.
        Click("Canvas/Windows/Shop/ButtonClose");
        Click("Canvas/Login/ButtonCoin");
        Assert.Contains(Items + "product0/Recommend/ButtonBuy  [button disabled]", Host.Screen());
        StandardPurchasingModule.ApproveNextPurchase = true;
        Click(Items + "product1/Recommend/ButtonBuy");
        Assert.Equal(100, Save.skinPiece);
        Assert.Equal(6, Save.superHintInventory);
        Assert.Contains(Items + "product1/Recommend/ButtonBuy  [button disabled]", Host.Screen());
    }
}
