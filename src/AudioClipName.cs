/*
 * Names of audio clips kept under the Resources folder, plus two more string tables.
 * AudioManager.Play joins AUDIO_PATH and a name, so "btnClick" loads from "Audio/btnClick".
 */
using UnityEngine;

public class AudioClipName {
    public const string AUDIO_PATH = "Audio/";
    //背景音乐
    public const string LOGIN_BG = "login_bg";

    public const string PLAY_BG = "play_bg";

    //页面滑动音效
    public const string LINE = "line";

    //返回
    public const string BUTTON_CLOSE = "close";

    //skip
    public const string BUTTON_SKIP = "skipButton";

    //按钮点击音效
    public const string BUTTON_CLICK = "btnClick";

    //拼写对
    public const string SPELL_RIGHT = "spellRight";

    //拼写错
    public const string SPELL_WRONG = "spellWrong";

    //提示音效
    public const string HINT = "hint";

    //位置调整
    public const string REFRESH_POSITION = "refreshPosition";

    //完成关卡
    public const string FINISH_LEVEL = "FinishLevel";

    //过场景
    public const string CUTSCENES = "cutscenes";

    //所有字母全为绿色
    public const string CHALLENGECOMPLETE = "challengeComplete";

    //奖励金币
    public const string RECEIVE_COIN = "receiveCoin";

    /// <summary>
    /// Static fields, unlike the constants above, so their contents can be changed at run time.
    /// </summary>
    public static string[] SPELL_TEXT_ANIMATIONS = {"good", "great", "amazing", "excellent", "unbelievable"};

    public static string FIREWORK = "fireword";
}
