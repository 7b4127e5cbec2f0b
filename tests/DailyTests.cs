/*
 * Tests the daily challenge: the calendar window, the five levels of a day, the star boxes, moving
 * between its windows and going back to classic play. OpenDaily sets the save fields that the
 * Login screen's daily button needs. It can also write a DailySaved record as LitJson under the
 * PlayerPrefs key the game reads, then restarts so the record is loaded before the window opens.
 * Saved builds such records, with today's entry keyed in yyyyMMdd form. Spell picks wheel tiles by
 * the letter they show, and Row reads a rule row back from its sprites, so checks don't depend on
 * tile order.
 */
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DailyTests : GameTest
{
    private const string Daily = "Canvas/Daily/Daily/";
    private const string Play = "Canvas/Daily/DailyPlay/";

    /// <summary>A player past the daily gate, with the daily save given (if any), on the Daily window.</summary>
    private void OpenDaily(DailySaved saved = null)
    {
        Start();
        Save.finishLevelsCount = 6;
        Save.dailyChallengeAlert = 1;
        GameManager.Instance.Save();
        // The record must be written before Restart so that the new run reads it at start-up.
        if (saved != null) PlayerPrefs.SetString("daily_saved_data_key", JsonMapper.ToJson(saved));
        Restart();
        Click("Canvas/Login/ButtonDaily");
    }

    private static DailySaved Saved(int stars, DateTime start, DayData today = null)
    {
        // writeTime is now, so the record counts as this month's; the star box test moves it back
        // to make it stale.
        DailySaved saved = new DailySaved { writeTime = DateTime.Now, startDate = start, starNumber = stars, daysData = new Dictionary<string, DayData>() };
        DateTime now = DateTime.Now;
        // Only today's entry is added, keyed the same way the game looks days up.
        if (today != null) saved.daysData.Add(now.ToString("yyyyMMdd"), today);
        return saved;
    }

    /// <summary>Swipes the daily wheel's tiles that spell the word, each tile once.</summary>
    private static void Spell(string word)
    {
        Transform letters = Host.Find(Play + "Letters").transform;
        List<string> paths = new List<string>();
        // Tile texts are uppercase, so the word is uppercased before matching.
        foreach (char c in word.ToUpper())
            for (int i = 0; i < letters.childCount; i++)
            {
                string path = Host.PathOf(letters.GetChild(i).gameObject);
                // Takes the first active tile with that letter whose path isn't used yet; a letter
                // with no free tile is skipped without an error.
                if (letters.GetChild(i).gameObject.activeSelf && letters.GetChild(i).Find("Text").GetComponent<Text>().text == c.ToString() && !paths.Contains(path))
                {
                    paths.Add(path);
                    break;
                }
            }
        Host.Drag(paths.ToArray());
        // One second lets the game check the word and update the rows before the test asserts.
        Host.Wait(1);
    }

    /// <summary>The letters shown in a rule row, '.' for a blank tile.</summary>
    private static string Row(int row, int length)
    {
        string shown = "";
        for (int j = 0; j < length; j++)
        {
            string sprite = Host.Find(Play + "Rule/word" + row + "_" + j).GetComponent<Image>().sprite.name;
            // A filled cell's sprite is named after its letter, so row 1 reads "ton" once ton is
            // found.
            shown += sprite == "play_word_bg" ? "." : sprite;
        }
        return shown;
    }

    [Fact]
    public void DailyWindowShowsTheMonthTodayAndThePlayButtonState()
    {
        DateTime now = DateTime.Now;
        OpenDaily();
        string screen = Host.Screen();
        Assert.Contains(Daily + "PanelCalendar/PanelWeek/Text0  \"Sun\"", screen);
        // The last day's cell exists, so the grid holds every day of the month.
        Assert.Contains(Daily + "PanelCalendar/PanelDate/day" + DateTime.DaysInMonth(now.Year, now.Month) + "/Text", screen);
        Assert.Contains(Daily + "PanelCalendar/PanelDate/day" + now.Day + "/ImageCircle  sprite=red", screen);
        Assert.Contains(Daily + "ButtonPlay  [button]", screen);
        Assert.Contains(Daily + "ButtonPlay/Text  \"Play\"", screen);
        // On the last day of a month there is no later day in the grid to try.
        if (now.Day < DateTime.DaysInMonth(now.Year, now.Month))
        {
            Assert.Equal(Color.gray, Host.Find(Daily + "PanelCalendar/PanelDate/day" + (now.Day + 1) + "/Text").GetComponent<Text>().color);
            Click(Daily + "PanelCalendar/PanelDate/day" + (now.Day + 1));
            Assert.Contains("Canvas/Windows/Tip/Text  \"This day is not open yet.\"", Host.Screen());
        }
        Click(Daily + "PanelCalendar/ButtonNext");
        Assert.Contains("Canvas/Windows/Tip/Text  \"Next month is not open yet.\"", Host.Screen());
        Click(Daily + "PanelCalendar/ButtonPrevious");
        // Skipped in January, where the previous month belongs to another year.
        if (now.Month > 1)
        {
            DateTime previous = now.AddMonths(-1);
            Assert.Contains(Daily + "PanelCalendar/PanelDate/day15/ImageCircle  sprite=red", Host.Screen());
            // Active cells are all children minus the hidden ones, and must match the length of
            // the previous month.
            Assert.Equal(DateTime.DaysInMonth(previous.Year, previous.Month), Host.Find(Daily + "PanelCalendar/PanelDate").transform.childCount - CountInactive(Daily + "PanelCalendar/PanelDate"));
            // Play is off while another month is shown and comes back once the current month is
            // shown again.
            Assert.Contains(Daily + "ButtonPlay  [button disabled]", Host.Screen());
            Click(Daily + "PanelCalendar/ButtonNext");
            Assert.Contains(Daily + "ButtonPlay  [button]", Host.Screen());
        }

        // A day with five finished levels shows its stars and a finished play button; 11 January
        // and 1 November keep their own records.
        DailySaved saved = Saved(5, now, new DayData { finishedCount = 5, starNumber = 5 });
        // Written as the year followed by 0111, the same yyyyMMdd form Saved uses. Without zero
        // padding, 11 January and 1 November would both become the year followed by 111.
        saved.daysData[now.Year - 1 + "0111"] = new DayData { starNumber = 3 };
        PlayerPrefs.SetString("daily_saved_data_key", JsonMapper.ToJson(saved));
        Restart();
        Click("Canvas/Login/ButtonDaily");
        Assert.Equal(3, DailyManager.Instance.GetDaySavedData(new DateTime(now.Year - 1, 1, 11)).starNumber);
        Assert.Null(DailyManager.Instance.GetDaySavedData(new DateTime(now.Year - 1, 11, 1)));
        screen = Host.Screen();
        Assert.Contains(Daily + "PanelCalendar/PanelDate/day" + now.Day + "/ImageStar  sprite=daily_star_5", screen);
        // A finished day shows a star sprite in place of its day number.
        Assert.DoesNotContain(Daily + "PanelCalendar/PanelDate/day" + now.Day + "/Text", screen);
        Assert.Contains(Daily + "ButtonPlay  [button disabled]", screen);
        Assert.Contains(Daily + "ButtonPlay/Text  \"Done\"", screen);
    }

    /// <summary>
    /// Counts the children of the object at path that are inactive, such as the calendar's unused
    /// day cells.
    /// </summary>
    private static int CountInactive(string path)
    {
        Transform t = Host.Find(path).transform;
        int n = 0;
        for (int i = 0; i < t.childCount; i++) if (!t.GetChild(i).gameObject.activeSelf) n++;
        return n;
    }

    [Fact]
    public void DailyLevelScoresListedAnswersThenSavesPaysAndGoesOn()
    {
        OpenDaily();
        Click(Daily + "ButtonPlay");
        string screen = Host.Screen();
        Assert.Contains(Play + "PanelHeader/TextTitle  \"Daily Challenge\"", screen);
        Assert.Contains(Play + "PanelHeader/TextSchedule  \"1/5\"", screen);
        Assert.Contains(Play + "PanelHeader/ButtonCoin/Text  \"0\"", screen);
        Assert.Contains(Play + "Letters/Letter0/Text  \"N\"", screen);
        // Row 1 starts as three blank cells.
        Assert.Equal("...", Row(1, 3));

        Spell("ton");
        Assert.Equal("ton", Row(1, 3));
        Spell("ent");
        // ent leaves row 1 as it was.
        Assert.Equal("ton", Row(1, 3));
        Spell("ton");
        Assert.Contains("Canvas/Windows/Tip/Text  \"Already found\"", Host.Screen());
        // A repeated word only shows a tip and does not end the level.
        Assert.Null(Host.Find("Canvas/Daily/DailyWin"));
        Spell("note");

        Assert.Contains("Canvas/Daily/DailyWin/TextTip  \"Tap to continue\"", Host.Screen());
        // Finishing the level paid 20 gold from a start of 0.
        Assert.Equal(20, Save.gold);
        DailySaved saved = DailyManager.Instance.dailySaved;
        DayData day = DailyManager.Instance.GetDaySavedData(DateTime.Now);
        Assert.Equal(1, saved.starNumber);
        Assert.Equal(1, day.finishedCount);
        Assert.Equal(1, day.starNumber);
        // Only ton and note are recorded, in the order found; ent is not among them.
        Assert.Equal(new[] { "ton", "note" }, day.words["101"].Keys);
        // The finished level id is also reported to the game server for this player.
        Assert.Contains("101", GameServer.GameServerHost.SavedLevels[Save.uid]);
        Assert.Equal(1, MissionDataManager.Instance.missionSaved.finishedData["107"]);
        Assert.Equal(1, DailyTaskDataManager.Instance.taskSaved.finishedData["203"]);

        Click("Canvas/Daily/DailyWin/ButtonContinue");
        screen = Host.Screen();
        Assert.Contains(Play + "PanelHeader/TextSchedule  \"2/5\"", screen);
        // Continue loads level 2, with a new first letter on the wheel.
        Assert.Contains(Play + "Letters/Letter0/Text  \"E\"", screen);
    }

    [Fact]
    public void FifthLevelGoesBackToTheDailyWindowAndALongAbsenceGetsTheLastDay()
    {
        // A start date 100 days back and four levels finished today, so the fifth level opens.
        OpenDaily(Saved(4, DateTime.Now.AddDays(-100), new DayData { finishedCount = 4, starNumber = 4 }));
        Click(Daily + "ButtonPlay");
        Assert.Contains(Play + "PanelHeader/TextSchedule  \"5/5\"", Host.Screen());
        Assert.Contains(Play + "Letters/Letter6/Text  \"R\"", Host.Screen());
        Spell("painter");
        Spell("pirate");
        Spell("paint");
        Click("Canvas/Daily/DailyWin/ButtonContinue");
        string screen = Host.Screen();
        // After the fifth level, Continue closes the play window and returns to the calendar.
        Assert.Null(Host.Find("Canvas/Daily/DailyPlay"));
        Assert.Contains(Daily + "ButtonPlay/Text  \"Done\"", screen);
        Assert.Equal(80, Save.gold);
    }

    [Fact]
    public void StarBoxPaysOnceAndANewMonthStartsAgain()
    {
        OpenDaily(Saved(20, DateTime.Now));
        // 20 stars fill a quarter of the slider, which puts the full bar at 80 stars.
        Assert.Contains(Daily + "PanelReward/Slider  [slider 0.25]", Host.Screen());
        Click(Daily + "PanelReward/0");
        Assert.Contains(Daily + "PanelReward/0  sprite=daily_box_open", Host.Screen());
        Assert.Equal(20, Save.gold);
        Assert.Equal(10, Save.skinPiece);
        Click(Daily + "PanelReward/0");
        // A box already opened gives only a tip and pays nothing more.
        Assert.Contains("Canvas/Windows/Tip/Text  \"Already received.\"", Host.Screen());
        Assert.Equal(20, Save.gold);
        Click(Daily + "PanelReward/1");
        // The second box needs 40 stars, and the tip shows the current 20 of them.
        Assert.Contains("Canvas/Windows/Tip/Text  \"Stars <color=red>20/40</color>: collect more to win 20 coins.\"", Host.Screen());
        Assert.Equal(0, DailyConfig.GetBoxReward(4));

        DailySaved saved = DailyManager.Instance.dailySaved;
        // Moving writeTime back one month makes the saved stars belong to a past month.
        saved.writeTime = DateTime.Now.AddMonths(-1);
        PlayerPrefs.SetString("daily_saved_data_key", JsonMapper.ToJson(saved));
        Restart();
        Click("Canvas/Login/ButtonDaily");
        // The new month starts with no stars and with the first box closed again.
        Assert.Contains(Daily + "PanelReward/Slider  [slider 0]", Host.Screen());
        Assert.Contains(Daily + "PanelReward/0  sprite=daily_box_nor", Host.Screen());
    }

    [Fact]
    public void HelpOpensTheRulesTheHeaderOpensTheShopAndItsDailyAndCloseButtonsGoBack()
    {
        OpenDaily();
        Click(Daily + "ButtonHelp");
        Assert.Contains("Canvas/Windows/DailyPlayRule/TextTitle  \"How to play\"", Host.Screen());
        Click("Canvas/Windows/DailyPlayRule/ButtonClose");
        Assert.Null(Host.Find("Canvas/Windows/DailyPlayRule"));

        Click(Daily + "ButtonPlay");
        Click(Play + "PanelHeader/ButtonCoin");
        Assert.Contains("Canvas/Windows/Shop/ImageTitleBg/TextTitle  \"Shop\"", Host.Screen());
        Click("Canvas/Windows/Shop/ButtonClose");
        // Counts the ads shown before leaving, to compare after two more steps.
        int shown = MobileAds.Shown.Count;
        Click(Play + "PanelHeader/ButtonDaily");
        Assert.Null(Host.Find("Canvas/Daily/DailyPlay"));
        Assert.Contains(Daily + "ButtonPlay  [button]", Host.Screen());
        Click(Daily + "ButtonClose");
        Assert.Null(Host.Find("Canvas/Daily/Daily"));
        // Two more ads were shown: one on leaving the level, one on closing the Daily window.
        Assert.Equal(shown + 2, MobileAds.Shown.Count);
    }

    [Fact]
    public void ReopeningAClosingWindowKeepsTheWheelAndClosingAllHidesTheShadow()
    {
        OpenDaily();
        Click(Daily + "ButtonPlay");
        DailyChallengeManager.Instance.OpenWindow(DailyName.daily);
        Host.Wait(1);
        // Closing and then reopening with no frames between checks a window that is still closing.
        DailyChallengeManager.Instance.CloseWindow(DailyName.daily);
        DailyChallengeManager.Instance.OpenWindow(DailyName.daily);
        Host.Wait(1);
        // The wheel still takes touches after the reopen.
        Assert.True(LettersManager.Instance.touchEnable);

        DailyChallengeManager.Instance.CloseAllWindow();
        Host.Wait(1);
        Assert.Null(Host.Find("Canvas/Daily/DailyPlay"));
        // Closing all windows also hides the shared shadow behind them.
        Assert.False(DailyChallengeManager.Instance.shadowImage.gameObject.activeSelf);
    }

    [Fact]
    public void ClassicPlayAfterDailyPlayShowsItsOwnSpelling()
    {
        Start();
        Save.finishLevelsCount = 6;
        Save.finishedLevelId = Save.unfinishedLevelId = "100006";
        Save.finishedPackId = "10001";
        Save.levelProgressInPacks = new[] { 6, 0, 0 };
        Save.finishedGuideLevel = "100005";
        Save.superHintGuide = Save.freeGiftGuide = true;
        // These save fields skip the classic guides and the daily gate, so the plain play screen
        // opens.
        Save.playNewGuide = Save.dailyChallengeAlert = 1;
        GameManager.Instance.Save();
        Restart();
        Click("Canvas/Login/ButtonPlay");
        // Returns to the Login screen from classic play without a Login button click.
        ViewTransition.Instance.ForwardTo(LoginManager.Instance.transform as RectTransform);
        Host.Wait(1);
        Click("Canvas/Login/ButtonDaily");
        Click(Daily + "ButtonPlay");
        Click(Play + "PanelHeader/ButtonDaily");
        Click(Daily + "ButtonClose");
        Click("Canvas/Login/ButtonPlay");
        Host.Drag("Canvas/Play/Letters/Letter0", "Canvas/Play/Letters/Letter1");
        // Classic play shows its own spelled text after a daily round, so the daily screens did
        // not take it over.
        Assert.Contains("Canvas/Play/Spell/Text", Host.Screen());
    }
}
