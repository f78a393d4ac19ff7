/*
 * Plays Level1test through console commands and checks the menu, the hand-over from intro to
 * player, the MainEngine story steps, aiming with E, story triggers and timers, cleaning and the
 * player's lock. Most tests send Intro, which opens the dialog at step 0, and then Free, which
 * unlocks the player and sets step 1. They then JumpTo a step, so each test covers one stretch of
 * the story.
 */
using UnityEngine;
using Xunit;

/// <summary>Level1test: the menu, the Seraph story (MainEngine), cleaning (Dirt) and the player's lock.</summary>
public class LevelOneTests : Play
{
    /// <summary>
    /// Read anew on each use, so after a reload it finds the MainEngine of whichever Player is
    /// current.
    /// </summary>
    static MainEngine Story => C<MainEngine>("Player");

    const string Intro = "send playerCam PlayerStart";
    const string Free = "send gameControl PlayerActivatorGame";

    [Fact]
    public void MenuStartsTheIntroShowsTheCreditsAndQuits()
    {
        Start("Level1test");
        Assert.True(C<Player>("Player").playerBlock);
        Assert.False(O("cross").activeSelf);
        Run("send gameControl StartGame");
        Assert.False(O("menuPanel").activeSelf);
        Assert.False(Cursor.visible);
        // start is a bool, so Given holds true; darkToLight is a trigger, so Given holds how many
        // times it was set, here once.
        Assert.Equal(true, Given("playerCam", "start"));
        Assert.Equal(1, Given("layOut", "darkToLight"));
        Run("send gameControl Authors");
        Assert.True(O("charactersPanel").activeSelf);
        Assert.False(O("buttonPlay").activeSelf || O("buttonLeave").activeSelf || O("buttonRest").activeSelf || O("labelGame").activeSelf);
        Run("send gameControl ToMain");
        Assert.False(O("charactersPanel").activeSelf);
        Assert.True(O("buttonPlay").activeSelf && O("buttonLeave").activeSelf && O("buttonRest").activeSelf && O("labelGame").activeSelf);
        Run("send gameControl ExitGame");
        Assert.True(Engine.QuitCalled);
    }

    [Fact]
    public void IntroHandsTheStoryAndThenThePlayerOver()
    {
        Start("Level1test", Intro);
        Assert.True(O("dialogPanel").activeSelf);
        Assert.Equal(0, Story.step);
        Run(Free);
        Assert.False(C<Player>("Player").playerBlock);
        Assert.True(O("cross").activeSelf);
        Assert.Equal(Place("startPos"), Place("Player"));
        Assert.Equal(1, Story.step);
    }

    [Fact]
    public void FPlaysTheNextLineWithItsSpeakerAndPortrait()
    {
        Start("Level1test", Intro, "wait 1", "press F", "wait 1");
        Assert.Equal(1, Story.step);
        Assert.Equal("???", Text("persName"));
        Assert.Equal("Выбирай.", Text("persSpeach"));
        Assert.Equal("angelAva", C<SpriteRenderer>("portrait").sprite.name);
        Run("send Player JumpTo 34", "wait 1");
        Assert.Equal("....Что?", Text("persSpeach"));
        Assert.Equal("arhangelOh", C<SpriteRenderer>("portrait").sprite.name);
    }

    [Fact]
    public void WhereCanSkipIsFalseOnlyTheAnimationEventsAdvance()
    {
        // At step 17, F gives 18. The Skip event alone moves the story to 19; after CantSkip, F
        // does nothing until CanSkip lets the next F reach 20.
        Start("Level1test", Intro, "send Player JumpTo 17", "press F");
        Assert.Equal(18, Story.step);
        Run("send playerCam WingsOn", "send playerCam Skip");
        Assert.True(O("wings").activeSelf);
        Assert.Equal(19, Story.step);
        Run("send playerCam CantSkip", "press F");
        Assert.Equal(19, Story.step);
        Run("send playerCam CanSkip", "press F");
        Assert.Equal(20, Story.step);
    }

    [Fact]
    public void TheChoiceLeadsToTheSeraphOrReloadsTheLevel()
    {
        Start("Level1test", Intro, "send Player JumpTo 8");
        Assert.True(O("choicePanel").activeSelf);
        Assert.True(Cursor.visible);
        Assert.False(O("nextButton").activeSelf);
        Run("send Player JumpTo 13");
        Assert.Equal(14, Story.step);
        Assert.False(O("choicePanel").activeSelf);
        Assert.False(Cursor.visible);

        // Start builds a new host, so this path begins fresh: NextNext and two F reach 12, and one
        // F more reloads the level. The 0.1 s wait is needed because a loaded scene replaces the
        // old one only at the next frame; the new Player's story then reads -1.
        Start("Level1test", Intro, "send Player JumpTo 8", "send Player NextNext", "press F", "press F");
        Assert.Equal(12, Story.step);
        Assert.False(O("choicePanel").activeSelf);
        GameObject before = O("Player");
        Run("press F", "wait 0.1");
        Assert.NotSame(before, O("Player"));
        Assert.Equal(-1, Story.step);
    }

    [Fact]
    public void TheCrosshairNamesPicturesAndEOpensTheDoorOnceAndTogglesTheLights()
    {
        Start("Level1test", Intro, Free, "aim pic");
        Assert.Equal("pic", Text("cross"));
        Run("aim nearBad");
        Assert.Equal(".", Text("cross"));
        // Two E presses at the door count its open trigger once, while each E at the lamp toggles
        // its light.
        Run("aim door", "press E", "press E");
        Assert.Equal(1, Given("door", "open"));
        Run("aim tableLamp", "press E");
        Assert.False(O("lampLight").activeSelf);
        Run("press E");
        Assert.True(O("lampLight").activeSelf);
        Run("aim gir", "press E");
        Assert.False(O("girLight").activeSelf);
    }

    [Fact]
    public void BooksOpenOnlyAfterBookQuestAndAllFourAdvanceTwentySecondsLater()
    {
        // Before step 62 a book stays closed. After page1 is closed the story is still at 63 at
        // 19.9 s and reaches 64 by 20.1 s; reading a book again afterwards advances nothing.
        Start("Level1test", Intro, Free, "go godRoomOut", "aim BOOK1", "press E");
        Assert.False(O("page1").activeSelf);
        Run("send Player JumpTo 62");
        Assert.True(Story.bookQuest);
        for (int i = 1; i <= 4; i++)
        {
            Run("aim BOOK" + i, "press E");
            Assert.True(O("page" + i).activeSelf);
        }
        Run("send Player BookClose page1", "wait 19.9");
        Assert.False(O("page1").activeSelf);
        Assert.Equal(63, Story.step);
        Run("wait 0.2");
        Assert.Equal(64, Story.step);
        Run("aim BOOK1", "press E", "wait 21");
        Assert.Equal(64, Story.step);
    }

    [Fact]
    public void StoryTriggersTeleportOpenAndAdvance()
    {
        // Each trigger moves the story: exit teleports to the corridor by 27, the god room gives
        // 40, angel111 gives 47, and jokeTrigger gives 71 and removes itself.
        Start("Level1test", Intro, Free, "send Player JumpTo 25", "go exit", "wait 10");
        Assert.Equal(27, Story.step);
        Assert.Equal(Place("corridor"), Place("Player"));
        Run("send Player JumpTo 38", "go godDoorTrigger", "go godRoom");
        Assert.Equal(1, Given("godDoor", "open"));
        Assert.Equal(40, Story.step);
        Run("send Player JumpTo 44", "send Player JumpTo 45", "go angel111");
        Assert.Equal(47, Story.step);
        Run("send Player JumpTo 47", "go mopRoomTrigger", "wait 10");
        Assert.Equal(Place("mopRoom"), Place("Player"));
        Run("go mopPickup", "go mopRoomOutTrigger", "wait 10");
        Assert.True(O("heldMop").activeSelf);
        Assert.Equal(Place("mopRoomOut"), Place("Player"));
        Run("send Player JumpTo 69", "go jokeTrigger");
        Assert.Equal(71, Story.step);
        Assert.Null(O("jokeTrigger"));
    }

    [Fact]
    public void TimedTeleportsTheDevilAndTheEndingRunByThemselves()
    {
        // No input here: within the waits 67 becomes 69 with a teleport, 83 becomes 85 and then 86
        // with the devil, 95 becomes 97 with a looped sound, and 106 reloads the level with the
        // cursor shown.
        Start("Level1test", Intro, Free, "send Player JumpTo 67", "wait 5");
        Assert.Equal(69, Story.step);
        Assert.Equal(Place("stairwayEscape"), Place("Player"));
        Run("send Player JumpTo 83", "wait 5");
        Assert.Equal(85, Story.step);
        Assert.Equal(Place("cofePortal"), Place("Player"));
        Run("wait 11");
        Assert.True(O("devil").activeSelf);
        Assert.Equal(86, Story.step);
        Run("send Player JumpTo 95", "wait 13");
        Assert.Equal(97, Story.step);
        AudioSource sound = C<AudioSource>("Player");
        Assert.Equal("voidSound", sound.clip.name);
        Assert.True(sound.loop);
        GameObject before = O("Player");
        Run("send Player JumpTo 106", "wait 5.1");
        Assert.NotSame(before, O("Player"));
        Assert.True(Cursor.visible);
    }

    [Fact]
    public void NarrationLinesReachStep55WithNoInput()
    {
        Start("Level1test", Intro, "send Player JumpTo 51");
        Assert.True(O("storyText").activeSelf);
        Run("wait 20");
        Assert.Equal(55, Story.step);
        Assert.False(O("storyText").activeSelf);
        Assert.True(O("dialogPanel").activeSelf);
    }

    [Fact]
    public void ThirdTouchRemovesAStainAndOnlyTheFourthStainAdvances()
    {
        // Touches alternate between stains because only a beginning overlap triggers. dirt1 goes
        // on its third visit (mopWork 1), dirt2 on its third in the next run (2), dirt3 on its
        // third (3); the step stays 48 until dirt4's third visit makes 4 and gives 49.
        Start("Level1test", Intro, Free, "send Player JumpTo 47", "go mopPickup", "go dirt1");
        Assert.Equal(0.6f, C<Renderer>("dirt1").material.color.a, 3);
        Run("go dirt2", "go dirt1", "go dirt2", "go dirt1");
        Assert.Null(O("dirt1"));
        Assert.Equal(1, Story.mopWork);
        Run("go dirt2", "go dirt3", "go dirt4", "go dirt3", "go dirt4", "go dirt3");
        Assert.Equal(3, Story.mopWork);
        Assert.Equal(48, Story.step);
        Run("go dirt4");
        Assert.Equal(4, Story.mopWork);
        Assert.Equal(49, Story.step);
    }

    [Fact]
    public void BlockedPlayerStaysAndTheFinalSceneLookIsSlowAndClamped()
    {
        // Locked at 26, forward input for 0.5 s leaves the player in place while R still lights
        // the flashlight. At 82, Mouse X 1 for 0.5 s turns the camera 6 degrees, and Mouse X 100
        // stops at 60.
        Start("Level1test", Intro, Free, "send Player JumpTo 26");
        Vector3 before = Place("Player");
        Run("axis Vertical 1", "press R", "wait 0.5", "axis Vertical 0");
        Assert.Equal(before, Place("Player"));
        Assert.True(O("flashLight").activeSelf);
        Run("send Player JumpTo 82", "axis Mouse X 1", "wait 0.5");
        Assert.True(C<Player>("Player").finalScene);
        Assert.Equal(6f, Yaw(), 1);
        Run("axis Mouse X 100", "wait 0.5");
        Assert.Equal(60f, Yaw(), 1);
    }

    /// <summary>
    /// Camera heading in degrees from atan2 of forward's x and z: (0, 0, 1) gives 0 and (1, 0, 1)
    /// gives 45.
    /// </summary>
    static float Yaw()
    {
        Vector3 look = O("playerCam").transform.localRotation * Vector3.forward;
        return (float)(System.Math.Atan2(look.x, look.z) * 180 / System.Math.PI);
    }
}
