/*
 * Plays the Puzzle scene through console commands and checks walking and looking, the Dialog story
 * on gameControl, the aim-and-E puzzles kept by rayskan on the Player, the lift code, the portal
 * timing, and the camera sway and its event hooks. Tests reach a stretch of the story by repeating
 * F or the camera's NextEffect event a counted number of times, and O jumps past the choice.
 */
using UnityEngine;
using Xunit;

/// <summary>The puzzle level: the player's control, the Dialog story, the puzzles (rayskan) and the camera (CamControllEffects).</summary>
public class PuzzleTests : Play
{
    static Dialog Story => C<Dialog>("gameControl");

    const string Next = "send playerCam NextEffect";

    [Fact]
    public void PlayerWalksRunsJumpsTurnsAndTogglesTheFlashlight()
    {
        // One second forward moves the player 7.5 along z; one more second with LeftShift reaches
        // 19, so running covers 11.5 in that second. A jump rises above 1 within 0.2 s and is back
        // at 0 a second later.
        Start("Puzzle", "axis Vertical 1", "wait 1");
        Assert.Equal(7.5f, Place("Player").z, 1);
        Run("hold LeftShift", "wait 1", "release LeftShift", "axis Vertical 0");
        Assert.Equal(19f, Place("Player").z, 1);
        Run("hold Jump", "wait 0.2", "release Jump");
        Assert.True(Place("Player").y > 1);
        Run("wait 1", "axis Mouse X 45", "wait 0.0167", "axis Mouse X 0", "press R");
        Assert.Equal(0f, Place("Player").y);
        Assert.Equal(1f, (O("Player").transform.rotation * Vector3.forward).x, 3);
        Assert.False(O("flashLight").activeSelf);
    }

    [Fact]
    public void PitchStaysWithinLookXLimitAndPlayerNormalHandsTheBodyBack()
    {
        // A forward y of -0.985 is about 80 degrees down, since sin 80° ≈ 0.985; the pitch stops
        // there however far the mouse pushes.
        Start("Puzzle", "axis Mouse Y -100", "wait 0.2");
        Assert.Equal(-0.985f, (O("playerCam").transform.localRotation * Vector3.forward).y, 3);
        Run("axis Mouse Y 0", "send Player PlayerNormal");
        Assert.False(C<CharacterController>("Player").enabled);
        Assert.True(C<Rigidbody>("Player").isKinematic);
        Assert.False(C<Player>("Player").playerBlock);
    }

    [Fact]
    public void DialogPlaysLinesTheChoiceTheGlowTheChairAndGameOver()
    {
        Start("Puzzle", "press F", "press F", "press F", "press F", "wait 1");
        Assert.Equal(3, Story.step);
        Assert.Equal("Шин Тсукими", Text("persName"));
        Assert.Equal("Бл#$!....", Text("persSpeach"));
        Assert.Equal("selfAva", C<UnityEngine.UI.Image>("portrait").sprite.name);
        Run(Times(46, Next));
        Assert.Equal(49, Story.step);
        Assert.True(O("choicePanel").activeSelf);
        Assert.True(Cursor.visible);
        Run("press O", "press F", "press F", "press F", "press F");
        Assert.False(O("choicePanel").activeSelf);
        Assert.Equal(54, Story.step);
        Assert.True(C<Renderer>("SOU").material.IsKeywordEnabled("_EMISSION"));
        Assert.Equal(Color.red.ToString(), C<Renderer>("SOU").material.GetColor("_EmissionColor").ToString());
        Assert.False(O("cross").activeSelf);
        Run("press F");
        Assert.Equal(57, Story.step);
        Assert.Equal(Place("finalChair"), Place("Player"));
        Assert.Equal(true, Given("playerCam", "wakeUp"));
        Run(Next, "press F", "press F", "press F");
        Assert.Equal(61, Story.step);
        Assert.Equal(true, Given("playerCam", "gameover"));
    }

    [Fact]
    public void OJumpsToTheLineAfterTheChoiceFromAnywhere()
    {
        Start("Puzzle", "press O");
        Assert.Equal(50, Story.step);
        Run("press F", "press O");
        Assert.Equal(50, Story.step);
    }

    [Fact]
    public void PuzzlesLeadFromTheKnifeThroughTheDoorToTheLiftCode()
    {
        Start("Puzzle", Times(18, "press F"));
        Run("aim key");
        Assert.Equal("взять нож", Text("cross"));
        Run("press E", "aim pic1");
        Assert.True(C<rayskan>("Player").key);
        Assert.Equal("уничтожить", Text("cross"));
        // With the knife taken, two E on killedPic hide pic1, open the lever and free the falling
        // picture while the step stays 18.
        Run("press E", "aim killedPic", "press E", "press E");
        Assert.False(O("pic1").activeSelf);
        Assert.Equal(18, Story.step);
        Assert.Equal(true, Given("lever", "open"));
        Assert.False(C<Rigidbody>("fallPicture").isKinematic);
        // button1 makes the exit door a trigger at 21; going through it brings the player within
        // 0.5 of the corridor, and the lift trigger closes the lift at 23.
        Run("press F", "press F", "aim button1", "press E");
        Assert.True(O("greenButton").activeSelf);
        Assert.False(O("redButton").activeSelf);
        Assert.True(C<BoxCollider>("exitDoor").isTrigger);
        Assert.Equal(21, Story.step);
        Run("press F", "go exitDoor");
        Assert.True((Place("corridor") - Place("Player")).magnitude < 0.5f);
        Run("go liftTrigger");
        Assert.Equal(true, Given("lift", "liftClosed"));
        Assert.Equal(23, Story.step);
        Run(Times(15, Next));
        Run("aim 0", "press E", "aim 4", "press E", "aim 2", "press E");
        Assert.Equal(39, Story.step);
    }

    [Fact]
    public void ThePaintingAndTheKnifeWaitTheirTurn()
    {
        Start("Puzzle", "aim pic1", "press E");
        Assert.Equal("Странная картина", Text("cross"));
        Assert.True(O("pic1").activeSelf);
        Run("aim key", "press E");
        Assert.Equal(".", Text("cross"));
        Assert.NotNull(O("key"));
    }

    [Fact]
    public void AWrongLiftCodeTurnsTheButtonsWhiteForANewTry()
    {
        // The third wrong digit keeps the step at 38, resets tries to 0 and turns the pressed
        // buttons from yellow back to white, so the right code 0, 4, 2 still reaches 39.
        Start("Puzzle", Times(38, Next));
        Run("go liftTrigger", "aim 1", "press E", "aim 4", "press E");
        Assert.Equal(Color.yellow.ToString(), C<Renderer>("1").material.color.ToString());
        Run("aim 3", "press E");
        Assert.Equal(38, Story.step);
        Assert.Equal(0, C<rayskan>("Player").tries);
        foreach (string button in new[] { "1", "4", "3" })
            Assert.Equal(Color.white.ToString(), C<Renderer>(button).material.color.ToString());
        Run("aim 0", "press E", "aim 4", "press E", "aim 2", "press E");
        Assert.Equal(39, Story.step);
    }

    [Fact]
    public void ThePortalFadesAtSevenAndMovesThePlayerOnceAtTen()
    {
        // darkIn is unset at 6.9 s and set once by 9.9 s, with the player not yet moved; by 10.1 s
        // the player is in finalRoom at 42, and 11 s more add no step.
        Start("Puzzle", Times(42, Next));
        Run("wait 6.9");
        Assert.Null(Given("layOut", "darkIn"));
        Run("wait 3");
        Assert.Equal(1, Given("layOut", "darkIn"));
        Assert.Equal(41, Story.step);
        Assert.NotEqual(Place("finalRoom"), Place("Player"));
        Run("wait 0.2");
        Assert.Equal(Place("finalRoom"), Place("Player"));
        Assert.Equal(42, Story.step);
        Run("wait 11");
        Assert.Equal(42, Story.step);
    }

    [Fact]
    public void MouseSwaysTheCameraWithinMaxMoveAndTheHooksWork()
    {
        // Mouse X 1 for 0.5 s shifts the camera 0.3 along x; huge inputs are held at 2 and -2.
        Start("Puzzle", "axis Mouse X 1", "wait 0.5");
        Assert.Equal(0.3f, O("playerCam").transform.localPosition.x, 3);
        Run("axis Mouse X 1000", "axis Mouse Y -1000", "wait 0.1");
        Assert.Equal(2f, O("playerCam").transform.localPosition.x);
        Assert.Equal(-2f, O("playerCam").transform.localPosition.y);
        Run(Next, "send playerCam ArbuzSpawn", "send playerCam LayOut2Spawn");
        Assert.Equal(0, Story.step);
        Assert.True(O("arbuz").activeSelf && O("layOut2").activeSelf);
        // ToMain loads the menu, which is found after 0.1 s because a load takes effect at the
        // next frame.
        Run("send playerCam ToMain", "wait 0.1");
        Assert.NotNull(C<Menuscript>("gameControl"));
    }

    [Fact]
    public void ALineSkippedMidTypingLeavesTheNewLinesText()
    {
        Start("Level1test", "send playerCam PlayerStart", "send Player JumpTo 2", "press F", "wait 3");
        Assert.Equal("СТОП, ЧЕГО?!", Text("persSpeach"));
        // A second F at 0.3 s, while a line is typing, moves on; after the wait the speech holds
        // the next line whole.
        Start("Puzzle", "press F", "wait 0.3", "press F", "wait 4");
        Assert.Equal("..и вот, и потом я.....о, ты очнулся!", Text("persSpeach"));
    }
}
