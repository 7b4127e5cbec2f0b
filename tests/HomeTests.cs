/*
 * Drives the game from its home screen through the settings window and checks the results on
 * screen, in Save and in the recorded URLs, ads and shares. Restart shows what persists between
 * runs. SaveFinishedLevels writes pack progress and restarts, so the two resume tests begin with
 * sixteen finished levels before the app is brought back from pause.
 */
using System.Linq;
using GoogleMobileAds.Api;
using LitJson;
using UnityEngine;
using Xunit;

public class HomeTests : GameTest
{
    [Fact]
    public void StartShowsHomeWithGoldAndKeepsTheServersUid()
    {
        Start();
        string screen = Host.Screen();
        Assert.Contains("Canvas/Login/ButtonCoin/Text  \"0\"", screen);
        Assert.Contains("Canvas/Login/ButtonPlay  [button]", screen);
        // The uid comes from the server during Start; it must parse as a positive integer, and the
        // second run must reuse it rather than ask for a new one.
        string uid = Save.uid;
        Assert.True(int.Parse(uid) > 0);

        Restart();
        Assert.Equal(uid, Save.uid);
    }

    [Fact]
    public void UpdateAlertShowsOnceForANewerServerVersion()
    {
        // Set before Start so the version check made at startup sees the newer server version.
        GameServer.GameServerHost.Version = "1.2.0";
        Start();
        Assert.Contains("Canvas/Windows/Alert/TextTitle", Host.Screen());
        Click("Canvas/Windows/Alert/ButtonSure");
        Assert.Null(Host.Find("Canvas/Windows/Alert"));
        // Accepting the alert opens the store page and records the server version in Save, which
        // is why the next Restart shows no alert.
        Assert.Contains("market://details?id=YOUR_APP_ID", Application.openedURLs.Last());
        Assert.Equal("1.2.0", Save.version);

        Restart();
        Assert.Null(Host.Find("Canvas/Windows/Alert"));

        // Versions compare by number: 1.10.0 is newer than 1.2.0.
        GameServer.GameServerHost.Version = "1.10.0";
        Restart();
        Assert.NotNull(Host.Find("Canvas/Windows/Alert"));
    }

    [Fact]
    public void SettingsTogglesMusicAndLanguage()
    {
        Start();
        Click("Canvas/Login/ButtonSetting");
        AudioSource music = AudioManager.Instance.audioSourceMusic;
        Assert.True(music.isPlaying);
        // Both toggles start on, so one tap each turns music and sound effects off; the music
        // source stops at once.
        Click("Canvas/Windows/Setting/PanelMusic/Toggle");
        Click("Canvas/Windows/Setting/PanelEffect/Toggle");
        Assert.False(music.isPlaying);
        Assert.False(Save.musicOn);
        Assert.False(Save.soundEffectOn);

        // The English title is kept so the language button can be checked as a two-state switch:
        // the first tap selects lzh_tw and changes the title, and the second brings the same text
        // back.
        string english = Host.Find("Canvas/Windows/Setting/TextTitle").GetComponent<UnityEngine.UI.Text>().text;
        Click("Canvas/Windows/Setting/PanelLanguage/ButtonLanguage");
        Assert.Equal("lzh_tw", Save.language);
        Assert.NotEqual(english, Host.Find("Canvas/Windows/Setting/TextTitle").GetComponent<UnityEngine.UI.Text>().text);
        Click("Canvas/Windows/Setting/PanelLanguage/ButtonLanguage");
        Assert.Equal(english, Host.Find("Canvas/Windows/Setting/TextTitle").GetComponent<UnityEngine.UI.Text>().text);

        Restart();
        Click("Canvas/Login/ButtonSetting");
        // After a restart the toggle is built from the saved off state, the music stays silent,
        // and one tap turns it back on.
        Assert.False(Host.Find("Canvas/Windows/Setting/PanelMusic/Toggle").GetComponent<UnityEngine.UI.Toggle>().isOn);
        Assert.False(AudioManager.Instance.audioSourceMusic.isPlaying);
        Click("Canvas/Windows/Setting/PanelMusic/Toggle");
        Assert.True(AudioManager.Instance.audioSourceMusic.isPlaying);
    }

    [Fact]
    public void RateAndLikePayGoldByTheirRules()
    {
        Start();
        Click("Canvas/Login/ButtonSetting");
        for (int i = 0; i < 7; i++)
        {
            Click("Canvas/Windows/Setting/PanelBottom/ButtonRate");
        }
        // The first tap of the day records it; the next five pay 5 each; the seventh pays nothing.
        Assert.Equal(25, Save.gold);
        for (int i = 0; i < 5; i++)
        {
            Click("Canvas/Windows/Setting/PanelBottom/ButtonLike");
        }
        // The five Like taps together add 200 to the 25 from rating, and the home coin label
        // follows the saved gold.
        Assert.Equal(225, Save.gold);
        Assert.Contains("Canvas/Login/ButtonCoin/Text  \"225\"", Host.Screen());
    }

    [Fact]
    public void PrivacyPolicyContactAndShare()
    {
        Start();
        Click("Canvas/Login/ButtonSetting");
        Click("Canvas/Windows/Setting/PanelBottom/ButtonPrivacyPolicy");
        Assert.NotNull(Host.Find("Canvas/Windows/PrivacyPolicy"));
        Click("Canvas/Windows/PrivacyPolicy/ButtonClose");
        Assert.Null(Host.Find("Canvas/Windows/PrivacyPolicy"));

        Click("Canvas/Windows/Setting/PanelBottom/ButtonContact");
        Assert.StartsWith("mailto:tomail?subject=", Application.openedURLs.Last());
        // The share count is read first because the assertion checks the count grows by one, not
        // its absolute size.
        int shares = Facebook.Unity.FB.Shares.Count;
        Click("Canvas/Windows/Setting/PanelBottom/ButtonShare");
        Assert.Equal(shares + 1, Facebook.Unity.FB.Shares.Count);
        // The shop, opened while the backdrop fades out after the settings closed, fades it back in.
        Host.Click("Canvas/Windows/Setting/ButtonClose");
        // One frame lets the settings close begin its backdrop fade before the shop opens.
        Host.Frame();
        Click("Canvas/Login/ButtonShop");
        Assert.Null(Host.Find("Canvas/Windows/Setting"));
        UnityEngine.UI.Image shadow = WindowManager.Instance.shadowImage;
        // The shop leaves the backdrop active at its full 0.8 alpha rather than faded out.
        Assert.True(shadow.gameObject.activeSelf && shadow.color.a == 0.8f);
    }

    private void SaveFinishedLevels(bool noAds)
    {
        Start();
        // Packs of eight: 8 + 8 + 0 gives the sixteen finished levels asserted after the reload.
        Save.levelProgressInPacks = new[] { 8, 8, 0 };
        Save.noAds = noAds;
        GameManager.Instance.Save();
        Restart();
        Assert.Equal(16, Save.finishLevelsCount);
    }

    [Fact]
    public void ResumeShowsAnInterstitialAfterSixteenLevels()
    {
        SaveFinishedLevels(false);
        int shown = MobileAds.Shown.Count;
        // Passing false resumes the paused app; the one-second wait gives the interstitial time to
        // show.
        Host.Pause(false);
        Host.Wait(1);
        Assert.Equal(shown + 1, MobileAds.Shown.Count);
        // The ad counters are stored as JSON in PlayerPrefs, and one resume adds one to
        // insertTotalCount.
        JsonData ads = JsonMapper.ToObject(PlayerPrefs.GetString("saved_ad_data_key"));
        Assert.Equal(1, (int)ads["insertTotalCount"]);
    }

    [Fact]
    public void ResumeShowsNoAdWithNoAds()
    {
        SaveFinishedLevels(true);
        int shown = MobileAds.Shown.Count;
        Host.Pause(false);
        Host.Wait(1);
        Assert.Equal(shown, MobileAds.Shown.Count);
    }
}
