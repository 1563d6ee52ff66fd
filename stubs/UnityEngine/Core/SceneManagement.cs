// Stand-in for Unity's UnityEngine.SceneManagement (Unity can't be had here): scenes are builders registered with Host.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only Single exists here, and every load replaces the current scene, while Unity also has
    /// Additive, which keeps the scenes already loaded.
    /// </summary>
    public enum LoadSceneMode { Single = 0 }

    public struct Scene
    {
        internal string m_name;
        internal int m_index;
        public string name => m_name ?? "";
    }

    public static class SceneManager
    {
        static readonly List<string> names = new List<string>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<Pending> pending = new List<Pending>();
        static Scene active;

        sealed class Pending { public string name; public LoadSceneMode mode; public AsyncOperation op; }

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static void Register(string name, Action build)
        {
            if (!builders.ContainsKey(name)) names.Add(name);
            builders[name] = build;
        }

        public static Scene GetActiveScene() => active;

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!Check(sceneName)) return null;
            var op = new AsyncOperation();
            pending.Add(new Pending { name = sceneName, mode = mode, op = op });
            return op;
        }

        static bool Check(string name)
        {
            if (name != null && builders.ContainsKey(name)) return true;
            Host.Log("error: Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            return false;
        }

        // End of frame: plain loads happen now; async loads advance 0.3 per frame up to 0.9, then load.
        internal static void ProcessPending()
        {
            foreach (var p in pending.ToArray())
            {
                if (!pending.Contains(p)) continue;
                if (p.op != null)
                {
                    if (p.op.m_progress < 0.9f) { p.op.m_progress = Math.Min(0.9f, p.op.m_progress + 0.3f); continue; }
                    if (!p.op.allowSceneActivation) continue;
                }
                pending.Remove(p);
                LoadNow(p.name, p.mode);
                p.op?.Complete();
            }
        }

        internal static void LoadNow(string name, LoadSceneMode mode)
        {
            if (!Check(name)) return;
            var scene = new Scene { m_name = name, m_index = names.IndexOf(name) };
            foreach (var go in Engine.objects.ToArray())
                if (!go.destroyed && !go.dontDestroy && ReferenceEquals(go.transform.par, null)) Engine.DestroyNow(go);
            active = scene;
            Host.Log("scene: " + name);
            Engine.Build(builders[name]);
            sceneLoaded?.Invoke(scene, mode);
        }

        internal static void Reset() { pending.Clear(); active = default; }
    }
}
