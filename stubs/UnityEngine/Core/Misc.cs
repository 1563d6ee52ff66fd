// Stand-in for Unity's Debug, Application, Resources and inspector attributes (Unity can't be had here).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static string Text(object m) => m == null ? "Null" : m.ToString();
        public static void Log(object message) => Host.Log(Text(message));
        public static void LogWarning(object message) => Host.Log("warning: " + Text(message));
        public static void LogError(object message) => Host.Log("error: " + Text(message));
    }

    public static class Application
    {
        /// <summary>
        /// This stub always gives a fixed string, while Unity gives the application identifier set
        /// in the project's player settings.
        /// </summary>
        public static string bundleIdentifier => "com.example.supermarket";
        /// <summary>
        /// This stub only logs the address, while Unity hands it to the platform to open.
        /// </summary>
        public static void OpenURL(string url) => Host.Log("open: " + url);
        public static void Quit() { Host.Log("quit"); Host.Quit?.Invoke(); }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            if (!Host.resources.TryGetValue(path, out var o) && Host.MissingResource != null && path != null)
                Host.resources[path] = o = Host.MissingResource(path);
            return !Object.IsNull(o) ? o : null;
        }
        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        /// <summary>
        /// Only the one-type constructor exists here, while Unity also has constructors taking two
        /// or three required types.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
