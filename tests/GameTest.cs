using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a reset engine with a fresh data folder, and the game server stand-in
/// on this machine, as the Player joins them.
/// </summary>
public abstract class GameTest : IDisposable
{
    private static string api;
    protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "wordgame-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Host.Reset();
        Application.persistentDataPath = dataDir;
        GameServer.GameServerHost.Version = "1.1.0";
        if (api == null)
        {
            api = GameServer.GameServerHost.Start();
        }
        RequestConfig.HOST = api;
    }

    /// <summary>Loads the scene as the Player does and lets a second of frames run.</summary>
    protected void Start(string scene = "Game")
    {
        SceneManager.LoadScene(scene);
        Host.Wait(1);
    }

    /// <summary>A new run of the program on the same data folder.</summary>
    protected void Restart()
    {
        Assert.Empty(Host.exceptions);
        Host.Reset();
        Application.persistentDataPath = dataDir;
        Start();
    }

    protected void Click(string path)
    {
        Host.Click(path);
        Host.Wait(1);
    }

    protected static GameSave Save { get { return GameManager.Instance.gameSaved; } }

    /// <summary>Nothing the game ran may have thrown.</summary>
    public void Dispose()
    {
        Assert.Empty(Host.exceptions);
        Host.Reset();
        if (Directory.Exists(dataDir)) Directory.Delete(dataDir, true);
    }
}
