/*
 * Plays background music and sound effects through two AudioSources, loading each clip by name
 * from Resources. Play returns early when the saved setting for that kind of sound is off, when
 * musicVolume is 0, or when the requested music is already curMusicName. Stop clears the clip and,
 * for music, that name.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {
    private GameManager gameManager;

    public AudioSource audioSourceEffect;

    public AudioSource audioSourceMusic;

    public string curMusicName;

    public int musicVolume;

    public static AudioManager Instance;

    void Awake() {
        Instance = this;
        // Reads GameManager.Instance, which creates the GameManager if none exists yet.
        gameManager = GameManager.Instance;
        musicVolume = 100;
    }

    /// <param name="type"> 0:背景音乐 1：音效 </param>
    public void Play(AudioType type, string name) {
        Play(type, name, false);
    }

    /// <param name="type">0背景 1音效</param>
    public void Play(AudioType type, string name, bool loop) {
        if ((!gameManager.gameSaved.musicOn && type == AudioType.MUSIC) ||
            (!gameManager.gameSaved.soundEffectOn && type == AudioType.EFFECT)) {
            return;
        }

        if (musicVolume == 0) { return; }
        // Asking for the track already playing is ignored, so the music does not restart from the
        // beginning.
        if (name == curMusicName && type == AudioType.MUSIC) { return; }
        string path = AudioClipName.AUDIO_PATH + name;
        // All effects share one AudioSource, so starting an effect stops one that is still
        // playing.
        AudioSource audioSource = type == AudioType.MUSIC ? audioSourceMusic : audioSourceEffect;
        audioSource.clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
        // musicVolume is a percent: 100 gives 1.0 and 50 gives 0.5.
        audioSource.volume = musicVolume / 100f;
        audioSource.pitch = 1;
        audioSource.loop = loop;
        audioSource.Play();
        if (type == AudioType.MUSIC) {
            curMusicName = name;
        }
    }

    /// <summary>
    /// 停止播放
    /// </summary>
    public void Stop(AudioType type, string name = "") {
        AudioSource audioSource = type == AudioType.MUSIC ? audioSourceMusic : audioSourceEffect;
        audioSource.clip = null;
        audioSource.Stop();
        // Cleared only when the music stops, so the next Play of the current BGM restarts it.
        if (type == AudioType.MUSIC) {
            curMusicName = string.Empty;
        }
    }
}
