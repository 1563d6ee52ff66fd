// The host's part of the game, shared by the player's command loop and the tests: boots the
// Unity stand-in with the scene builders, steps frames and feeds input as a device would.
using System;
using System.IO;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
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

    /// <summary>
    /// A touch from one world point to another, moved over ten frames. As the EventSystem does, the UI EventTrigger
    /// under the touch's start gets BeginDrag on the first move and EndDrag on the release.
    /// </summary>
    public static void Drag(Vector2 from, Vector2 to)
    {
        Host.Touch(ToScreen(from), TouchPhase.Began);
        Frame();
        EventTrigger trigger = UnityEngine.Object.FindObjectsOfType<EventTrigger>().FirstOrDefault(t => Reachable(t.transform)
            && ((RectTransform)t.transform).rect.Contains(t.transform.InverseTransformPoint(from)));
        for (int i = 1; i <= 10; i++)
        {
            Vector2 screen = ToScreen(Vector2.Lerp(from, to, i / 10f));
            Host.Touch(screen, TouchPhase.Moved);
            if (i == 1 && trigger != null)
            {
                trigger.OnBeginDrag(new PointerEventData(EventSystem.current) { position = screen });
            }
            Frame();
        }
        Host.Touch(ToScreen(to), TouchPhase.Ended);
        if (trigger != null)
        {
            trigger.OnEndDrag(new PointerEventData(EventSystem.current) { position = ToScreen(to) });
        }
        Frame();
    }

    /// <summary>Whether a pointer can reach the object: no zero scale on it or above it, no disabled GraphicRaycaster over it.</summary>
    static bool Reachable(Transform target)
    {
        for (Transform t = target; t != null; t = t.parent)
        {
            GraphicRaycaster raycaster = t.GetComponent<GraphicRaycaster>();
            if (t.localScale.x == 0 || t.localScale.y == 0 || raycaster != null && !raycaster.enabled)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>Clicks the UI Button or Toggle on the active object of that name that a pointer can reach, as the EventSystem would.</summary>
    public static bool Press(string name)
    {
        Host.StartPending();
        GameObject go = GameObject.Find(name);
        if (go == null || !Reachable(go.transform))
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
