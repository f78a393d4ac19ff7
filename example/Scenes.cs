/*
 * Builds the two levels in code and registers them by name in SceneManager.scenesInBuild, so a
 * load of either name calls its builder. Make, Solid, Trigger and Label create objects with a tag,
 * parent, place, active state and collider. Add attaches a component and fills its fields right
 * away. Each level builds its player and a canvas of UI objects, then its interactable objects,
 * and attaches the level's scripts last so every object those scripts refer to already exists.
 * Some objects are made inside those field-setting lambdas and are referenced only by the script.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The two saved scenes, as Unity would load them: objects with their names, tags, places, parents,
/// components and starting state, and the scripts' public fields wired as the inspector does. Art and
/// sound are blank placeholders that carry only their names. The UI hangs far below the world, where
/// nothing walks or looks.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The name under which PuzzleLevel is registered; public so other code can name that scene.
    /// </summary>
    public const string Puzzle = "Puzzle";

    public static void Register()
    {
        // Only the builders are stored; a scene is built when a load of its name is carried out.
        SceneManager.scenesInBuild["Level1test"] = Level1test;
        SceneManager.scenesInBuild[Puzzle] = PuzzleLevel;
    }

    static Vector3 At(float x, float y, float z) => new Vector3(x, y, z);

    /// <summary>
    /// The parent is set before localPosition, so at is an offset from the parent: playerCam at (0,
    /// 0.96, 0) under Player sits 0.96 above it.
    /// </summary>
    static GameObject Make(string name, Vector3 at, GameObject parent = null, string tag = "Untagged", bool active = true)
    {
        GameObject o = new GameObject(name) { tag = tag };
        if (parent != null)
            o.transform.parent = parent.transform;
        o.transform.localPosition = at;
        o.active = active;
        return o;
    }

    /// <summary>An object that is looked at: a 1 x 1 x 1 box unless a size is given.</summary>
    static GameObject Solid(string name, Vector3 at, string tag, bool active = true, Vector3? size = null)
    {
        // Has no parent and a non-trigger collider, so Host.Go stops 1.5 short of it.
        GameObject o = Make(name, at, null, tag, active);
        o.AddComponent<BoxCollider>().size = size ?? At(1, 1, 1);
        return o;
    }

    /// <summary>An object that is walked into: a 2 x 2 x 2 trigger.</summary>
    static GameObject Trigger(string name, Vector3 at, string tag, bool active = true)
    {
        // 2 x 2 x 2 and a trigger, so a player sent here with Host.Go walks to within 0.3 of its
        // center and ends up inside it.
        GameObject o = Make(name, at, null, tag, active);
        BoxCollider box = o.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = At(2, 2, 2);
        return o;
    }

    /// <summary>
    /// Every label sits at its parent's origin.
    /// </summary>
    static Text Label(string name, GameObject parent, bool active = true) => Make(name, At(0, 0, 0), parent, active: active).AddComponent<Text>();

    /// <summary>
    /// set runs right after AddComponent, so a script's fields are filled before any frame can call
    /// its Start.
    /// </summary>
    static T Add<T>(GameObject o, Action<T> set = null) where T : Component, new()
    {
        T c = o.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    /// <summary>
    /// These assets carry only a name, which is what Snapshot prints for a sprite.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };

    static AudioClip Sound(string name) => new AudioClip { name = name };

    /// <summary>The player with its controller, body, sound, and its camera at head height holding the flashlight.</summary>
    static Player MakePlayer(Vector3 at, bool free)
    {
        // With free, the controller is enabled and the body kinematic. Otherwise the controller is
        // off and the body non-kinematic, which Snapshot prints as "falling".
        GameObject o = Make("Player", at, tag: "Player");
        Player player = o.AddComponent<Player>();
        o.AddComponent<CharacterController>().enabled = free;
        o.AddComponent<Rigidbody>().isKinematic = !free;
        o.AddComponent<AudioSource>();
        // A child of the player, so it turns with the player's yaw; Host.Aim pitches it through
        // localRotation.
        GameObject cam = Make("playerCam", At(0, 0.96f, 0), o);
        player.playerCamera = cam.AddComponent<Camera>();
        cam.AddComponent<Animator>();
        // A child of the camera, so it follows the camera's turns.
        player.flashLight = Make("flashLight", At(0, 0, 0), cam);
        return player;
    }

    /// <summary>The canvas with the dialogue panel and its portrait, the crosshair and the fade.</summary>
    static (GameObject, GameObject, GameObject, Text, GameObject) Screen(bool dialogShown)
    {
        // At y = -100 the canvas and its children, all placed at its origin, lie far outside
        // Where's 1.1 radius around the player.
        GameObject canvas = Make("canvas", At(0, -100, 0));
        GameObject dialogPanel = Make("dialogPanel", At(0, 0, 0), canvas, active: dialogShown);
        GameObject layOut = Make("layOut", At(0, 0, 0), canvas);
        layOut.AddComponent<Animator>();
        // The tuple order must match the deconstruction in both level builders.
        return (canvas, dialogPanel, Make("portrait", At(0, 0, 0), dialogPanel), Label("cross", canvas), layOut);
    }

    static void Level1test()
    {
        // Starts at (0, 0, -6) and not free.
        Player player = MakePlayer(At(0, 0, -6), false);
        GameObject cam = player.playerCamera.gameObject;
        // A hidden object under the camera, given both to CamAnimTrigger and to MainEngine, which
        // share this one instance.
        GameObject wings = Make("wings", At(0, 0, 0), cam, active: false);
        Add<CamAnimTrigger>(cam, t => t.wings = wings);
        // The held mop is a hidden child of the camera, tagged "clear", placed to the right of,
        // below and ahead of the view.
        GameObject mop = Make("heldMop", At(0.3f, -0.6f, 0.8f), cam, "clear", false);
        mop.AddComponent<BoxCollider>().size = At(0.5f, 1, 0.5f);
        mop.AddComponent<Rigidbody>().isKinematic = true;

        (GameObject canvas, GameObject dialogPanel, GameObject portrait, Text cross, GameObject layOut) = Screen(false);
        // Here the portrait shows a SpriteRenderer, and in PuzzleLevel an Image; Snapshot reports
        // either one under " sprite".
        portrait.AddComponent<SpriteRenderer>();
        GameObject menuPanel = Make("menuPanel", At(0, 0, 0), canvas);
        GameObject box = Make("box", At(0, 0, 0), canvas, active: false);
        box.AddComponent<SpriteRenderer>();

        // gameControl sits at y = -100 with the UI.
        Add<Menuscript>(Make("gameControl", At(0, -100, 0)), m =>
        {
            m.menuPanel = menuPanel;
            m.dialogPanel = dialogPanel;
            m.charactersPanel = Make("charactersPanel", At(0, 0, 0), canvas, active: false);
            m.cross = cross.gameObject;
            m.startPos = Make("startPos", At(0, 0, 0));
            m.playerCam = cam;
            m.layOut = layOut;
            m.buttonPlay = Make("buttonPlay", At(0, 0, 0), menuPanel);
            m.buttonLeave = Make("buttonLeave", At(0, 0, 0), menuPanel);
            m.buttonRest = Make("buttonRest", At(0, 0, 0), menuPanel);
            m.labelGame = Make("labelGame", At(0, 0, 0), menuPanel);
        });

        // The bedroom.
        Solid("pic", At(-4, 1, 0), "pic");
        // The door is a solid with an Animator.
        Add<Animator>(Solid("door", At(4, 1, 0), "door"));
        Solid("tableLamp", At(-4, 1, -4), "tableLamp");
        Solid("gir", At(4, 1, -4), "gir");
        Trigger("exit", At(0, 1, 6), "exit");
        // The corridor, the god room and the angel.
        Trigger("godDoorTrigger", At(20, 1, 4), "god door");
        Trigger("godRoom", At(20, 1, 8), "god room");
        // The mop room, and the stains outside it.
        Trigger("mopPickup", At(40, 1, 3), "mop");
        Trigger("mopRoomOutTrigger", At(40, 1, -3), "mopRoomOut");
        GameObject dirts = Make("dirts", At(0, 0, 0));
        // Four stains in a 2 x 2 grid, 4 apart at x 12 or 16 and z -8 or -12, grouped under dirts.
        // Each is a flat trigger with a Renderer, whose color Snapshot prints, and a Dirt script.
        foreach ((string name, float x, float z) in new[] { ("dirt1", 16f, -8f), ("dirt2", 12f, -8f), ("dirt3", 16f, -12f), ("dirt4", 12f, -12f) })
        {
            GameObject dirt = Make(name, At(x, 0, z), dirts);
            BoxCollider stain = dirt.AddComponent<BoxCollider>();
            stain.isTrigger = true;
            stain.size = At(1.5f, 0.4f, 1.5f);
            dirt.AddComponent<Renderer>();
            dirt.AddComponent<Dirt>();
        }
        // The library, with a book on each of four places on its shelf.
        for (int i = 1; i <= 4; i++)
            Solid("BOOK" + i, At(-33, 1, 2 * i - 5), "book", size: At(0.3f, 0.6f, 0.6f));
        Trigger("jokeTrigger", At(60, 1, 6), "jokeTrigger");

        // MainEngine goes on the player object after all the scene objects that its fields refer
        // to.
        Add<MainEngine>(player.gameObject, e =>
        {
            e.persName = Label("persName", dialogPanel);
            e.persSpeach = Label("persSpeach", dialogPanel);
            e.storySpeach = Label("storyText", canvas, false);
            e.panelDialog = dialogPanel;
            e.panelChose1 = Make("choicePanel", At(0, 0, 0), canvas, active: false);
            e.persAvaObj = portrait;
            e.selfAva = Art("selfAva");
            e.youAva = Art("youAva");
            e.angelAva = Art("angelAva");
            e.angelAvaEvil = Art("angelAvaEvil");
            e.angelAvaGood = Art("angelAvaGood");
            e.angelAvaOh = Art("angelAvaOh");
            e.arhangelAva = Art("arhangelAva");
            e.arhangelEvil = Art("arhangelEvil");
            e.arhangelGood = Art("arhangelGood");
            e.arhangelOh = Art("arhangelOh");
            e.DabiAva = Art("DabiAva");
            e.DabiEvil = Art("DabiEvil");
            e.DabiGood = Art("DabiGood");
            e.DabiOh = Art("DabiOh");
            e.reflectionAva = Art("reflectionAva");
            e.reflectionEvil = Art("reflectionEvil");
            e.reflectionGood = Art("reflectionGood");
            e.reflectionOh = Art("reflectionOh");
            e.canv = canvas;
            e.playerCam = cam;
            e.layOut = layOut;
            e.cross = cross;
            e.crossGo = cross.gameObject;
            e.menu = menuPanel;
            // The same 5 that PuzzleLevel gives rayskan.
            e.rayDist = 5;
            e.nextButt = Make("nextButton", At(0, 0, 0), dialogPanel);
            e.box = box;
            e.boxClosed = Art("boxClosed");
            e.boxOpened = Art("boxOpened");
            e.boxEmpty = Art("boxEmpty");
            e.wings = wings;
            e.nearBad = Make("nearBad", At(0, 0, -2));
            e.lamp = Make("lampLight", At(-4, 2, -4));
            e.gir = Make("girLight", At(4, 2, -4));
            e.corridor = Make("corridor", At(20, 0, 0));
            e.godDoor = Make("godDoor", At(20, 1, 6));
            e.godDoor.AddComponent<Animator>();
            // Hidden at first; created here, so it is known only through MainEngine's field.
            e.angel111 = Trigger("angel111", At(24, 1, 8), "angel111", false);
            e.mopRoomTrigger = Trigger("mopRoomTrigger", At(24, 1, 0), "mopRoom");
            e.mopRoom = Make("mopRoom", At(40, 0, 0));
            e.mopRoomOut = Make("mopRoomOut", At(20, 0, -8));
            e.godRoomOut = Make("godRoomOut", At(-30, 0, 0));
            e.mop = mop;
            e.dirts = dirts;
            // The four pages are hidden UI objects under the canvas, separate from the BOOK
            // objects on the shelf.
            e.book1 = Make("page1", At(0, 0, 0), canvas, active: false);
            e.book2 = Make("page2", At(0, 0, 0), canvas, active: false);
            e.book3 = Make("page3", At(0, 0, 0), canvas, active: false);
            e.book4 = Make("page4", At(0, 0, 0), canvas, active: false);
            e.stairwayEscape = Make("stairwayEscape", At(60, 0, 0));
            e.cofePortal = Make("cofePortal", At(80, 0, 0));
            // Turned 180 degrees about y.
            e.cofePortal.transform.rotation = Quaternion.Euler(0, 180, 0);
            e.devil = Make("devil", At(80, 1, -3), active: false);
            e.ending = Make("ending", At(0, 0, 0), canvas, active: false);
            e.blackBG = Make("blackBG", At(0, 0, 0), canvas, active: false);
            e.endingSound = Sound("endingSound");
            // Gets an AudioSource, so Snapshot prints its volume.
            e.kafeSound = Make("kafeSound", At(80, 3, 0));
            e.kafeSound.AddComponent<AudioSource>();
            e.ambient = Sound("ambient");
            e.voidSound = Sound("voidSound");
            // Hidden at first.
            e.heavenSound = Make("heavenSound", At(20, 3, 0), active: false);
            e.roomSound = Make("roomSound", At(0, 3, 0));
        });
    }

    static void PuzzleLevel()
    {
        // Starts at the origin and free to walk.
        Player player = MakePlayer(At(0, 0, 0), true);
        GameObject cam = player.playerCamera.gameObject;

        (GameObject canvas, GameObject dialogPanel, GameObject portrait, Text cross, GameObject layOut) = Screen(true);
        // The dialog panel is shown from the start here, because Screen was called with true.
        portrait.AddComponent<Image>();
        GameObject menu = Make("menu", At(0, 0, 0), canvas, active: false);
        GameObject gameControl = Make("gameControl", At(0, -100, 0));

        // The first room: the paintings, the knife, the lever, the button and the exit door.
        Solid("pic", At(-4, 1, 0), "pic");
        GameObject pic1 = Solid("pic1", At(0, 1, 4), "pic1");
        // Stands at the same place as pic1 but starts hidden.
        GameObject killedPic = Solid("killedPic", At(0, 1, 4), "killedPic", false);
        // Hidden at first, with an Animator.
        GameObject lever = Make("lever", At(1.5f, 1, 4), active: false);
        lever.AddComponent<Animator>();
        GameObject fallPicture = Make("fallPicture", At(-1.5f, 1, 4));
        // A kinematic body, which Snapshot prints as "kinematic".
        fallPicture.AddComponent<Rigidbody>().isKinematic = true;
        Solid("key", At(4, 1, 0), "key");
        // Hidden at first; its red and green children are created in the rayskan setup below, with
        // only red shown.
        GameObject button1 = Solid("button1", At(0, 1, -4), "button1", false);
        // A 2 x 2 x 0.5 solid.
        GameObject exitDoor = Solid("exitDoor", At(0, 1, -8), "exitDoor", size: At(2, 2, 0.5f));
        // The corridor and the lift, with its buttons "0" to "9" in a row.
        Trigger("liftTrigger", At(30, 1, 5), "lift");
        for (int i = 0; i <= 9; i++)
        {
            // The buttons are named "0" to "9", so "aim 3" finds one. They stand 0.5 apart along x
            // = 30 + (i - 4.5) * 0.5, from 27.75 for "0" to 32.25 for "9". Each has a Renderer so
            // its color shows.
            GameObject button = Solid(i.ToString(), At(30 + (i - 4.5f) * 0.5f, 1, 7), "buttonLift", size: At(0.4f, 0.4f, 0.2f));
            button.AddComponent<Renderer>();
        }
        // The final room.
        GameObject sou = Make("SOU", At(60, 1, 9));
        sou.AddComponent<Renderer>();
        GameObject finalChair = Make("finalChair", At(60, 0, 5));
        // Turned 180 degrees about y.
        finalChair.transform.rotation = Quaternion.Euler(0, 180, 0);

        // Dialog goes on gameControl, the same object handed to rayskan below.
        Add<Dialog>(gameControl, d =>
        {
            d.persName = Label("persName", dialogPanel);
            d.persSpeach = Label("persSpeach", dialogPanel);
            d.panelDialog = dialogPanel;
            d.panelChose = Make("choicePanel", At(0, 0, 0), canvas, active: false);
            d.persAvaObj = portrait;
            d.selfAva = Art("selfAva");
            d.souAva = Art("souAva");
            d.canv = canvas;
            d.player = player.gameObject;
            d.knife = Make("knife", At(60, 1, 6), active: false);
            d.SOU = sou;
            d.finalChair = finalChair;
            d.playerCam = cam;
            d.layOut = layOut;
            d.cross = cross.gameObject;
            d.menu = menu;
            d.redKill = Sound("redKill");
        });
        // On the camera; it shares menu with Dialog.
        Add<CamControllEffects>(cam, c =>
        {
            c.arbuz = Make("arbuz", At(60, 1, -3), active: false);
            c.layOut2 = Make("layOut2", At(0, 0, 0), canvas, active: false);
            c.menu = menu;
            c.player = player.gameObject;
        });
        Add<rayskan>(player.gameObject, r =>
        {
            r.playerCamera = cam;
            r.crossText = cross;
            r.rayDist = 5;
            r.targetPicture = pic1;
            r.killedPicture = killedPic;
            r.controlStick = lever;
            r.gameControl = gameControl;
            r.fallPicture = fallPicture;
            r.button1 = button1;
            r.redButton = Make("redButton", At(0, 0, 0), button1);
            r.greenButton = Make("greenButton", At(0, 0, 0), button1, active: false);
            r.exitDoor = exitDoor;
            // A new corridor object for this scene, separate from the one built in Level1test.
            r.corridor = Make("corridor", At(30, 0, 0));
            r.finalRoom = Make("finalRoom", At(60, 0, 0));
            r.lift = Make("lift", At(30, 1, 9));
            r.lift.AddComponent<Animator>();
            r.layOut = layOut;
            r.takeKnife = Sound("takeKnife");
            r.cut = Sound("cut");
            r.on = Sound("on");
            r.buttonRed = Sound("buttonRed");
        });
    }
}
