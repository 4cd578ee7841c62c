// Stand-in for UnityEngine's Application, Debug and Resources (Unity is not available here).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string streamingAssets;

        // Set by the start; defaults to <current directory>/Assets/StreamingAssets.
        public static string streamingAssetsPath
        {
            get => streamingAssets ?? Path.Combine(Directory.GetCurrentDirectory(), "Assets", "StreamingAssets");
            set => streamingAssets = value;
        }

        public static bool quitRequested;

        /// <summary>
        /// Only sets quitRequested, whereas Unity's Quit ends the running player.
        /// </summary>
        public static void Quit() { quitRequested = true; }
    }

    public static class Debug
    {
        // Log and print write to stderr only when this is true.
        public static bool verbose;

        public static void Log(object message)
        {
            if (verbose) Console.Error.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("error: " + message);
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Sprite> blanks = new Dictionary<string, Sprite>();

        // Stub-only: what Resources.Load(path) returns.
        public static void Register(string path, Object obj) => registered[path] = obj;

        public static Object Load(string path) => Load(path, null);

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (registered.TryGetValue(path, out Object obj) && !Object.IsNull(obj))
            {
                if (systemTypeInstance == null || systemTypeInstance.IsInstanceOfType(obj)) return obj;
                if (obj is GameObject g && typeof(Component).IsAssignableFrom(systemTypeInstance)) return g.GetComponent(systemTypeInstance);
                return null;
            }
            // An unregistered path gives a cached blank Sprite named after the last path segment
            // whenever a Sprite fits the requested type; Unity returns null for a missing asset.
            if (systemTypeInstance == null || systemTypeInstance.IsAssignableFrom(typeof(Sprite)))
            {
                if (!blanks.TryGetValue(path, out Sprite blank))
                {
                    blank = new Sprite { name = path.Substring(path.LastIndexOf('/') + 1) };
                    blanks[path] = blank;
                }
                return blank;
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        internal static void Clear()
        {
            registered.Clear();
            blanks.Clear();
        }
    }
}
