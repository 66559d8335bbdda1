// The start: `dotnet run --project example -- [main|old|photon|fbtest]` builds that scene set and runs the host loop.
using System;
using UnityEngine;

/// <summary>
/// Only the first argument picks the scene set, and an empty argument list picks "main"; any
/// further arguments are ignored.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "main";
        switch (scene)
        {
            case "main":
                MainScene.Register();
                break;
            case "old":
                OldScene.Register();
                break;
            case "photon":
                PhotonScenes.Register();
                break;
            case "fbtest":
                FacebookTestScene.Register();
                break;
            default:
                // An unknown name ends with status 1 before any scene loads or the host loop
                // starts.
                Console.Error.WriteLine("unknown scene '" + scene + "': use main, old, photon or fbtest");
                return 1;
        }
        // Scene "0" loads only after the chosen set has registered its scenes; the host loop then
        // reads standard input until it returns.
        Engine.LoadScene("0");
        Host.Run(Console.In);
        Console.Out.Flush();
        // Output is flushed before Environment.Exit ends the process with status 0, so the return
        // below is never reached.
        Environment.Exit(0);
        return 0;
    }
}
