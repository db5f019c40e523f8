/*
 * Example host: does the engine's part. It makes the scene object that carries ClientMain, sets
 * its inspector fields as the scene does, and steps frames of 1/30 s until the game asks to quit
 * or, when a number of seconds is given as the first argument, until that much game time has
 * passed. Run it with the repository root as the current directory (the tables under Assets/).
 */
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    private const float FRAME_TIME = 1f / 30f;

    public static int Main(string[] args)
    {
        double seconds = double.PositiveInfinity;
        if (args.Length > 0 && !double.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
        {
            Console.Error.WriteLine("usage: Host [seconds]");
            return 1;
        }

        GameObject scene = new GameObject("ClientMain");
        ClientMain client = scene.AddComponent<ClientMain>();
        client.Version = "0.0.1";
        client.BrushMonster = true;
        client.UseLocalStaticdata = true;
        client.QuickReliceUp = false;
        client.QuickUse = false;
        client.SdkType = eSDKType.GooglePlay;

        double elapsed = 0;
        while (!EngineHost.QuitRequested && elapsed < seconds)
        {
            EngineHost.Step(FRAME_TIME);
            elapsed += FRAME_TIME;
        }
        return 0;
    }
}
