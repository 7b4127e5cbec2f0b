/*
 * Checks the windows, ads and rewards that appear when a classic level starts after the previous
 * one is won. PlayFromHome writes a save one answer short of finishing a chosen level and sets the
 * guide flags. It then starts a new run and taps play. WinAndContinue spells the last answer and
 * moves on, and Title reads the header, so each test can check which level is active while a
 * window is open or after it closes. Flags changed between PlayFromHome and WinAndContinue decide
 * which window the next level opens.
 */
using System;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class LevelStartTests : GameTest
{
    /// <summary>
    /// A save whose next classic level is <paramref name="level"/>, with all but its last answer
    /// found (and every level-start window already seen when <paramref name="seen"/>); then a new
    /// run, AdMob empty when asked, and the home's play button.
    /// </summary>
    private void PlayFromHome(int level, bool seen, bool admobEmpty = false)
    {
        Start();
        // A new GameSave that keeps only the uid, so no progress from the first Start carries into
        // the written save.
        GameManager.Instance.gameSaved = new GameSave { uid = Save.uid };
        int done = level - 1;
        // The finished count is split over packs of eight. For level 10, done is 9, which gives
        // {8, 1, 0}; for level 5, done is 4, which gives {4, 0, 0}.
        Save.levelProgressInPacks = new[] { Math.Min(done, 8), Math.Clamp(done - 8, 0, 8), Math.Max(0, done - 16) };
        // The Guide1 test shows this field holds the last level id whose guide was seen, so guides
        // up to 100005 count as done.
        Save.finishedGuideLevel = "100005";
        if (seen)
        {
            Save.playNewGuide = 1;
            Save.dailyChallengeAlert = 1;
            Save.superHintGuide = true;
            Save.freeGiftGuide = true;
            Save.recommendTimes = 2;
        }
        LevelData data = WordConfigManager.Instance.GetLevelDataByLevelId((100000 + level).ToString());
        // Every answer but the last is marked 1. A level with three answers gets {1, 1, 0}, so one
        // more word wins it.
        Save.words[data.levelId] = data.answers.Select((a, i) => i < data.answers.Length - 1 ? 1 : 0).ToArray();
        GameManager.Instance.Save();
        Assert.Empty(Host.exceptions);
        // The run is reset after checking that nothing threw while writing the save. The new run
        // reads the same data directory, and AdMob's no-fill setting must be in place before
        // Start.
        Host.Reset();
        Application.persistentDataPath = dataDir;
        MobileAds.NoFill = admobEmpty;
        Start();
        Click("Canvas/Login/ButtonPlay");
    }

    /// <summary>Spells the level's last answer and taps continue on the win window.</summary>
    private void WinAndContinue()
    {
        LevelData data = PlayManager.Instance.levelData;
        // Each letter maps to the wheel tile at its index in the level's letter string.
        Host.Drag(data.answers.Last().Select(c => "Canvas/Play/Letters/Letter" + data.letter.IndexOf(c)).ToArray());
        Host.Wait(3);
        string button = "Canvas/Windows/Win/ButtonContinue";
        // The win window shows its continue button either directly or inside the video panel, so
        // the visible one is tapped.
        Click(Host.Find(button).activeSelf ? button : "Canvas/Windows/Win/PanelVideo/ButtonContinue");
        Host.Wait(1);
    }

    private static string Title()
    {
        return PlayHeaderManager.Instance.transform.Find("TextTitle").GetComponent<UnityEngine.UI.Text>().text;
    }

    [Fact]
    public void PlayNewGuideOpensOnLevel6OnceAndTryGoesHome()
    {
        PlayFromHome(5, false);
        WinAndContinue();
        Assert.Contains("Canvas/Windows/PlayNewGuide/ButtonTry", Host.Screen());
        Assert.Equal("Level 6", Title());
        Assert.Equal(1, Save.playNewGuide);
        Click("Canvas/Windows/PlayNewGuide/ButtonClose");
        Assert.Null(Host.Find("Canvas/Windows/PlayNewGuide"));

        // Opened by hand after closing, to check that Try leaves play and returns to the home
        // screen.
        WindowManager.Instance.OpenWindow(WindowName.playNewGuide);
        Click("Canvas/Windows/PlayNewGuide/ButtonTry");
        Assert.Null(Host.Find("Canvas/Windows/PlayNewGuide"));
        Assert.True(Host.Find("Canvas/Login").activeSelf);
        Assert.False(Host.Find("Canvas/Play").activeSelf);
    }

    [Fact]
    public void DailyAlertOpensOnLevel7UnlessADailySaveExists()
    {
        PlayFromHome(6, false);
        // The play guide is marked seen before the win, so only the daily alert is in question on
        // level 7.
        Save.playNewGuide = 1;
        // An existing daily save, even an empty one, stops the alert, and its flag stays 0.
        PlayerPrefs.SetString("daily_saved_data_key", "{}");
        WinAndContinue();
        Assert.Null(Host.Find("Canvas/Windows/DailyChallengeAlert"));
        Assert.Equal(0, Save.dailyChallengeAlert);

        PlayerPrefs.DeleteKey("daily_saved_data_key");
        PlayFromHome(6, false);
        Save.playNewGuide = 1;
        WinAndContinue();
        Assert.Equal(1, Save.dailyChallengeAlert);
        Assert.Equal("Level 7", Title());
        Click("Canvas/Windows/DailyChallengeAlert/ButtonClose");
        Assert.Null(Host.Find("Canvas/Windows/DailyChallengeAlert"));
    }

    [Fact]
    public void DailyAlertRewardsGoHomeToTheDailyWindowAndPayTheSignReward()
    {
        PlayFromHome(6, false);
        Save.playNewGuide = 1;
        WinAndContinue();
        Click("Canvas/Windows/DailyChallengeAlert/ButtonRewards");
        Host.Wait(1);
        Assert.True(Host.Find("Canvas/Login").activeSelf);
        Assert.NotNull(Host.Find("Canvas/Daily/Daily"));
        // The rewards button goes home, opens the daily window and offers a sign reward of 50
        // gold, which claiming adds.
        Assert.Contains("Canvas/Windows/SignReward/Rewards/Reward11/TextNum  \"x50\"", Host.Screen());
        int gold = Save.gold;
        Click("Canvas/Windows/SignReward/ButtonClaim");
        Assert.Equal(gold + 50, Save.gold);
    }

    [Fact]
    public void SuperHintGuideOpensOnLevel10AndTurnsTheSuperHintOn()
    {
        PlayFromHome(9, true);
        // All windows are marked seen except the super hint guide, so it is the one that opens on
        // level 10.
        Save.superHintGuide = false;
        WinAndContinue();
        Assert.True(Save.superHintGuide);
        Assert.Contains("Canvas/Play/PanelBottom/ButtonSuperHint  sprite=superhint_icon  [button]", Host.Screen());
        Assert.Equal("Level 10", Title());
        Click("Canvas/Windows/SuperHintGuide/ButtonClose");
        Assert.Null(Host.Find("Canvas/Windows/SuperHintGuide"));
    }

    [Fact]
    public void RecommendOpensTwiceFromLevel11TheSecondAsTheSkinGiftBag()
    {
        PlayFromHome(10, true);
        // With recommendTimes at 0 the first recommendation shows the 1000 reward. At 1 it shows
        // the 400 bag, counts up to 2, and its button opens the shop.
        Save.recommendTimes = 0;
        WinAndContinue();
        Assert.Contains("Canvas/Windows/RecommendShop/ImagePrice/Reward1/Text  \"1000\"", Host.Screen());
        Click("Canvas/Windows/RecommendShop/ButtonClose");
        Assert.Null(Host.Find("Canvas/Windows/RecommendShop"));

        PlayFromHome(11, true);
        Save.recommendTimes = 1;
        WinAndContinue();
        Assert.Contains("Canvas/Windows/RecommendShop/ImagePrice/Reward1/Text  \"400\"", Host.Screen());
        Assert.Equal(2, Save.recommendTimes);
        Click("Canvas/Windows/RecommendShop/Button");
        Assert.Null(Host.Find("Canvas/Windows/RecommendShop"));
        Assert.NotNull(Host.Find("Canvas/Windows/Shop"));
    }

    [Fact]
    public void Level15StartsThe72HourOfferAndShowsItsButtons()
    {
        PlayFromHome(14, true);
        WinAndContinue();
        Assert.NotNull(Host.Find("Canvas/Windows/Hours72Alert"));
        // The offer's start time is stamped on entering level 15, so the countdown reads just
        // under 72 hours.
        Assert.True((DateTime.Now - Save.hours72StartTime).TotalSeconds < 10);
        string screen = Host.Screen();
        Assert.Contains("Canvas/Play/PanelDecorate/ButtonPay  [button]", screen);
        Assert.Contains("Canvas/Play/PanelDecorate/ImageTime1/Text  \"71:59:5", screen);
        Assert.Equal("Level 15", Title());
    }

    [Fact]
    public void LevelStartAdsPayTheVideoAndStartAfterTheInterstitial()
    {
        PlayFromHome(10, true);
        WinAndContinue();
        Assert.Equal("Level 10", Title());
        int gold = Save.gold;
        Click("Canvas/Windows/VideoReward/ButtonClaim");
        // Level 11 starts only after the video reward on level 10 is claimed, and the claim pays
        // 80 gold.
        Assert.Equal(gold + 80, Save.gold);
        Assert.Equal("Level 11", Title());

        PlayFromHome(11, true);
        WinAndContinue();
        Assert.Equal("Level 12", Title());
        // Banners are filtered out, leaving the two interstitials; with noAds set, none is shown.
        Assert.Equal(new[] { "interstitial", "interstitial" }, MobileAds.Shown.Where(s => s != "banner"));

        PlayFromHome(11, true);
        Save.noAds = true;
        WinAndContinue();
        Assert.Equal("Level 12", Title());
        Assert.DoesNotContain("interstitial", MobileAds.Shown);
    }

    [Fact]
    public void WithoutAdMobTheInterstitialAndFreeGiftPlayThroughVungle()
    {
        PlayFromHome(11, true, admobEmpty: true);
        WinAndContinue();
        Assert.Equal("Level 12", Title());
        // AdMob has no fill, so both the level-start interstitial and the free gift video are
        // served through Vungle. Each is logged as an analytics event, and the free gift pays 100.
        Assert.Contains(Umeng.Analytics.Events, e => e.Key == "Vungle_interstitial");

        int gold = Save.gold;
        Click("Canvas/Play/ButtonVideo");
        Click("Canvas/Windows/VideoReward/ButtonClaim");
        Assert.Equal(gold + 100, Save.gold);
        Assert.Contains(Umeng.Analytics.Events, e => e.Key == "Vungle_video_Rewarded" && e.Value == ADPosition.freeGift);
        Assert.DoesNotContain(MobileAds.Shown, s => s != "banner");
    }

    [Fact]
    public void WithNoAdAnywhereTheFreeGiftOnlySpins()
    {
        PlayFromHome(12, true, admobEmpty: true);
        Vungle.NoFill = true;
        Click("Canvas/Play/ButtonVideo");
        // With no ad from either network, the free gift button only shows its spinning image and
        // opens no reward window.
        Assert.True(Host.Find("Canvas/Play/ButtonVideo/Image").activeSelf);
        Assert.Null(Host.Find("Canvas/Windows/VideoReward"));

        // The interstitial is tried again once its countdown ends, and not within the next one.
        Host.Wait(10);
        Click("Canvas/Play/ButtonVideo");
        Click("Canvas/Play/ButtonVideo");
        Assert.Equal(2, ADManager.Instance.adSaved.insertData[ADPosition.freeGift]);
    }

    [Fact]
    public void Guide1OpensOnceForALevelWithAGuideRow()
    {
        // A fresh save starts at level 1, which has a guide row, so Guide1 opens and records
        // 100001; after a restart it stays closed.
        Start();
        Click("Canvas/Login/ButtonPlay");
        Assert.Contains("Canvas/Windows/Guide1/ButtonOk", Host.Screen());
        Assert.Equal("100001", Save.finishedGuideLevel);
        Click("Canvas/Windows/Guide1/ButtonOk");
        Assert.Null(Host.Find("Canvas/Windows/Guide1"));

        Restart();
        Click("Canvas/Login/ButtonPlay");
        Assert.Null(Host.Find("Canvas/Windows/Guide1"));
    }

    [Fact]
    public void Level9LocksTheLettersUntilTheVideoButton()
    {
        PlayFromHome(9, false);
        // Without the seen flags, level 9 shows a finger and locks the letters until the free gift
        // video is claimed, which also sets freeGiftGuide.
        Assert.Contains("Canvas/Play/ImageFinger  sprite=guide_finger", Host.Screen());
        Assert.False(LettersManager.Instance.touchEnable);
        Click("Canvas/Play/ButtonVideo");
        Assert.False(Host.Find("Canvas/Play/ImageFreeShadow").activeSelf);
        Click("Canvas/Windows/VideoReward/ButtonClaim");
        Assert.True(LettersManager.Instance.touchEnable);
        Assert.True(Save.freeGiftGuide);
    }
}
