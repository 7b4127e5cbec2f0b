using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The host's part: sets the data folder, starts the game server stand-in unless --api names
/// another, loads scene Game and hands over to the console (one command a line on standard input).
/// Usage: Player [--data DIR] [--api URL] [--version V]
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string api = null;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--data": Application.persistentDataPath = System.IO.Path.GetFullPath(args[i + 1]); break;
                case "--api": api = args[i + 1]; break;
                case "--version": GameServer.GameServerHost.Version = args[i + 1]; break;
            }
        }
        RequestConfig.HOST = api ?? GameServer.GameServerHost.Start();
        SceneManager.LoadScene("Game");
        Host.Run(Console.In, Console.Out);
        GameServer.GameServerHost.Stop();
    }
}
