using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class ChaptersTests : GameTest
{
    /// <summary>
    /// A pack's header sits at PackN/PackN, and its level rows appear beside it as PackN/LevelM
    /// only while that pack is open.
    /// </summary>
    private const string Content = "Canvas/Pack/Scroll/Content/";

    /// <summary>Pack 1 finished, 2 of pack 2 done (levels 9, 10), then classic play and its pause menu.</summary>
    private void StartInPackTwo()
    {
        Start();
        // Pack 1 holds 8 levels, all done, and pack 2 has 2 done, so finishLevelsCount is 8 + 2 =
        // 10; level numbers run on across packs, which puts pack 2 at Level9 to Level16 and pack 3
        // from Level17.
        Save.levelProgressInPacks = new[] { 8, 2, 0 };
        Save.finishLevelsCount = 10;
        Save.finishedLevelId = "100010";
        Save.unfinishedLevelId = "100011";
        Save.superHintGuide = true;
        Save.recommendTimes = 2;
        // The fields are written out before Restart, so the restarted game starts from them.
        GameManager.Instance.Save();
        Restart();
        Click("Canvas/Login/ButtonPlay");
        Host.Wait(1);
        Click("Canvas/Play/PanelHeader/ButtonSetting");
    }

    [Fact]
    public void ChaptersShowProgressOpenFoldAndPlayALevel()
    {
        StartInPackTwo();
        int ads = MobileAds.Shown.Count(s => s == "interstitial");
        Click("Canvas/Windows/PlaySetting/ButtonPack");
        Host.Wait(1);
        Assert.Equal(ads + 1, MobileAds.Shown.Count(s => s == "interstitial"));
        string screen = Host.Screen();
        Assert.Contains(Content + "Pack1/Pack1/TextState  \"Finished\"", screen);
        // The expected text holds a backslash and an n because Graphic.Describe writes each
        // newline of a Text that way.
        Assert.Contains(Content + "Pack2/Pack2/TextState  \"Finished\\n2/8\"", screen);
        Assert.Contains(Content + "Pack3/Pack3/TextState  \"Locked\"", screen);

        Click(Content + "Pack3/Pack3");
        Assert.Contains("Canvas/Windows/Tip/Text  \"This chapter is locked.\"", Host.Screen());
        // A locked pack shows a tip and does not open, so no Level17 row exists.
        Assert.Null(Host.Find(Content + "Pack3/Level17"));

        Click(Content + "Pack2/Pack2");
        screen = Host.Screen();
        Assert.Contains(Content + "Pack2/Level9/ButtonPlay  sprite=level_again", screen);
        // Level11 is the next level to play; Level12 beyond it shows no play button, and clicking
        // its row brings the locked tip.
        Assert.Contains(Content + "Pack2/Level11/ButtonPlay  [button]", screen);
        Assert.DoesNotContain(Content + "Pack2/Level12/ButtonPlay", screen);
        Click(Content + "Pack2/Level12");
        Assert.Contains("Canvas/Windows/Tip/Text  \"This level is locked.\"", Host.Screen());

        Click(Content + "Pack1/Pack1");
        // Opening pack 1 folds pack 2, and clicking an open pack's header folds it again.
        Assert.Null(Host.Find(Content + "Pack2/Level9"));
        Assert.NotNull(Host.Find(Content + "Pack1/Level1"));
        Click(Content + "Pack1/Pack1");
        Assert.Null(Host.Find(Content + "Pack1/Level1"));

        Click(Content + "Pack2/Pack2");
        Click(Content + "Pack2/Level10/ButtonPlay");
        Host.Wait(1);
        Assert.Contains("Canvas/Play/PanelHeader/TextTitle  \"Level 10\"", Host.Screen());
        // The chapter list still exists once play starts, only inactive, so activeSelf is read
        // instead of a null check.
        Assert.False(Host.Find("Canvas/Pack").activeSelf);
    }

    [Fact]
    public void PauseMenuResumesOpensSettingsAndGoesHome()
    {
        StartInPackTwo();
        Click("Canvas/Windows/PlaySetting/ButtonBack");
        Assert.Null(Host.Find("Canvas/Windows/PlaySetting"));
        Assert.True(Host.Find("Canvas/Play").activeSelf);

        Click("Canvas/Play/PanelHeader/ButtonSetting");
        Click("Canvas/Windows/PlaySetting/ButtonSetting");
        Assert.Null(Host.Find("Canvas/Windows/PlaySetting"));
        Assert.NotNull(Host.Find("Canvas/Windows/Setting"));
        Click("Canvas/Windows/Setting/ButtonClose");

        Click("Canvas/Play/PanelHeader/ButtonSetting");
        int ads = MobileAds.Shown.Count(s => s == "interstitial");
        Click("Canvas/Windows/PlaySetting/ButtonLogin");
        Host.Wait(1);
        Assert.Null(Host.Find("Canvas/Windows/PlaySetting"));
        Assert.True(Host.Find("Canvas/Login").activeSelf);
        Assert.False(Host.Find("Canvas/Play").activeSelf);
        Assert.Equal(ads + 1, MobileAds.Shown.Count(s => s == "interstitial"));
    }

    [Fact]
    public void PauseMenuShowsNoAdBelowItsRateOrAfterNoAds()
    {
        Start();
        Click("Canvas/Login/ButtonPlay");
        Host.Wait(1);
        Click("Canvas/Play/PanelHeader/ButtonSetting");
        Click("Canvas/Windows/PlaySetting/ButtonLogin");
        Save.finishLevelsCount = 3;
        Save.noAds = true;
        Click("Canvas/Login/ButtonPlay");
        Host.Wait(1);
        Click("Canvas/Play/PanelHeader/ButtonSetting");
        Click("Canvas/Windows/PlaySetting/ButtonPack");
        Host.Wait(1);
        Assert.True(Host.Find("Canvas/Pack").activeSelf);
        // The whole list is searched, so this covers both trips: the first one home and the later
        // one to the chapters after finishLevelsCount 3 and noAds are set.
        Assert.DoesNotContain("interstitial", MobileAds.Shown);
    }

    [Fact]
    public void ExchangeOpensSkinAndBackReturnsToPlay()
    {
        StartInPackTwo();
        Click("Canvas/Windows/PlaySetting/ButtonExchange");
        Host.Wait(1);
        Assert.Contains("Canvas/Skin/TextTitle  \"Themes\"", Host.Screen());
        Assert.Null(Host.Find("Canvas/Windows/PlaySetting"));
        // Classic play leaves the comeway key unset; the daily test below expects it to read
        // daily.
        Assert.False(PlayerPrefs.HasKey("comeway"));

        Click("Canvas/Skin/ButtonBack");
        Host.Wait(1);
        Assert.False(Host.Find("Canvas/Skin").activeSelf);
        Assert.Contains("Canvas/Play/PanelHeader/TextTitle  \"Level 11\"", Host.Screen());
    }

    [Fact]
    public void InDailyPlayThePauseMenuLeadsToDailyHomeAndSkinBack()
    {
        Start();
        Save.finishLevelsCount = 6;
        Save.dailyChallengeAlert = 1;
        GameManager.Instance.Save();
        Restart();
        Click("Canvas/Login/ButtonDaily");
        Click("Canvas/Daily/Daily/ButtonPlay");
        Click("Canvas/Daily/DailyPlay/PanelHeader/ButtonSetting");
        Assert.Contains("Canvas/Windows/PlaySetting/ButtonPack/Text  \"Daily\"", Host.Screen());
        Click("Canvas/Windows/PlaySetting/ButtonPack");
        Assert.Null(Host.Find("Canvas/Windows/PlaySetting"));
        Assert.Null(Host.Find("Canvas/Daily/DailyPlay"));
        Assert.NotNull(Host.Find("Canvas/Daily/Daily"));

        Click("Canvas/Daily/Daily/ButtonPlay");
        Click("Canvas/Daily/DailyPlay/PanelHeader/ButtonSetting");
        Click("Canvas/Windows/PlaySetting/ButtonExchange");
        Host.Wait(1);
        Assert.Equal("daily", PlayerPrefs.GetString("comeway"));
        Assert.Null(Host.Find("Canvas/Daily/DailyPlay"));
        Click("Canvas/Skin/ButtonBack");
        Host.Wait(1);
        Assert.False(Host.Find("Canvas/Skin").activeSelf);
        // Coming back from the themes screen rebuilds daily play, with its schedule at 1/5.
        Assert.Contains("Canvas/Daily/DailyPlay/PanelHeader/TextSchedule  \"1/5\"", Host.Screen());

        Click("Canvas/Daily/DailyPlay/PanelHeader/ButtonSetting");
        Click("Canvas/Windows/PlaySetting/ButtonLogin");
        Host.Wait(1);
        Assert.Null(Host.Find("Canvas/Daily/DailyPlay"));
        Assert.True(Host.Find("Canvas/Login").activeSelf);
    }
}
