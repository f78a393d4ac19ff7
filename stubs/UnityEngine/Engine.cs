// Stand-in for the Unity engine: the frame loop that Unity runs, and the static services the scripts
// call (Time, Input, Cursor, Application, Debug). The host (example/) feeds input and runs frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static double now;

        public static IReadOnlyList<GameObject> Objects => objects;
        public static bool QuitCalled { get; internal set; }

        /// <summary>Forgets the scene, the input, the cursor and the clock, as a new run of the host.</summary>
        public static void Reset()
        {
            Clear();
            Input.Clear();
            now = 0;
            Cursor.visible = true;
            QuitCalled = false;
        }

        internal static void Clear()
        {
            objects.Clear();
            coroutines.Clear();
            doomed.Clear();
            Physics.touching.Clear();
        }

        /// <summary>One frame: a pending scene load, Start, triggers, Update, coroutines, then the destroyed objects leave.</summary>
        public static void Frame()
        {
            SceneManager.LoadPending();
            Time.deltaTime = FrameTime;
            now += FrameTime;
            foreach (MonoBehaviour script in Scripts())
                if (!script.started && Runs(script))
                {
                    script.started = true;
                    Call(script, "Start", null);
                }
            Physics.Step();
            foreach (MonoBehaviour script in Scripts())
                if (script.started && Runs(script))
                    Call(script, "Update", null);
            foreach (Coroutine coroutine in coroutines.ToList())
                if (!coroutine.done && objects.Contains(coroutine.owner.gameObject) && coroutine.owner.gameObject.activeInHierarchy)
                {
                    if (now >= coroutine.resumeAt - 0.000001)
                        coroutine.Step();
                }
                else
                    coroutine.done = true;
            coroutines.RemoveAll(c => c.done);
            foreach (Object gone in doomed)
                if (gone is Component component)
                    component.gameObject.components.Remove(component);
            objects.RemoveAll(o => doomed.Any(gone => gone is GameObject g && IsUnder(o.transform, g.transform)));
            doomed.Clear();
            Input.EndFrame();
        }

        static List<MonoBehaviour> Scripts() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static bool Runs(MonoBehaviour script) => script.enabled && script.gameObject.activeInHierarchy;

        /// <summary>Whether t is the ancestor or stands below it.</summary>
        public static bool IsUnder(Transform t, Transform ancestor) =>
            t != null && (t == ancestor || IsUnder(t.parent, ancestor));

        /// <summary>Calls a script's method by name, public or not; a number is converted to the parameter's type.</summary>
        internal static bool Call(object script, string method, object value)
        {
            MethodInfo m = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null)
                return false;
            ParameterInfo[] parameters = m.GetParameters();
            if (parameters.Length == 1 && value is IConvertible && parameters[0].ParameterType.IsPrimitive)
                value = Convert.ChangeType(value, parameters[0].ParameterType);
            try
            {
                m.Invoke(script, parameters.Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                // As Unity does, a script's exception is printed and the frame goes on.
                Console.WriteLine("error: " + e.InnerException);
            }
            return true;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { E, F, O, R, LeftShift }

    /// <summary>Keys and buttons by name ("F", "LeftShift", "Jump") and axes by name, as the host sets them.</summary>
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly HashSet<string> down = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
        public static bool GetKey(KeyCode key) => held.Contains(key.ToString()) || GetKeyDown(key);
        public static bool GetButton(string buttonName) => held.Contains(buttonName) || down.Contains(buttonName);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;

        /// <summary>Down in the next frame only.</summary>
        public static void Press(string name) => down.Add(name);

        public static void Hold(string name)
        {
            held.Add(name);
            down.Add(name);
        }

        public static void Release(string name) => held.Remove(name);
        public static void SetAxis(string name, float value) => axes[name] = value;

        internal static void EndFrame() => down.Clear();

        internal static void Clear()
        {
            held.Clear();
            down.Clear();
            axes.Clear();
        }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class Application
    {
        /// <summary>Ends the host's run.</summary>
        public static void Quit() => Engine.QuitCalled = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("log: " + message);

        /// <summary>Draws nothing: there is no screen here.</summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
