/*
 * Drives one scripted session headlessly: it registers the code-built scenes, starts the main
 * menu, then alternates scripted input with runs of frames. Play steps Host frame by frame and
 * prints each label whose visible text changed, keeping the last printed text per label in shown.
 * Joystick and button input reaches the GameController, so it always follows StartGamePlay and the
 * frames that load its scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The engine's part, on a phone: builds the scenes, steps the frames and sends a player's finger
/// and joystick. Prints each label's text as it changes; the stand-ins print their own lines.
/// </summary>
public static class Program
{
    /// <summary>
    /// Keyed by label object and never cleared; a missing key reads as null, which Play treats as
    /// blank.
    /// </summary>
    static readonly Dictionary<UILabel, string> shown = new Dictionary<UILabel, string>();

    static void Play(float seconds, Action eachFrame)
    {
        // Truncated: 1.5 s at 60 frames a second gives 90 frames.
        for (int i = (int)(seconds * Host.FramesPerSecond); i > 0; i--)
        {
            if (eachFrame != null)
            {
                eachFrame();
            }
            Host.Step();
            foreach (UILabel label in Scenes.Labels)
            {
                // A label that tests false or sits under an inactive object counts as blank, so
                // hiding it stores an empty text without printing anything.
                string text = label && label.gameObject.activeInHierarchy ? label.text : string.Empty;
                string before;
                shown.TryGetValue(label, out before);
                // The Time label prints only on its first change or at texts ending 00 or 30; a
                // skipped change is not stored, so the next one is compared with the last printed
                // text.
                if (text != (before ?? string.Empty) && (label.name != "Time" || before == null || text.EndsWith("00") || text.EndsWith("30")))
                {
                    shown[label] = text;
                    if (text != string.Empty)
                    {
                        Console.WriteLine("[" + label.name + "] " + text.Replace("\n", " "));
                    }
                }
            }
        }
    }

    static void Hold(float seconds, float x, float y)
    {
        Scenes.Joystick("On_JoystickTouchStart", x, y);
        Scenes.Joystick("On_JoystickMoveStart", x, y);
        // The move message repeats before every frame's step; by Scenes.Joystick's rates, y = 1
        // for 1.5 s asks for up to 15 units forward.
        Play(seconds, () => Scenes.Joystick("On_JoystickMove", x, y));
        Scenes.Joystick("On_JoystickMoveEnd", 0, 0);
        Scenes.Joystick("On_JoystickTouchUp", 0, 0);
    }

    public static void Main()
    {
        Application.platform = RuntimePlatform.Android;
        PlayerPrefs.DeleteAll();
        Scenes.Register();
        Host.Start("MainMenuScene");
        Play(1.5f, null);

        Console.WriteLine("-- buying unlimited dynamite");
        Controller.SharedController().PurchaseUnlimitedDynamite();
        Play(0.5f, null);

        Console.WriteLine("-- play");
        Controller.SharedController().StartGamePlay(1);
        Play(7.5f, null);
        Console.WriteLine("-- the goat runs at the tree");
        Hold(1.5f, 0, 1);
        Play(1, null);

        Console.WriteLine("-- it jumps");
        Transform goat = GoatController.SharedController().transform;
        float top = goat.position.y;
        Scenes.Button("JumpButton");
        Play(2, () => top = Math.Max(top, goat.position.y));
        Console.WriteLine("   the goat rose to y " + top.ToString("F1") + " and is back at y " + goat.position.y.ToString("F1") + ", " + GoatController.SharedController().State);

        Console.WriteLine("-- it places a bomb");
        var things = new List<Transform>();
        // Gathered before the blast: ObjectScript things within 20 units whose bodies are not
        // kinematic, which leaves out the Tree.
        foreach (Collider c in Physics.OverlapSphere(goat.position, 20))
        {
            if (c.GetComponent<ObjectScript>() && !c.rigidbody.isKinematic)
            {
                things.Add(c.transform);
            }
        }
        Scenes.Button("BombButton");
        Play(8, null);
        foreach (Transform thing in things)
        {
            Console.WriteLine("   " + thing.name + " thrown to " + thing.position);
        }

        Console.WriteLine("-- the clock runs out");
        Play(210, null);

        Console.WriteLine("-- mission: chapter 1, mission 5");
        Controller.SharedController().chapterNumber = 1;
        Controller.SharedController().missionNumber = 5;
        Controller.SharedController().isMissions = true;
        Controller.SharedController().StartGamePlay(1);
        Play(7.5f, null);
        Console.WriteLine("-- the goat turns left and runs through both boxes");
        Hold(1, -1, 0);
        Hold(2, 0, 1);
        Play(6, null);
        Console.WriteLine("   mission 6 unlocked: " + Controller.SharedController().IsMissionUnlocked(6));
        Host.Quit();
    }
}
