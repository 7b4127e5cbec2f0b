using UnityEngine;

/// <summary>
/// Shares its name with UnityEngine.AudioType; in files that import UnityEngine, the bare name
/// still resolves to this global type.
/// </summary>
public enum AudioType
{
    MUSIC,//背景音乐
    EFFECT//特效音乐
}
