using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The start: plays the engine's part for the first scenes. It loads the splash screen, waits for the
/// main menu, clicks Play and waits for the level select, printing what the game asked for.
/// </summary>
public static class Program
{
    public static int Main()
    {
        Engine.Reset();
        Engine.Scene("SplashScreen", Scenes.SplashScreen);
        MainMenuController menu = null;
        Engine.Scene("MainMenu", () => menu = Scenes.MainMenu());
        var passed = new List<string>();

        Application.LoadLevel("SplashScreen");
        for (int frame = 0; frame < 60 * 20 && Application.loadedLevelName != "LevelSelect"; frame++)
        {
            string before = Application.loadedLevelName;
            Engine.Step();
            if (Application.loadedLevelName != before) passed.Add(Application.loadedLevelName);
            // The menu's buttons are in place 1.4 s after it loads; then the player taps Play.
            if (Application.loadedLevelName == "MainMenu" && menu != null && Time.realtimeSinceStartup > 5f)
            {
                Console.WriteLine("[click] Play");
                Engine.Click(menu.PlayButton.gameObject);
                menu = null;
            }
        }

        Console.WriteLine("Scenes: " + string.Join(", ", passed));
        Console.WriteLine("Sounds: " + string.Join(", ", Engine.Sounds));
        Console.WriteLine("Links: " + string.Join(", ", Engine.Urls));
        bool ok = Application.loadedLevelName == "LevelSelect" && Engine.Errors.Count == 0;
        Console.WriteLine(ok ? "Start: OK" : "Start: FAILED");
        return ok ? 0 : 1;
    }
}
