/*
 * Plays a scene from text commands, running Unity's part on top of the engine stubs. The
 * constructor clears the engine, registers the scene builders and loads the first scene through
 * Run. Run then handles each command line: Execute changes input, moves objects, sends a message
 * or runs frames, and Show prints only what differs from the last snapshot it kept. The fields
 * shown and cursor carry that snapshot from one command to the next. Only press, wait, aim, go and
 * load run frames; hold, release and axis just set the input that later frames read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the part of the host that Unity plays: loads a scene, runs frames at 60 a second, feeds input,
/// sends button clicks and animation events, and prints what changed on screen after each command.
/// </summary>
public class Host
{
    /// <summary>
    /// Printed for an unknown command word or key name, for a missing word (index out of range) or
    /// for a number that does not parse.
    /// </summary>
    const string Usage = "commands: press KEY | hold NAME | release NAME | axis NAME VALUE | wait SECONDS | aim OBJECT"
        + " | go OBJECT | send OBJECT METHOD [ARG] | load SCENE";

    /// <summary>
    /// Last printed state, keyed by object and property suffix, for example (door, " collider")
    /// holding "solid"; it starts empty.
    /// </summary>
    Dictionary<(GameObject, string), string> shown = new Dictionary<(GameObject, string), string>();
    /// <summary>
    /// Starts true, matching the Cursor.visible that Engine.Reset sets, so the first Show reports
    /// no cursor change.
    /// </summary>
    bool cursor = true;

    public Host(string scene)
    {
        // Reset comes before the load so the scene, input and clock start empty even when a Host
        // was run before.
        Engine.Reset();
        Scenes.Register();
        Run("load " + scene);
    }

    /// <summary>The object of the scene with this name, shown or hidden.</summary>
    public static GameObject Object(string name) => Engine.Objects.FirstOrDefault(o => o.name == name);

    public void Run(string line)
    {
        // Text after '#' is dropped, so "axis Mouse X 0.5 # look" becomes ["axis", "Mouse", "X",
        // "0.5"]; a blank or comment-only line returns without echo or Show.
        string[] w = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return;
        Console.WriteLine("> " + string.Join(" ", w));
        try
        {
            // Any other exception, such as one from a script reached outside Engine.Call, is not
            // caught here.
            if (!Execute(w))
                Console.WriteLine(Usage);
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            Console.WriteLine(Usage);
        }
        // Show runs even after a usage message, so changes that input makes are still printed.
        Show();
    }

    bool Execute(string[] w)
    {
        switch (w[0])
        {
            case "press":
            case "hold":
                // Only "Jump" or a KeyCode name passes. A press runs exactly one frame, because
                // Input.EndFrame clears keys that are down at the end of it. A hold marks the key
                // both held and down but waits for a later frame.
                if (w[1] != "Jump" && !Enum.IsDefined(typeof(KeyCode), w[1]))
                    return false;
                if (w[0] == "hold")
                    Input.Hold(w[1]);
                else
                {
                    Input.Press(w[1]);
                    Engine.Frame();
                }
                return true;
            case "release":
                Input.Release(w[1]);
                return true;
            case "axis":
                // The axis name is every word between the command and the last word: "axis Mouse X
                // 0.5" sets "Mouse X" to 0.5.
                Input.SetAxis(string.Join(" ", w[1..^1]), float.Parse(w[^1], CultureInfo.InvariantCulture));
                return true;
            case "wait":
                // Seconds become a rounded number of 1/60 s frames: "wait 0.5" gives 30 frames and
                // "wait 0.01" gives round(0.6) = 1. The loop stops early once the application
                // quits.
                for (int i = (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) / Engine.FrameTime); i > 0 && !Engine.QuitCalled; i--)
                    Engine.Frame();
                return true;
            case "aim":
                return On(w[1], Aim);
            case "go":
                return On(w[1], Go);
            case "send":
                // The optional fourth word is typed by Arg; any words after it are ignored.
                return On(w[1], o => o.SendMessage(w[2], w.Length > 3 ? Arg(w[3]) : null));
            case "load":
                // The frame that follows carries out the pending load, since Engine.Frame begins
                // with SceneManager.LoadPending.
                SceneManager.LoadScene(w[1]);
                Engine.Frame();
                return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true even when no object has that name, so a wrong name prints its own message and
    /// not the usage.
    /// </summary>
    static bool On(string name, Action<GameObject> act)
    {
        GameObject o = Object(name);
        if (o == null)
            Console.WriteLine("no object named " + name);
        else
            act(o);
        return true;
    }

    /// <summary>
    /// Tried in order: "3" gives int 3, "2.5" gives float 2.5, then the name of a scene object,
    /// else the text itself.
    /// </summary>
    static object Arg(string text)
    {
        if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
            return i;
        if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
            return f;
        return (object)Object(text) ?? text;
    }

    /// <summary>
    /// Heading about y in degrees: 0 along +z and 90 along +x, for example atan2(1, 0) for d = (1,
    /// 0, 0).
    /// </summary>
    static float Yaw(Vector3 d) => (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI);

    /// <summary>
    /// Distance in the ground plane; height is ignored.
    /// </summary>
    static float Flat(Vector3 d) => (float)Math.Sqrt(d.x * d.x + d.z * d.z);

    /// <summary>Turns the player and the camera to face the object, then runs a frame.</summary>
    static void Aim(GameObject target)
    {
        // The first object with a Camera is used, and the scene needs one as well as an object
        // named Player, or this throws.
        Transform cam = Engine.Objects.Select(o => o.GetComponent<Camera>()).First(c => c != null).transform;
        Vector3 d = target.transform.position - cam.position;
        // The player takes the yaw and its child camera takes the pitch. The pitch is negated
        // because a positive Euler x looks down: d = (0, 1, 1) gives -45, which looks up.
        Object("Player").transform.rotation = Quaternion.Euler(0, Yaw(d), 0);
        cam.localRotation = Quaternion.Euler((float)(-Math.Atan2(d.y, Flat(d)) * 180 / Math.PI), 0, 0);
        Engine.Frame();
    }

    /// <summary>
    /// Walks the player there on the Vertical axis, through Player and its CharacterController, frame by frame:
    /// into a trigger or an empty place, or up to 1.5 before a solid object. Stops when the player makes no way.
    /// </summary>
    static void Go(GameObject target)
    {
        GameObject player = Object("Player");
        Collider c = target.GetComponent<Collider>();
        // A solid collider stops the walk 1.5 away; a trigger or an object without a collider lets
        // the player come within 0.3.
        float stop = c != null && !c.isTrigger ? 1.5f : 0.3f;
        // The caller's Vertical value is saved and put back after the walk.
        float axis = Input.GetAxis("Vertical");
        float left = Flat(target.transform.position - player.transform.position);
        while (left > stop && !Engine.QuitCalled)
        {
            // The player is turned again every frame, so the walk follows a target that is off to
            // one side.
            player.transform.rotation = Quaternion.Euler(0, Yaw(target.transform.position - player.transform.position), 0);
            Input.SetAxis("Vertical", 1);
            Engine.Frame();
            float now = Flat(target.transform.position - player.transform.position);
            // Less than 0.001 of progress in a frame, for example from 5 to 4.9995, counts as
            // blocked and ends the walk.
            if (now >= left - 0.001f)
                break;
            left = now;
        }
        Input.SetAxis("Vertical", axis);
        if (left > stop)
            Console.WriteLine("the Player can't walk to " + target.name + " now");
    }

    void Show()
    {
        Dictionary<(GameObject, string), string> now = Snapshot();
        HashSet<GameObject> alive = new HashSet<GameObject>(Engine.Objects);
        // When no object of the last snapshot still exists, as after the first load or a scene
        // change, nothing is listed and the new snapshot only becomes the baseline.
        if (shown.Keys.Any(k => alive.Contains(k.Item1)))
        {
            // Distinct makes an object with several properties say "removed" once.
            foreach (GameObject gone in shown.Keys.Select(k => k.Item1).Distinct().Where(o => !alive.Contains(o)))
                Console.WriteLine(gone.name + ": removed");
            // A property that disappears from an object that still exists is not reported.
            foreach (KeyValuePair<(GameObject, string), string> e in now)
                if (!shown.TryGetValue(e.Key, out string old) || old != e.Value)
                    Console.WriteLine(e.Key.Item1.name + e.Key.Item2 + ": " + e.Value);
        }
        if (Cursor.visible != cursor)
            Console.WriteLine("cursor: " + (Cursor.visible ? "shown" : "hidden"));
        if (Engine.QuitCalled)
            Console.WriteLine("the application quits");
        shown = now;
        cursor = Cursor.visible;
    }

    static Dictionary<(GameObject, string), string> Snapshot()
    {
        Dictionary<(GameObject, string), string> s = new Dictionary<(GameObject, string), string>();
        foreach (GameObject o in Engine.Objects)
        {
            // The empty suffix gives lines like "door: shown".
            s[(o, "")] = o.activeSelf ? "shown" : "hidden";
            if (o.GetComponent<Text>() is Text text)
                s[(o, " text")] = "\"" + text.text + "\"";
            // Image and SpriteRenderer share one key; if an object has both, the SpriteRenderer's
            // value is the one kept.
            if (o.GetComponent<Image>() is Image image)
                s[(o, " sprite")] = image.sprite?.name ?? "none";
            if (o.GetComponent<SpriteRenderer>() is SpriteRenderer sprite)
                s[(o, " sprite")] = sprite.sprite?.name ?? "none";
            if (o.GetComponent<Renderer>() is Renderer r)
            {
                s[(o, " color")] = r.material.color.ToString();
                s[(o, " glow")] = r.material.GetColor("_EmissionColor").ToString();
            }
            if (o.GetComponent<Animator>() is Animator a)
            {
                s[(o, " animator")] = a.enabled ? "on" : "off";
                foreach (KeyValuePair<string, object> p in a.Given)
                    s[(o, " animator " + p.Key)] = p.Value is int n ? "trigger set (" + n + ")" : p.Value.ToString();
            }
            if (o.GetComponent<BoxCollider>() is BoxCollider box)
                s[(o, " collider")] = !box.enabled ? "off" : box.isTrigger ? "trigger" : "solid";
            if (o.GetComponent<Rigidbody>() is Rigidbody body)
                s[(o, " physics")] = body.isKinematic ? "kinematic" : "falling";
            if (o.GetComponent<AudioSource>() is AudioSource audio)
                s[(o, " volume")] = audio.volume.ToString(CultureInfo.InvariantCulture);
            // Positions are reported only for objects with a CharacterController.
            if (o.GetComponent<CharacterController>() != null)
                s[(o, " position")] = Where(o);
            // Local position, with the camera's forward direction turned into world space.
            if (o.GetComponent<Camera>() != null)
                s[(o, " view")] = "at " + o.transform.localPosition + ", facing " + o.transform.TransformDirection(Vector3.forward);
            if (o.GetComponent<MainEngine>() is MainEngine engine)
                s[(o, " step")] = engine.step.ToString();
            if (o.GetComponent<Dialog>() is Dialog dialog)
                s[(o, " step")] = dialog.step.ToString();
            if (o.GetComponent<Player>() is Player player)
                s[(o, " playerBlock")] = player.playerBlock.ToString();
        }
        return s;
    }

    /// <summary>The position, and the nearest object within 1.1 of it.</summary>
    static string Where(GameObject o)
    {
        // The object itself and its children are excluded, because IsUnder is also true for the
        // object itself. On equal distances OrderBy keeps scene order.
        Vector3 p = o.transform.position;
        GameObject near = Engine.Objects
            .Where(n => !Engine.IsUnder(n.transform, o.transform) && (n.transform.position - p).magnitude <= 1.1f)
            .OrderBy(n => (n.transform.position - p).magnitude).FirstOrDefault();
        return p + (near == null ? "" : " near " + near.name);
    }
}
