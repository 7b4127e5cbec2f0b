/*
 * On Awake it chooses which level to open, hands it to the play manager, and plays a sound. It
 * then shows a curtain whose callback moves the view forward to the play screen. If a finished
 * level is recorded and not every level is done, the next level is found by adding 1 to the
 * numeric ids. Otherwise play starts at pack 1, level 1. It needs PlayNewConfigManager.Instance to
 * have built packsData already.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayNewGameManager : MonoBehaviour
{
    public PlayNewPlayManager playManager;

    void Awake()
    {
        var gameSaved = GameManager.Instance.gameSaved;
        PlayNewLevelData levelData;
        // 记录完成关卡
        if (gameSaved.playNewFinishedLevelId != string.Empty && gameSaved.playNewTotalLevelsCount > gameSaved.playNewFinishLevelsCount)
        {
            string themeId = gameSaved.playNewFinishedPackId;
            string levelId = gameSaved.playNewFinishedLevelId;
            var themeInfo = PlayNewConfigManager.Instance.GetPackData(themeId);
            levelData = PlayNewConfigManager.Instance.GetLevelData(themeId, levelId);
            // 完成本包
            if (gameSaved.playNewLevelProgressInPacks[levelData.packIndex - 1] == themeInfo.levelsData.Count)
            {
                // When saved progress equals the pack's level count, both ids are raised by 1;
                // theme "2" with level "20" looks up theme "3", level "21".
                levelData = PlayNewConfigManager.Instance.GetLevelData((int.Parse(themeId) + 1).ToString(), (int.Parse(levelId) + 1).ToString());
            }
            // 未完成本包
            else
            {
                // Otherwise it stays in the pack and takes the next level id, so "7" becomes "8".
                levelData = PlayNewConfigManager.Instance.GetLevelData(themeId, (int.Parse(levelId) + 1).ToString());
            }
        }
        else
        {
            levelData = PlayNewConfigManager.Instance.GetLevelDataByIndex(1, 1);
        }
        AudioManager.Instance.Play(AudioType.EFFECT, "skipButton");
        playManager.playNewLevelData = levelData;
        CutscenesManager.Instance.ShowCurtain(() =>
        {
            ViewTransition.Instance.ForwardTo(playManager.transform as RectTransform);
        });
        // currentView is set right away, while ForwardTo runs only later, inside the curtain
        // callback.
        ViewTransition.Instance.currentView = playManager.transform as RectTransform;
    }
}
