/*
 * Five test classes drive the coin screens through clicks and Host.Screen() lines: the coin-source
 * window, the shop and its store purchases, missions and daily tasks, the seven-day sign-in and
 * the 72-hour offer. Several set up state through save fields, PlayerPrefs keys or manager calls
 * and then Restart, so the game reloads it; results are read back from Save fields. A red dot is
 * checked as an ImageRed path present on screen, and most tests end by asserting Host.exceptions
 * empty.
 */
using System.Globalization;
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
        // Five unlocked levels are reported so the quest button carries a red dot below.
        MissionDataManager.Instance.finishedMission(MissionType.unlockLevels, 5);
        bool closed = false;
        WindowManager.Instance.OpenWindow(WindowName.coinSource);
        // The callback is set after OpenWindow and seen to run on ButtonClose, so closing runs
        // whatever callBack holds at that moment.
        CoinSourceManager.Instance.callBack = () => closed = true;
        Host.Wait(1);
        string screen = Host.Screen();
        Assert.Contains("Canvas/Windows/CoinSource/ButtonDailyGift/ImageRed", screen);
        Assert.Contains("Canvas/Windows/CoinSource/ButtonQuest/ImageRed", screen);
        Assert.DoesNotContain("ButtonHours72Level", screen);

        Click("Canvas/Windows/CoinSource/ButtonDailyChallenge");
        // Only the tip's presence is checked, not its wording.
        Assert.Contains("Canvas/Windows/Tip/Text", Host.Screen());
        Click("Canvas/Windows/CoinSource/ButtonClose");
        Assert.True(closed);
        Assert.Null(Host.Find("Canvas/Windows/CoinSource"));
        Assert.Empty(Host.exceptions);
    }
}

public class ShopTests : GameTest
{
    /// <summary>
    /// Product rows are named product0, product1 and so on, each with a Recommend, Discount or
    /// Normal layout holding its texts and buy button.
    /// </summary>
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

        // Without ApproveNextPurchase the store refuses the purchase: a failure tip shows and no
        // gold is paid.
        Click(Items + "product2/Discount/ButtonBuy");
        Assert.Contains("Canvas/Windows/Tip/Text  \"Purchase failed.\"", Host.Screen());
        Assert.Equal(0, Save.gold);

        // The flag is set afresh before each buy that should go through.
        StandardPurchasingModule.ApproveNextPurchase = true;
        Click(Items + "product0/Recommend/ButtonBuy");
        Assert.Equal(1000, Save.gold);
        Assert.Equal(3, Save.superHintInventory);
        Assert.True(Save.noAds);
        // totalPay records the $4.99 price as 49900, the dollar amount times 10000.
        Assert.Equal(49900, Save.totalPay);
        // The bought product's button turns non-interactable, and a Button here ignores clicks
        // then, so it cannot be bought twice.
        Assert.Contains(Items + "product0/Recommend/ButtonBuy  [button disabled]", Host.Screen());

        // A shop opened again, from the header's coin button, is the one that hears the store.
        Click("Canvas/Windows/Shop/ButtonClose");
        Click("Canvas/Login/ButtonCoin");
        Assert.Contains(Items + "product0/Recommend/ButtonBuy  [button disabled]", Host.Screen());
        StandardPurchasingModule.ApproveNextPurchase = true;
        Click(Items + "product1/Recommend/ButtonBuy");
        Assert.Equal(100, Save.skinPiece);
        // Super hints add up: 3 from product0 plus 3 from product1 gives 6.
        Assert.Equal(6, Save.superHintInventory);
        Assert.Contains(Items + "product1/Recommend/ButtonBuy  [button disabled]", Host.Screen());
        Assert.Empty(Host.exceptions);
    }
}

public class MissionTests : GameTest
{
    /// <summary>
    /// Local y of a row; rows are compared by it to learn their order.
    /// </summary>
    private static float Y(string path) { return Host.Find(path).transform.localPosition.y; }

    [Fact]
    public void MissionsShowProgressFromPlayAndClaimPaysOnce()
    {
        Start();
        MissionDataManager.Instance.finishedMission(MissionType.unlockLevels, 5);
        MissionDataManager.Instance.finishedMission(MissionType.spellWords, 3);
        Restart();
        Assert.Contains("Canvas/Login/ButtonMission/ImageRed", Host.Screen());
        Click("Canvas/Login/ButtonMission");
        const string rows = "Canvas/Windows/Mission/Scroll/Content/";
        // Rows are named by mission id; 10101 sits at y 0, the top of the list.
        Assert.Equal(0, Y(rows + "10101"));
        Assert.Contains(rows + "10201/PanelSlider/TextSchedule  \"3/20\"", Host.Screen());

        Click(rows + "10101/ButtonClaim");
        string screen = Host.Screen();
        Assert.Equal(20, Save.gold);
        Assert.Contains(rows + "10101/ImageFinished", screen);
        // After the claim the next tier, 10102, shows the same 5 levels against its own target of
        // 20 and takes the top place.
        Assert.Contains(rows + "10102/PanelSlider/TextSchedule  \"5/20\"", screen);
        Assert.Equal(0, Y(rows + "10102"));
        // UI y grows upward, so the claimed row now sits below row 11101.
        Assert.True(Y(rows + "10101") < Y(rows + "11101"));
        Assert.DoesNotContain("Canvas/Login/ButtonMission/ImageRed", screen);
        Assert.DoesNotContain(rows + "10101/ButtonClaim", screen);
        // receivingData lists the claimed mission ids, here only 10101.
        Assert.Equal(new[] { "10101" }, MissionDataManager.Instance.missionSaved.receivingData);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void DailyTasksShowTodaysProgressClaimAndStartAgainOnANewDay()
    {
        Start();
        DailyTaskDataManager.Instance.finishedDailyTask(DailyTaskType.unlockLevels, 3);
        DailyTaskDataManager.Instance.finishedDailyTask(DailyTaskType.extraWords, 1);
        Click("Canvas/Login/ButtonCoinSource");
        Assert.Contains("Canvas/Windows/CoinSource/ButtonDailyTask/ImageRed", Host.Screen());
        Click("Canvas/Windows/CoinSource/ButtonDailyTask");
        const string rows = "Canvas/Windows/DailyTask/Scroll/Content/";
        Assert.Equal(0, Y(rows + "20101"));
        // 20501 shows the single extra word against a target of 3.
        Assert.Contains(rows + "20501/PanelSlider/TextSchedule  \"1/3\"", Host.Screen());
        Click(rows + "20101/ButtonClaim");
        Assert.Equal(20, Save.gold);
        Assert.Contains(rows + "20101/ImageFinished", Host.Screen());
        // CheckDailyTask returns false once 20101, the reached task, is claimed.
        Assert.False(DailyTaskDataManager.Instance.CheckDailyTask());

        // Dating the saved day to yesterday, in yyyy-MM-dd form, makes the restarted game treat
        // today as a new day, so both rows checked are back to 0/3.
        PlayerPrefs.SetString("saved_daily_task_day_key", System.DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd"));
        Restart();
        Click("Canvas/Login/ButtonCoinSource");
        Click("Canvas/Windows/CoinSource/ButtonDailyTask");
        string screen = Host.Screen();
        Assert.Contains(rows + "20101/PanelSlider/TextSchedule  \"0/3\"", screen);
        Assert.Contains(rows + "20501/PanelSlider/TextSchedule  \"0/3\"", screen);
        Assert.Empty(Host.exceptions);
    }
}

public class SignTests : GameTest
{
    private const string Days = "Canvas/Windows/Sign/Days/";

    private void OpenSign()
    {
        Click("Canvas/Login/ButtonCoinSource");
        Click("Canvas/Windows/CoinSource/ButtonDailyGift");
    }

    [Fact]
    public void SigningTodayPaysThroughSignRewardOnceAndClearsTheRedDot()
    {
        Start();
        OpenSign();
        Assert.Contains(Days + "Day1/TextReward  \"20\"", Host.Screen());
        // Clicking a day only opens SignReward with the amount; gold is paid by its Claim button.
        Click(Days + "Day1");
        Assert.Contains("Canvas/Windows/SignReward/Rewards/Reward11/TextNum  \"x20\"", Host.Screen());
        Assert.Equal(0, Save.gold);
        Click("Canvas/Windows/SignReward/ButtonClaim");
        Assert.Equal(20, Save.gold);
        string screen = Host.Screen();
        Assert.Contains(Days + "Day1/ImageSigned", screen);
        Assert.Contains(Days + "Day1  [button disabled]", screen);
        // Day2 is not yet due, so its button stays disabled.
        Assert.Contains(Days + "Day2  [button disabled]", screen);

        // Day1 is disabled now and a Button here ignores clicks when not interactable, so no
        // reward window opens and gold stays 20.
        Click(Days + "Day1");
        Assert.Null(Host.Find("Canvas/Windows/SignReward"));
        Assert.Equal(20, Save.gold);
        Click("Canvas/Windows/Sign/ButtonClose");
        Click("Canvas/Login/ButtonCoinSource");
        Assert.DoesNotContain("ButtonDailyGift/ImageRed", Host.Screen());
        Assert.Empty(Host.exceptions);
    }

    /// <summary>
    /// Stores a sign-in record whose cycle began daysAgo days back, as JSON, then restarts so the
    /// record is loaded.
    /// </summary>
    private void SaveSign(int daysAgo, int[] signInfo, int total)
    {
        PlayerPrefs.SetString("sign_saved_data_key", LitJson.JsonMapper.ToJson(new SignDataSave
        {
            startTime = System.DateTime.Today.AddDays(-daysAgo), signInfo = signInfo, totalSignDays = total
        }));
        Restart();
    }

    [Fact]
    public void AMissedDayKeepsTheRedDotUntilMadeUpAndAnEndedCycleStartsAgain()
    {
        Start();
        // Begun two days ago with only day 1 signed, today is day 3: the missed day 2 stays
        // clickable and day 4 is not due.
        SaveSign(2, new[] { 1, 0, 0, 0, 0, 0, 0 }, 1);
        OpenSign();
        Assert.Contains(Days + "Day2  [button]", Host.Screen());
        Assert.Contains(Days + "Day4  [button disabled]", Host.Screen());
        Click(Days + "Day3");
        Click("Canvas/Windows/SignReward/ButtonClaim");
        Click("Canvas/Windows/Sign/ButtonClose");
        Click("Canvas/Login/ButtonCoinSource");
        // The red dot stays while the missed day 2 is unsigned.
        Assert.Contains("ButtonDailyGift/ImageRed", Host.Screen());
        Click("Canvas/Windows/CoinSource/ButtonDailyGift");
        Click(Days + "Day2");
        Click("Canvas/Windows/SignReward/ButtonClaim");
        // Gold began at 0, so the rewards for days 3 and 2 add up to 70.
        Assert.Equal(70, Save.gold);
        Click("Canvas/Windows/Sign/ButtonClose");
        Click("Canvas/Login/ButtonCoinSource");
        Assert.DoesNotContain("ButtonDailyGift/ImageRed", Host.Screen());

        // Eight days after a start with all seven days signed, the cycle has ended and a new one
        // begins at Day1, unsigned and open.
        SaveSign(8, new[] { 1, 1, 1, 1, 1, 1, 1 }, 7);
        OpenSign();
        Assert.Contains(Days + "Day1  [button]", Host.Screen());
        Assert.DoesNotContain(Days + "Day1/ImageSigned", Host.Screen());
        Assert.Empty(Host.exceptions);
    }
}

public class Hours72Tests : GameTest
{
    private const string Rows = "Canvas/Windows/Hours72/Scroll/Content/";

    /// <summary>
    /// Stores when the offer began and how many levels it has counted, then restarts so the home
    /// screen reads them.
    /// </summary>
    private void StartOffer(System.DateTime start, int levels)
    {
        Start();
        Save.hours72StartTime = start;
        Save.hours72FinishLevelCount = levels;
        GameManager.Instance.Save();
        Restart();
    }

    /// <summary>
    /// Rows share the name Item and Transform.Find returns the first child of a name, so later rows
    /// are reached by child index instead of a path.
    /// </summary>
    private static Hours72Item Row(int i)
    {
        return Host.Find("Canvas/Windows/Hours72/Scroll/Content").transform.GetChild(i).GetComponent<Hours72Item>();
    }

    [Fact]
    public void HomeButtonsOpenMilestonesThatPayOnceWhenReached()
    {
        StartOffer(System.DateTime.Now.AddHours(-1), 6);
        string screen = Host.Screen();
        // An offer begun an hour ago has 72:00:00 minus 1:00:00 = 71:00:00 left, a moment later
        // 70:59:ss, so only the prefix is matched while the seconds tick.
        Assert.Contains("Canvas/Login/Button72Hours/Text  \"70:59:", screen);
        Assert.Contains("Canvas/Login/Button72Hours/ImageRed", screen);
        Assert.Contains("Canvas/Login/ButtonPay  [button]", screen);
        Assert.DoesNotContain("Canvas/Login/ButtonPay/ImageRed", screen);

        Click("Canvas/Login/Button72Hours");
        screen = Host.Screen();
        Assert.Contains("Canvas/Windows/Hours72/PanelSlider/TextNumber  \"6\"", screen);
        Assert.Contains(Rows + "Item/TextMission  \"3Lv\"", screen);
        Assert.Contains(Rows + "Item/ButtonClaim/Text  \"Claim\"", screen);
        // The 3-level milestone, reached by the 6 counted levels, pays 50 gold; the red dot stays
        // because another milestone is reached too.
        Click(Rows + "Item/ButtonClaim");
        Assert.Equal(50, Save.gold);
        Assert.Contains("Canvas/Login/Button72Hours/ImageRed", Host.Screen());
        // onClick is invoked directly, as a Click path would only reach the first Item row.
        Row(1).claimButton.onClick.Invoke();
        Host.Wait(1);
        Assert.Equal(150, Save.gold);
        Assert.Equal(10, Save.skinPiece);
        // Four milestones, the first two claimed; the second paid 100 gold and 10 skin pieces on
        // top of the first's 50.
        Assert.Equal(new[] { 1, 1, 0, 0 }, Save.hours72LevelClaim);
        Assert.False(Row(0).claimButton.gameObject.activeSelf);
        Assert.DoesNotContain("Canvas/Login/Button72Hours/ImageRed", Host.Screen());
        // With nothing left to claim, the third row's button ends with the window closed.
        Row(2).claimButton.onClick.Invoke();
        Host.Wait(1);
        Assert.Null(Host.Find("Canvas/Windows/Hours72"));

        Click("Canvas/Login/ButtonPay");
        Assert.Contains("Canvas/Windows/Hours72/TextTitle  \"Recharging Quests\"", Host.Screen());
        // In the recharging version the first row's button opens the shop instead of paying.
        Click(Rows + "Item/ButtonClaim");
        Assert.NotNull(Host.Find("Canvas/Windows/Shop"));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ACommaDecimalDeviceReadsFractionalDemandsAndDiscounts()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // German culture writes decimals with a comma; the finally block puts the old culture back
        // even when an assertion throws, so later tests don't run under it.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            StartOffer(System.DateTime.Now.AddHours(-1), 0);
            Click("Canvas/Login/ButtonPay");
            // Under the comma culture the recharge demand shows as $0,99 and the shop discount
            // still reads 50% more.
            Assert.Contains(Rows + "Item/TextMission  \"$0,99\"", Host.Screen());
            Click("Canvas/Login/ButtonShop");
            Assert.Contains("Content/product0/Recommend/TextDiscount  \"50% more\"", Host.Screen());
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void TheAlertStartsTheOfferAndTheButtonsGoAfter72Hours()
    {
        Start();
        WindowManager.Instance.OpenWindow(WindowName.hours72Alert);
        Host.Wait(1);
        // Opening the alert starts the offer at once: one second waited leaves 71:59:59, and the
        // saved start lies within 5 seconds of now.
        Assert.Contains("Canvas/Windows/Hours72Alert/TextTime  \"71:59:59\"", Host.Screen());
        Assert.True((System.DateTime.Now - Save.hours72StartTime).TotalSeconds < 5);
        Click("Canvas/Windows/Hours72Alert/ButtonRewards");
        Assert.Contains("Canvas/Windows/Hours72/TextTitle  \"Progression Rewards\"", Host.Screen());

        // An offer with 3 seconds left still shows its button; waiting 4 seconds outlasts it, and
        // both offer buttons leave the home screen.
        StartOffer(System.DateTime.Now.AddHours(-72).AddSeconds(3), 0);
        Assert.Contains("Canvas/Login/Button72Hours  [button]", Host.Screen());
        Host.Wait(4);
        Assert.DoesNotContain("Canvas/Login/Button72Hours", Host.Screen());
        Assert.DoesNotContain("Canvas/Login/ButtonPay", Host.Screen());
        Assert.Empty(Host.exceptions);
    }
}
