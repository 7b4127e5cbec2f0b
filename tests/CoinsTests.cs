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
    }
}
