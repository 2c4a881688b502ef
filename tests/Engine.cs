using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh launch on the engine stand-in: no saved settings, the example's
/// scenes, the given platform, and the printed lines kept for reading.
/// </summary>
public abstract class Engine : IDisposable
{
    private readonly StringWriter output = new StringWriter();
    private readonly TextWriter console = Console.Out;

    protected Engine()
    {
        Host.Quit();
        PlayerPrefs.DeleteAll();
        Scenes.Register();
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Host.Quit();
    }

    protected string Printed
    {
        get { return output.ToString(); }
    }

    protected static void Play(float seconds)
    {
        Host.Run(seconds);
    }

    /// <summary>
    /// The menu, then a round of GamePlayScene1 past its loading text.
    /// </summary>
    protected static void StartRound(RuntimePlatform platform)
    {
        Application.platform = platform;
        Host.Start("MainMenuScene");
        Play(1.5f);
        Controller.SharedController().StartGamePlay(1);
        Play(7.5f);
    }

    protected static GoatController Goat
    {
        get { return GoatController.SharedController(); }
    }

    protected static GameController Game
    {
        get { return GameController.SharedController(); }
    }
}
