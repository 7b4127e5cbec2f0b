/*
 * Plays classic levels through the UI by dragging wheel tiles and reading the answer rows back.
 * Spell turns a word into a drag over matching tiles, and Row renders a row as found letters and
 * dots. PlayAfter writes a save in which the levels up to a given one are won, with every guide
 * flag set and a chosen amount of gold, then restarts into the next level. The tests then check
 * gold from combos, bonus words, hints, super hints and videos, and how progress is saved. Two
 * tests cover sharing a screenshot and nearest-pixel texture scaling.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests : GameTest
{
    /// <summary>Swipes the wheel's tiles that spell the word, each tile once.</summary>
    private static void Spell(string word, bool wait = true)
    {
        Transform letters = Host.Find("Canvas/Play/Letters").transform;
        List<string> paths = new List<string>();
        foreach (char c in word.ToUpper())
        {
            // For each letter, the first active tile showing it that is not yet in the path is
            // used, so a word with a repeated letter takes two different tiles. A letter with no
            // free tile is left out of the drag.
            for (int i = 0; i < letters.childCount; i++)
            {
                Transform tile = letters.GetChild(i);
                string path = Host.PathOf(tile.gameObject);
                if (tile.gameObject.activeSelf && tile.Find("Text").GetComponent<Text>().text == c.ToString() && !paths.Contains(path))
                {
                    paths.Add(path);
                    break;
                }
            }
        }
        Host.Drag(paths.ToArray());
        if (wait) Host.Wait(1);
    }

    /// <summary>Letters shown in a row, '.' for a blank tile.</summary>
    private static string Row(int index)
    {
        Transform row = Host.Find("Canvas/Play/Words/Word" + index).transform;
        string shown = "";
        for (int i = 0; i < row.childCount; i++)
        {
            Transform tile = row.GetChild(i);
            if (!tile.gameObject.activeSelf) continue;
            Image letter = tile.Find("ImageLetter").GetComponent<Image>();
            // A tile counts as found only when its letter image is enabled and has a sprite;
            // inactive tiles are skipped, so a three-letter row with one letter reads "t..".
            shown += letter.enabled && letter.sprite != null ? letter.sprite.name : ".";
        }
        return shown;
    }

    /// <summary>Saves the classic progress as if the levels up to `finished` were won, then opens the next.</summary>
    private void PlayAfter(int finished, int gold = 0)
    {
        Start();
        LevelData level = WordConfigManager.Instance.GetLevelDataByLevelId((100000 + finished).ToString());
        int[] progress = new int[3];
        // Each finished level adds one to its own pack's slot (packIndex is 1-based). Finishing
        // levels 1 to 7, all in the first pack, gives {7, 0, 0}.
        for (int i = 1; i <= finished; i++) progress[WordConfigManager.Instance.GetLevelDataByLevelId((100000 + i).ToString()).packIndex - 1]++;
        Save.levelProgressInPacks = progress;
        Save.finishedLevelId = level.levelId;
        Save.finishedPackId = level.themeId;
        Save.unfinishedLevelId = level.levelId;
        // All guide and alert flags are set so no window covers the board when play opens.
        Save.finishedGuideLevel = "100005";
        Save.superHintGuide = true;
        Save.playNewGuide = 1;
        Save.freeGiftGuide = true;
        Save.dailyChallengeAlert = 1;
        Save.gold = gold;
        GameManager.Instance.Save();
        Restart();
        Click("Canvas/Login/ButtonPlay");
        Host.Wait(1);
    }

    [Fact]
    public void FirstLevelSpellsRowsPaysCombosAndKeepsProgress()
    {
        Start();
        Click("Canvas/Login/ButtonPlay");
        Click("Canvas/Windows/Guide1/ButtonOk");
        Assert.Equal("...", Row(0));
        Assert.Contains("Canvas/Play/Letters/Letter0/Text  \"A\"", Host.Screen());

        Spell("cat");
        Assert.Equal("cat", Row(0));
        // The first answer of level 100001 is saved as found and the second is not; a single
        // answer pays no gold.
        Assert.Equal(new[] { 1, 0 }, Save.words["100001"]);
        Assert.Equal(0, Save.gold);

        Spell("cat");
        Assert.Contains("Canvas/Windows/Tip/Text  \"Already found\"", Host.Screen());
        Host.Wait(2);
        // Without the wait, the spell text is read right after the drag, while it still shows the
        // rejected word in red.
        Spell("tac", false);
        Assert.Equal(Color.red, Host.Find("Canvas/Play/Spell/Text").GetComponent<Text>().color);

        Restart();
        Click("Canvas/Login/ButtonPlay");
        Host.Wait(1);
        Assert.Equal("cat", Row(0));
        Assert.Equal("...", Row(1));
    }

    [Fact]
    public void AnswersInARowPayTheComboAndAWrongWordBreaksIt()
    {
        PlayAfter(5);
        Spell("one");
        Spell("ten");
        // The first answer pays 0, the second 1 and the third 2, giving 3. The last two spells
        // leave gold at 3, which by the test's name means the streak was broken.
        Assert.Equal(1, Save.gold);
        Assert.Contains("Canvas/Play/PanelHeader/ButtonCoin/Text  \"1\"", Host.Screen());
        Spell("toe");
        Assert.Equal(3, Save.gold);
        Spell("eon");
        Spell("net");
        Assert.Equal(3, Save.gold);
    }

    [Fact]
    public void BonusWordsFillTheBoxWhichPaysForFive()
    {
        PlayAfter(6);
        foreach (string word in new[] { "tar", "pat", "apt", "rap" }) Spell(word);
        Spell("tar");
        Assert.Contains("Canvas/Windows/Tip/Text  \"Already found\"", Host.Screen());
        Assert.Equal(new[] { "tar", "pat", "apt", "rap" }, Save.extraWord);
        Host.Wait(2);
        Click("Canvas/Play/PanelHeader/ButtonBox");
        // The box counts bonus words toward five; it shows 4 of 5 before "par" fills it.
        Assert.Contains("\"Collected: 4/5\"", Host.Screen());
        Click("Canvas/Windows/Box/PanelHeader/ButtonClose");
        Spell("par");
        Click("Canvas/Play/PanelHeader/ButtonBox");
        Click("Canvas/Windows/Box/ButtonGet");
        // 1+2+3+4 for the streak of five bonus words, then 20 from the box.
        Assert.Equal(30, Save.gold);
        Assert.Empty(Save.extraWord);
        Click("Canvas/Windows/Box/PanelHeader/ButtonClose");

        Spell("tar");
        Click("Canvas/Play/PanelHeader/ButtonBox");
        Click("Canvas/Windows/Box/ButtonExtra");
        // After the box is emptied, a newly found bonus word is listed first in the extra-word
        // window.
        Assert.Contains("Canvas/Windows/ExtraWord/PanelWords/word0/Text  \"tar\"", Host.Screen());
    }

    [Fact]
    public void HintTakesItsPriceAndRevealsTheFirstHiddenLetter()
    {
        PlayAfter(2, 30);
        Spell("eat");
        Click("Canvas/Play/PanelBottom/ButtonHint");
        // A hint costs 25, so 30 drops to 5 and the first hidden letter of row 1 is shown. The
        // second tap cannot pay, changes nothing, and opens the coin source window.
        Assert.Equal(5, Save.gold);
        Assert.Equal("t..", Row(1));
        Click("Canvas/Play/PanelBottom/ButtonHint");
        Assert.Equal(5, Save.gold);
        Assert.Equal("t..", Row(1));
        Assert.NotNull(Host.Find("Canvas/Windows/CoinSource"));
    }

    [Fact]
    public void LastAnswerWinsOnceAndContinueOpensTheNextPack()
    {
        PlayAfter(7);
        foreach (string word in new[] { "sat", "set", "tea", "east", "seat" }) Spell(word);
        Host.Wait(2);
        Assert.NotNull(Host.Find("Canvas/Windows/Win"));
        // Level 8 finishes the first pack: progress {8, 0, 0}, eight levels in total, and pack
        // 10001 recorded.
        Assert.Equal(new[] { 8, 0, 0 }, Save.levelProgressInPacks);
        Assert.Equal(8, Save.finishLevelsCount);
        Assert.Equal("100008", Save.finishedLevelId);
        Assert.Equal("10001", Save.finishedPackId);

        Click("Canvas/Windows/Win/ButtonContinue");
        Host.Wait(2);
        Assert.Contains("Canvas/Play/PanelHeader/TextTitle  \"Level 9\"", Host.Screen());

        // A replay of level 8, whose next level already has its free super hints.
        PlayManager.Instance.levelData = WordConfigManager.Instance.GetLevelDataByLevelId("100008");
        PlayManager.Instance.ShowEnabled();
        PlayManager.Instance.SendMessage("OnTransitionFinished");
        Host.Wait(1);
        foreach (string word in new[] { "sat", "set", "tea", "east", "seat" }) Spell(word);
        Host.Wait(3);
        Assert.NotNull(Host.Find("Canvas/Windows/Win"));
        // Winning the replay again does not raise the finished count or move the finished level
        // id.
        Assert.Equal(8, Save.finishLevelsCount);
        Assert.Equal("100008", Save.finishedLevelId);
    }

    [Fact]
    public void SuperHintUsesStockThenFreeVideoThenGold()
    {
        PlayAfter(9, 310);
        Save.superHintInventory = 1;
        Save.superHintFreeCount["100010"] = 1;
        Click("Canvas/Play/PanelBottom/ButtonSuperHint");
        Assert.Equal(0, Save.superHintInventory);
        // A super hint shows the first letter of each of the four rows and uses up the one item in
        // stock first.
        Assert.Equal(new[] { "o..", "r..", "r...", "s..." }, Enumerable.Range(0, 4).Select(Row));

        Click("Canvas/Play/PanelBottom/ButtonSuperHint");
        Click("Canvas/Windows/SuperHintFree/ButtonVideo");
        Host.Wait(1);
        // The free count is used next, through the video, and reveals one more letter.
        Assert.Equal(0, Save.superHintFreeCount["100010"]);
        Assert.Equal("or.", Row(0));

        Click("Canvas/Play/PanelBottom/ButtonSuperHint");
        // 300 for the hint; the two rows it completes pay the streak's 1.
        Assert.Equal(11, Save.gold);
        Assert.Equal("ore", Row(0));
        Assert.Equal("ros.", Row(2));
        Click("Canvas/Play/PanelBottom/ButtonSuperHint");
        Assert.Equal(11, Save.gold);
        Assert.NotNull(Host.Find("Canvas/Windows/CoinSource"));
    }

    [Fact]
    public void FreeGiftVideoPaysHundredThenSixty()
    {
        PlayAfter(2);
        // The first free gift video pays 100, and the second, after its wait, pays 60, giving 160.
        Click("Canvas/Play/ButtonVideo");
        Assert.Contains("Canvas/Windows/VideoReward/TextCoinNum  \"+100\"", Host.Screen());
        Click("Canvas/Windows/VideoReward/ButtonClaim");
        Assert.Equal(100, Save.gold);
        Host.Wait(2);
        Click("Canvas/Play/ButtonVideo");
        Click("Canvas/Windows/VideoReward/ButtonClaim");
        Assert.Equal(160, Save.gold);
    }

    [Fact]
    public void ShareWritesAScreenshotAndSharesIt()
    {
        PlayAfter(2);
        int shares = Facebook.Unity.FB.Shares.Count;
        Click("Canvas/Play/PanelDecorate/ButtonFriend");
        // Sharing first writes screencapture.png into the data directory, then adds one Facebook
        // share.
        Assert.True(File.Exists(Path.Combine(dataDir, "screencapture.png")));
        Assert.Equal(shares + 1, Facebook.Unity.FB.Shares.Count);
    }

    [Fact]
    public void ScalePointPicksTheNearestPixel()
    {
        Texture2D texture = new Texture2D(2, 2);
        texture.SetPixels(new[] { Color.red, Color.white, Color.black, Color.gray });
        // Going from 2×2 to 4×4, each source pixel fills a 2×2 block. The first output row repeats
        // red and white twice each, and the last pixel takes the last source colour, gray.
        PlayManager.TextureScalePoint.ScalePoint(texture, 4, 4);
        Color[] pixels = texture.GetPixels();
        Assert.Equal(16, pixels.Length);
        Assert.Equal(new[] { Color.red, Color.red, Color.white, Color.white }, pixels.Take(4));
        Assert.Equal(Color.gray, pixels[15]);
    }
}
