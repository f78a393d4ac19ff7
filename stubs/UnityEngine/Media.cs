// Stand-in for the Unity engine's animation, sound and rendering: nothing is drawn or heard; each
// component keeps what it was given so the host can show it, and sound prints what it plays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour { }

    /// <summary>Keeps each parameter it was given: a bool's value, and how many times a trigger was set.</summary>
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> Given = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => Given[name] = value;

        public void SetTrigger(string name) => Given[name] = (Given.TryGetValue(name, out object n) ? (int)n : 0) + 1;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1;

        public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + name + " plays " + clip?.name);

        public void Play() => Console.WriteLine("sound: " + name + " plays " + clip?.name + (loop ? " (looped)" : ""));

        public void Stop() => Console.WriteLine("sound: " + name + " stops");
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color> { ["_Color"] = Color.white };
        readonly HashSet<string> keywords = new HashSet<string>();

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : default;
        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);
    }

    /// <summary>Its material is its own.</summary>
    public class Renderer : Component
    {
        public Material material { get; set; } = new Material();
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }
}
