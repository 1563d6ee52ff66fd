// Stand-in for Unity's engine loop (Unity can't be had here): the Host API that drives frames, input and scenes.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public static System.IO.TextWriter Out = Console.Out;
        public static Action Quit = () => Environment.Exit(0);
        public static event Action InputFrame;
        public static event Action<float, float> TweenUpdate;

        public static void Log(string line) { if (Out != null) Out.WriteLine(line); }

        public static void RegisterScene(string name, Action build) => SceneManager.Register(name, build);
        public static void LoadFirstScene(string name) => SceneManager.LoadNow(name, LoadSceneMode.Single);

        public static void Touch(Vector2 screenPosition, TouchPhase phase) => Input.Queue(screenPosition, phase);
        public static void Key(KeyCode key) => Input.QueueKey(key);

        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        // The host's art for what the project's Resources folder would hold and nothing registered: made once on first load.
        public static Func<string, Object> MissingResource;

        static string prefsPath = "player.prefs";
        public static string PrefsPath { get => prefsPath; set { prefsPath = value; PlayerPrefs.Reload(); } }

        public static void Frame(float dt)
        {
            Time.Advance(dt);
            Input.Apply();
            Raise(InputFrame);
            Engine.StartPhase();
            Engine.UpdatePhase(false);
            Engine.CoroutinePhase(false);
            Engine.InvokePhase();
            if (TweenUpdate != null)
                foreach (Action<float, float> h in TweenUpdate.GetInvocationList())
                    try { h(Time.deltaTime, Time.unscaledDeltaTime); } catch (Exception e) { Engine.LogException(e); }
            Engine.UpdatePhase(true);
            Engine.CoroutinePhase(true);
            Engine.DestroyPhase();
            SceneManager.ProcessPending();
        }

        // Before the host's UI event between frames: Start runs for what a scene load made, as before Unity's EventSystem update.
        public static void StartPending() => Engine.StartPhase();

        public static void Frames(float seconds, float dt = 1f / 30)
        {
            int n = (int)Math.Ceiling(seconds / dt - 1e-4);
            for (int i = 0; i < n; i++) Frame(dt);
        }

        public static void Reset()
        {
            Engine.DestroyAll();
            Time.Reset();
            Input.Reset();
            SceneManager.Reset();
        }

        static void Raise(Action a)
        {
            if (a == null) return;
            foreach (Action h in a.GetInvocationList())
                try { h(); } catch (Exception e) { Engine.LogException(e); }
        }
    }
}
