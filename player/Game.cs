// The host's part of the game, shared by the player's command loop and the tests: boots the
// Unity stand-in with the scene builders, steps frames and feeds input as a device would.
using System;
using System.IO;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    public const float FrameLength = 1f / 30f;

    /// <summary>Starts the game as Unity does: a clean world, the scenes registered, the first scene loaded.</summary>
    public static void Start(string firstScene = "MainMenuScene", string prefsPath = null, TextWriter output = null)
    {
        Host.Reset();
        DOTween.Clear(true);
        Host.Out = output ?? Console.Out;
        Host.PrefsPath = prefsPath ?? Path.Combine(Environment.CurrentDirectory, "player.prefs");
        SceneBuilders.RegisterAll();
        // The game's Resources folder holds its sounds and the finger: here silent clips and a blank sprite.
        Host.MissingResource = name => name == "finger" ? Sprite.Placeholder(name) : AudioClip.Placeholder(name, 1f);
        Host.LoadFirstScene(firstScene);
    }

    public static void Wait(float seconds)
    {
        Host.Frames(seconds, FrameLength);
    }

    public static void Frame(int count = 1)
    {
        for (int i = 0; i < count; i++)
        {
            Host.Frame(FrameLength);
        }
    }

    public static Vector2 ToScreen(Vector2 world)
    {
        return Camera.main.WorldToScreenPoint(world);
    }

    /// <summary>A touch at a world point: down in one frame, up in the next.</summary>
    public static void Tap(Vector2 world)
    {
        Vector2 screen = ToScreen(world);
        Host.Touch(screen, TouchPhase.Began);
        Frame();
        Host.Touch(screen, TouchPhase.Ended);
        Frame();
    }

    public static void Tap(GameObject target)
    {
        Tap(target.transform.position);
    }

    /// <summary>A touch from one world point to another, moved over ten frames.</summary>
    public static void Drag(Vector2 from, Vector2 to)
    {
        Host.Touch(ToScreen(from), TouchPhase.Began);
        Frame();
        for (int i = 1; i <= 10; i++)
        {
            Host.Touch(ToScreen(Vector2.Lerp(from, to, i / 10f)), TouchPhase.Moved);
            Frame();
        }
        Host.Touch(ToScreen(to), TouchPhase.Ended);
        Frame();
    }

    /// <summary>Clicks the UI Button or Toggle on the active object of that name, as the EventSystem would.</summary>
    public static bool Press(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null)
        {
            return false;
        }
        Button button = go.GetComponent<Button>();
        Toggle toggle = go.GetComponent<Toggle>();
        if (button != null)
        {
            button.Press();
        }
        else if (toggle != null)
        {
            toggle.Press();
        }
        else
        {
            return false;
        }
        Frame();
        return true;
    }

    public static void Key(KeyCode key)
    {
        Host.Key(key);
        Frame();
    }
}
