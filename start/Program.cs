// The start: composes the game's scenes, boots the first one and hands the device to the console.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        LocalServer.StartUnlessSet();
        UnityEngine.Host.LogReceived += GameConsole.Print;
        Composition.Register();
        UnityEngine.Host.Boot(Composition.FirstScene);
        new GameConsole(Console.In, Console.Out).Run();
        UnityEngine.PlayerPrefs.Save();
        return 0;
    }
}
