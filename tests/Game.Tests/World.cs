using System;
using System.IO;
using UnityEngine;

/// <summary>A fresh device for each test: an empty data folder and a cleared engine.</summary>
public static class World
{
    public static string NewDevice()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA", dir);
        Environment.SetEnvironmentVariable("GAME_SERVER", null);
        Host.Reset();
        return dir;
    }
}
