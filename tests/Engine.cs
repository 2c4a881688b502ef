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

    protected static void OpenMenu(RuntimePlatform platform)
    {
        Application.platform = platform;
        Host.Start("MainMenuScene");
        Play(1.5f);
    }

    /// <summary>
    /// The menu, then a round of GamePlayScene1 past its loading text.
    /// </summary>
    protected static void StartRound(RuntimePlatform platform)
    {
        OpenMenu(platform);
        Controller.SharedController().StartGamePlay(1);
        Play(7.5f);
    }

    /// <summary>
    /// Holds the stick as EasyTouch reports it, frame by frame.
    /// </summary>
    protected static void Stick(float seconds, float x, float y)
    {
        Scenes.Joystick("On_JoystickTouchStart", x, y);
        Scenes.Joystick("On_JoystickMoveStart", x, y);
        for (int i = (int)(seconds * Host.FramesPerSecond); i > 0; i--)
        {
            Scenes.Joystick("On_JoystickMove", x, y);
            Host.Step();
        }
    }

    protected static void Release()
    {
        Scenes.Joystick("On_JoystickMoveEnd", 0, 0);
        Scenes.Joystick("On_JoystickTouchUp", 0, 0);
    }

    /// <summary>
    /// Steps frames until the condition holds; false when it has not within the time.
    /// </summary>
    protected static bool PlayUntil(Func<bool> condition, float seconds)
    {
        for (int i = (int)(seconds * Host.FramesPerSecond); i > 0 && !condition(); i--)
        {
            Host.Step();
        }
        return condition();
    }

    protected static T Find<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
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
