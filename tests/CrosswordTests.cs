/*
 * Drives the crossword mode end to end through Host, which clicks and drags UI paths, runs frames
 * and dumps the screen as text lines, then checks that dump and the GameSave behind it.
 * OpenCrossword and Start load the scene and create GameManager, so tests do one of them before
 * touching Save. SetProgress writes crossword progress into the save and restarts, so the next run
 * loads it the way a returning player would. Swipe turns a word into a drag over wheel tiles, and
 * Tiles and Shown read cells of the grid back from the dump.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CrosswordTests : GameTest
{
    /// <summary>Opens the crossword scene from the home button and lets the curtain finish.</summary>
    private void OpenCrossword()
    {
        Start();
        Click("Canvas/Login/ButtonPlayNew");
        Host.Wait(1);
    }

    /// <summary>Swipes a word over the wheel, whose tiles hold the level's letters in order.</summary>
    private static void Swipe(string letters, string word)
    {
        // Marks tiles already taken, so a repeated letter maps to a different tile each time.
        var used = new bool[letters.Length];
        var paths = word.Select(ch =>
        {
            // Picks the lowest free tile with that letter; for "cat" and "act" this gives Letter1,
            // Letter0, Letter2. LINQ First throws if no tile with that letter is left.
            int i = Enumerable.Range(0, letters.Length).First(k => letters[k] == ch && !used[k]);
            used[i] = true;
            return "Canvas/Play/Letters/Letter" + i;
        }).ToArray();
        Host.Drag(paths);
    }

    private static string[] Tiles(string word)
    {
        // The trailing slash keeps "at" from also matching lines under "ate". The tests read the
        // number of play_word_bg lines under a word as the number of cells it draws.
        return Host.Screen().Split('\n').Where(l => l.StartsWith("Canvas/Play/Words/" + word + "/") && l.Contains("play_word_bg")).ToArray();
    }

    private static bool Shown(string tile)
    {
        // A cell counts as revealed when its ImageLetter line carries a sprite in the dump.
        return Host.Screen().Contains("Canvas/Play/Words/" + tile + "/ImageLetter  sprite=");
    }

    private void SetProgress(string finishedLevel, int[] packs)
    {
        // Levels above 100003 belong to the second pack: "100005" gives "10001" and "100002" gives
        // "10000".
        Save.playNewFinishedPackId = int.Parse(finishedLevel) > 100003 ? "10001" : "10000";
        Save.playNewFinishedLevelId = finishedLevel;
        Save.playNewLevelProgressInPacks = packs;
        // The finished count is the sum of the pack slots, so { 3, 2 } gives 5.
        Save.playNewFinishLevelsCount = packs.Sum();
        GameManager.Instance.Save();
        // The restart reloads the saved data and first asserts that nothing has thrown so far.
        Restart();
    }

    [Fact]
    public void CrosswordButtonOpensFirstLevelWithSharedCellsDrawnOnce()
    {
        OpenCrossword();
        Assert.Contains("Canvas/Play/PanelHeader/TextTitle  \"Level 1\"", Host.Screen());
        // cat across and act down share the cell of their c: five cells, not six.
        Assert.Equal(2, Tiles("cat").Length);
        Assert.Equal(3, Tiles("act").Length);
        Assert.False(Shown("act/c"));

        // A word rebuilt in place keeps its word and lays new tiles that stay.
        Host.Find("Canvas/Play/Words/cat").GetComponent<PlayNewWordManager>().CreateWordLetter();
        Host.Wait(1);
        // The count rising from 2 to 3 shows that the rebuilt word also lays the cell it shares
        // with act.
        Assert.Equal(3, Tiles("cat").Length);
    }

    [Fact]
    public void AHintThatRevealsTheLastLetterSpellsTheWordOnce()
    {
        Start();
        // 50 gold pays for two hints at 25 each, the price that the hint test shows as 325
        // dropping to 300.
        Save.gold = 50;
        Click("Canvas/Login/ButtonPlayNew");
        Host.Wait(1);
        Swipe("cat", "act");
        Click("Canvas/Play/PanelBottom/ButtonHint");
        Click("Canvas/Play/PanelBottom/ButtonHint");
        Assert.Null(Host.Find("Canvas/Windows/Tip"));
        // One flag per word of level 1; both are set, so cat was completed by hints and not by a
        // swipe.
        Assert.Equal(new[] { 1, 1 }, Save.playNewWords["100001"]);
    }

    [Fact]
    public void WithNoAdAnywhereTheFreeGiftRetriesTheInterstitialOnlyAfterItsCountdown()
    {
        MobileAds.NoFill = true;
        Vungle.NoFill = true;
        OpenCrossword();
        Click("Canvas/Play/ButtonVideo");
        // The wait runs past the countdown, so the next click may try the interstitial again.
        Host.Wait(10);
        Click("Canvas/Play/ButtonVideo");
        Click("Canvas/Play/ButtonVideo");
        Assert.True(Host.Find("Canvas/Play/ButtonVideo/Image").activeSelf);
        // Two tries: the first click and the first click after the wait. The immediate third click
        // adds none.
        Assert.Equal(2, ADManager.Instance.adSaved.insertData[ADPosition.playNewFreeGift]);
    }

    [Fact]
    public void SpellingRevealsCrossingsPaysCombosAndContinuesToTheNextLevel()
    {
        OpenCrossword();
        Swipe("cat", "act");
        Host.Wait(1);
        // act's a is not the shared cell, so cat's own a stays hidden.
        Assert.True(Shown("act/a") && Shown("cat/a") == false);
        Swipe("cat", "cat");
        Assert.Equal("+1", Host.Find("Canvas/Play/continuityReward/TextNum").GetComponent<Text>().text);
        // The first word of a streak pays a combo of 1.
        Assert.Equal(1, Save.gold);
        Host.Wait(3);
        Click("Canvas/Windows/Win/ButtonContinue");
        Host.Wait(1);
        Assert.Contains("\"Level 2\"", Host.Screen());

        // tea, at and ate cross every cell of eat, so eat counts as spelled and the level is won
        // once: combos 1, 2 and 3, and level 3 comes next.
        Swipe("tea", "tea");
        Swipe("tea", "at");
        Swipe("tea", "ate");
        Assert.Equal(new[] { 1, 1, 1, 1 }, Save.playNewWords["100002"]);
        // The 1 coin kept from level 1, then combos 1, 2 and 3 for the three swiped words.
        Assert.Equal(1 + 1 + 2 + 3, Save.gold);
        Host.Wait(3);
        Click("Canvas/Windows/Win/ButtonContinue");
        Host.Wait(1);
        Assert.Contains("\"Level 3\"", Host.Screen());
        Assert.Equal(2, Save.playNewFinishLevelsCount);
    }

    [Fact]
    public void BonusWordsAndProgressAreSavedAndRestored()
    {
        Start();
        // A saved slot for a pack the config no longer has is dropped.
        SetProgress("100002", new[] { 2, 0, 0 });
        Click("Canvas/Login/ButtonPlayNew");
        Host.Wait(1);
        // With two slots kept, the third saved slot was dropped when the mode opened.
        Assert.Equal(new[] { 2, 0 }, Save.playNewLevelProgressInPacks);
        Swipe("stop", "opt");
        Swipe("stop", "top");
        Assert.Contains("opt", Save.playNewExtraWord);
        // opt is kept only as a bonus word, while top sets the flag of the level's third word.
        Assert.Equal(new[] { 0, 0, 1, 0 }, Save.playNewWords["100003"]);

        Restart();
        Click("Canvas/Login/ButtonPlayNew");
        Host.Wait(2);
        // After the restart, the cells of top are redrawn from the saved flags.
        Assert.True(Shown("top/o") && Shown("top/p"));
        Assert.False(Shown("spot/s"));
    }

    [Fact]
    public void HintAndSuperHintRevealCellsAndWithoutGoldLeadToCoinSourcesShopAndVideo()
    {
        Start();
        Save.gold = 325;
        Save.finishLevelsCount = 9;
        SetProgress("100002", new[] { 2, 0 });
        Click("Canvas/Login/ButtonPlayNew");
        Host.Wait(1);

        // The hint opens the first cell of the first unspelled word (stop's s), in pots too.
        Click("Canvas/Play/PanelBottom/ButtonHint");
        Host.Wait(1);
        // One hint costs 25.
        Assert.Equal(300, Save.gold);
        Assert.True(Shown("pots/s"));

        // The super hint costs 300 and opens the next cell of every unspelled word.
        Click("Canvas/Play/PanelBottom/ButtonSuperHint");
        Host.Wait(1);
        // The super hint takes the remaining 300.
        Assert.Equal(0, Save.gold);
        Assert.True(Shown("top/t") && Shown("pots/p") && Shown("spot/s"));

        // Without gold: coin sources, whose close offers the shop, whose close offers a video.
        Click("Canvas/Play/PanelBottom/ButtonHint");
        Click("Canvas/Windows/CoinSource/ButtonClose");
        Click("Canvas/Windows/Shop/ButtonClose");
        Click("Canvas/Windows/Alert/ButtonSure");
        Host.Wait(1);
        // The video accepted from the alert adds 50 gold to an empty purse.
        Assert.Equal(50, Save.gold);
        Assert.Equal(1, AdSavedManager.Instance.adSaved.hintVideoAds["3"]);
    }

    [Fact]
    public void ChaptersFromThePauseMenuListPacksAndLevelsWithTheirLocks()
    {
        Start();
        // Finished level 100001 is in the first pack, so its count is 1 and the second pack stays
        // locked.
        SetProgress("100001", new[] { 1, 0 });
        Click("Canvas/Login/ButtonPlayNew");
        Host.Wait(1);
        Click("Canvas/Play/PanelHeader/ButtonSetting");
        Click("Canvas/Windows/PlaySetting/ButtonPack");
        string screen = Host.Screen();
        Assert.Contains("Pack1/Pack1/TextState  \"Finished\\n1/3\"", screen);
        Assert.Contains("Pack2/Pack2/ImageLock", screen);

        Click("Canvas/Pack/Scroll/Content/Pack2/Pack2");
        Assert.Contains("\"This chapter is locked.\"", Host.Screen());
        Click("Canvas/Pack/Scroll/Content/Pack1/Pack1");
        // Level 1 is done, level 2 is next, level 3 is locked.
        Assert.Contains("Pack1/Level 2/Button  [button]", Host.Screen());
        // A locked level row has no Button line in the dump, and a click on the row gives only a
        // tip.
        Assert.DoesNotContain("Pack1/Level 3/Button", Host.Screen());
        Click("Canvas/Pack/Scroll/Content/Pack1/Level 3");
        Assert.Contains("\"This level is locked.\"", Host.Screen());

        Click("Canvas/Pack/Scroll/Content/Pack1/Level 1/Button");
        Host.Wait(1);
        Assert.Contains("Canvas/Play/PanelHeader/TextTitle  \"Level 1\"", Host.Screen());
        // Replaying a finished level starts it fresh: cat's t is hidden and act still has three
        // cells.
        Assert.True(Shown("cat/t") == false && Tiles("act").Length == 3);

        Click("Canvas/Play/PanelHeader/ButtonSetting");
        Click("Canvas/Windows/PlaySetting/ButtonPack");
        Click("Canvas/Pack/PanelHeader/ButtonLogin");
        Assert.NotNull(Host.Find("Canvas/Login/ButtonPlayNew"));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void AfterTheLastLevelFinishedLevelPaysTheEffectOnceAndGoesHome()
    {
        Start();
        // Five finished levels over two packs, so level 6 opens, the last level this test plays.
        SetProgress("100005", new[] { 3, 2 });
        Click("Canvas/Login/ButtonPlayNew");
        Host.Wait(1);
        Assert.Contains("\"Level 6\"", Host.Screen());
        foreach (string word in new[] { "smile", "slime", "mile", "lime", "isle" })
        {
            Swipe("smile", word);
        }
        Host.Wait(3);
        Click("Canvas/Windows/Win/ButtonContinue");
        Host.Wait(1);
        Assert.Equal(6, Save.playNewFinishLevelsCount);

        Host.Click("Canvas/Windows/FinishedLevel/ButtonTry");
        // Host.Click runs no frames in between, so both taps land before the window reacts.
        Host.Click("Canvas/Windows/FinishedLevel/ButtonTry");
        Host.Wait(0.1f);
        // One effect: a single first coin, not one per tap.
        Transform windows = Host.Find("Canvas/Windows").transform;
        // The effect adds coin objects under Canvas/Windows, and a second run would add a second
        // coin0.
        Assert.Equal(1, Enumerable.Range(0, windows.childCount).Count(i => windows.GetChild(i).name == "coin0"));
        Host.Wait(3);
        Assert.NotNull(Host.Find("Canvas/Login/ButtonPlayNew"));
        // Going home removes the crossword mode's manager object.
        Assert.Null(Host.Find("PlayNewGameManager"));
        Assert.Empty(Host.exceptions);
    }
}
