// Stand-in for the Unity engine's UI texts and images, and its scene loading.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text { get; set; } = "";
    }

    public class Image : Component
    {
        public Sprite sprite { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scenes the host can build, by name; a name matches without regard to case, as in Unity.</summary>
        public static readonly Dictionary<string, Action> scenesInBuild = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        static string pending;

        /// <summary>The scene replaces the old one at the start of the next frame.</summary>
        public static void LoadScene(string sceneName) => pending = sceneName;

        internal static void LoadPending()
        {
            string sceneName = pending;
            pending = null;
            if (sceneName == null)
                return;
            if (!scenesInBuild.TryGetValue(sceneName, out Action build))
            {
                Console.WriteLine("error: scene '" + sceneName + "' couldn't be loaded: it is not in the build");
                return;
            }
            Engine.Clear();
            build();
            Console.WriteLine("scene " + sceneName + " loaded");
        }
    }
}
