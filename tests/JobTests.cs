/*
 * Plays the game's jobs one after another as a player would. Each test opens the menu or a level
 * through inherited helpers and feeds scripted commands such as clicks, taps, drags, waits and
 * trigger enters to Run. It then checks scene indexes, sprites, texts, positions, animator
 * triggers and physics bodies. Waits advance game time, so a check placed just before or just
 * after a wait pins down when a change happens, not only that it happens. Static fields of game
 * types are read directly where the game keeps its state there.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of the game, run from the start as the player runs it.
/// </summary>
public class JobTests : GameTest
{
    [Fact]
    public void Logo_LoadsTheMenuWhenItsClipEnds()
    {
        Host.Start();
        // The menu scene loads between 0.9 and 1.0 seconds in: at 0.9 the scene is still 0, and
        // one more 0.1 brings it to 1.
        Run("wait 0.9");
        Assert.Equal(0, Scene);
        Run("wait 0.1");
        Assert.Equal(1, Scene);
    }

    [Fact]
    public void MenuOpens_LabelsTheLevelButtonsAndShowsTheirLocks()
    {
        OpenMenu();
        Assert.Equal("关卡 2", Text(Levels + "Level 2/Text"));
        // On fresh progress the sprite names show Level 1 unlocked and Level 2 locked, and the
        // levels file already holds an unlocked entry for level 1.
        Assert.Equal("Nolocked", Sprite(Levels + "Level 1"));
        Assert.Equal("Locked", Sprite(Levels + "Level 2"));
        Assert.Contains("<Level id=\"1\" name=\"level 1\" unlock=\"1\" />", LevelsFile);
    }

    [Fact]
    public void MenuIntro_KeepsTheMusicAndDropsSphereAndCubeOnce()
    {
        OpenMenu();
        GameObject music = Find("BackgroundMusic");
        // The sphere starts without a body and has a mass 2 body and a circle collider by 0.2
        // seconds.
        Assert.Null(Body("Sphere"));
        Run("wait 0.2");
        Assert.Equal(2, Body("Sphere").mass);
        Assert.NotNull(Find("Sphere").GetComponent<CircleCollider2D>());
        Assert.NotNull(Body("Cube"));
        Run("wait 0.5");
        // After another 0.5 seconds it still has exactly one Rigidbody2D, so the intro drop does
        // not add a second body.
        Assert.Single(Find("Sphere").components.OfType<Rigidbody2D>());
        Run("click " + Levels + "Level 1", "wait 0.1");
        // The same music object survives loading a level and keeps playing.
        Assert.Same(music, Find("BackgroundMusic"));
        Assert.True(music.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void StartGame_FadesToBlackThenLoadsTheFirstLockedId()
    {
        OpenMenu();
        Run("click Canvas/StartGamBtn");
        // The fade starts at once, but the load comes only at 2.0 seconds: the scene is still 1 at
        // 1.9.
        Assert.Equal("Black", Triggers("Canvas/BlackScene").Last());
        Run("wait 1.9");
        Assert.Equal(1, Scene);
        Run("wait 0.1");
        Assert.Equal(2, Scene);
    }

    [Fact]
    public void LevelSelect_OpensClosesAndLoadsOnlyUnlockedLevels()
    {
        OpenMenu();
        Run("click Canvas/SelectLevelButton", "click Canvas/LevelUI/SeleLevUI/CloseLevUIButton");
        // Open then close fire their animator triggers in that order.
        Assert.Equal(new[] { "Big", "Small" }, Triggers("Canvas/LevelUI"));
        // A locked button does nothing, even after a wait. The unlocked Level 1 loads scene 2 with
        // no wait at all.
        Run("click " + Levels + "Level 2", "wait 0.1");
        Assert.Equal(1, Scene);
        Run("click " + Levels + "Level 1");
        Assert.Equal(2, Scene);
    }

    [Fact]
    public void Exit_QuitsTheGame()
    {
        OpenMenu();
        Run("click Canvas/ExitButton");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void Mute_FromMenuAndLevelStopsMusicSwapsSpriteAndSkipsWinMusic()
    {
        OpenMenu("111");
        // Muting swaps the button sprite, and the mute carries into the level's own button.
        Run("click Canvas/Silence");
        Assert.False(Find("BackgroundMusic").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("Silence", Sprite("Canvas/Silence"));
        Run("click " + Levels + "Level 3", "wait 0.1");
        Assert.Equal("Silence", Sprite("UI/GameScene/SilenceButton"));
        Run("click UI/GameScene/BeginButton", "enter Sphere Destination");
        // Reaching the destination while muted leaves the win music silent.
        Assert.False(Find("太空背景").GetComponent<AudioSource>().isPlaying);
        // Unmuting from the level restores the menu music, the static flag and the sprite.
        Run("click UI/GameScene/SilenceButton");
        Assert.True(Find("BackgroundMusic").GetComponent<AudioSource>().isPlaying);
        Assert.False(GameMenuManager.isSilence);
        Assert.Equal("NoSilence", Sprite("UI/GameScene/SilenceButton"));
    }

    [Fact]
    public void LevelOpens_ShowsItsNameAndRemembersTheBallsStart()
    {
        OpenLevel(3);
        Assert.Equal("关卡 3", Text("UI/GameScene/LevelName"));
        Run("click UI/GameScene/BeginButton");
        // The sphere is moved after Begin, and Back still returns it to the start position
        // recorded when the level opened.
        Find("Sphere").transform.position = new Vector3(10, 10);
        Run("click UI/GameScene/BackButton");
        Assert.Equal("(200, 440)", Position("Sphere"));
    }

    [Fact]
    public void PlaceABox_PreviewsInsideDropsThereAndSnapsBackOutside()
    {
        OpenLevel(3);
        // While dragging, a Ray preview exists. Ending the drag removes it and places BoxOne at
        // the drop point, which takes one from the count (x1).
        Host.BeginDrag(Find("UI/GameScene/OneBoxTool/OneBox"), new Vector2(400, 300));
        Assert.NotNull(Find("Ray(Clone)"));
        Host.EndDrag();
        Assert.Null(Find("Ray(Clone)"));
        Assert.Equal("(400, 300)", Position("BoxOne(Clone)"));
        Assert.Equal("x1", Text("UI/GameScene/OneBoxTool/OneBoxCount"));
        // A drop at 750 lies outside the play area, so no box appears, the count stays x2 and the
        // tool icon returns to its palette slot.
        Drop("TwoBox", 750);
        Assert.Null(Find("BoxTwo(Clone)"));
        Assert.Equal("x2", Text("UI/GameScene/TwoBoxTool/TwoBoxCount"));
        Assert.Equal("(160, 40)", Position("UI/GameScene/TwoBoxTool/TwoBox"));
    }

    [Fact]
    public void PlacePortals_OneAloneWarnsAndThePairFreesTheBoxes()
    {
        OpenLevel(2);
        // Pressing the blue portal plays its animation and greys the box item while placement is
        // pending.
        Run("down UI/GameScene/BlueWormhole");
        Assert.Equal("Play", Triggers("UI/GameScene/BlueWormhole").Last());
        Assert.Equal(Color.grey, Colour("UI/GameScene/OneBoxTool/OneBox"));
        Run("tap 550 250");
        // The placed portal gets a z rotation of 90, and exactly one active road marker shows
        // where it is.
        Assert.Equal("(550, 250)", Position("Wormhole(Clone)"));
        Assert.Equal(90, Find("Wormhole(Clone)").transform.eulerAngles.z);
        Assert.Single(Host.ActiveObjects(), obj => obj.name == "RoadWormhole");
        // Beginning with only one portal placed shows a warning instead of starting.
        Run("click UI/GameScene/BeginButton");
        Assert.Equal("传送门未放置完全", Text("UI/GameScene/Warn"));
        Run("down UI/GameScene/YellowWormhole", "tap 300 300");
        Assert.NotNull(Find("Wormhole2(Clone)"));
        // Placing the second portal whitens the box item and re-enables its PlaceObject.
        Assert.Equal(Color.white, Colour("UI/GameScene/OneBoxTool/OneBox"));
        Assert.True(Find("UI/GameScene/OneBoxTool/OneBox").GetComponent<PlaceObject>().enabled);
    }

    [Fact]
    public void TakeBack_DoubleTapRemovesABoxWithRefundAndAPortalWithItsMarker()
    {
        OpenLevel(2);
        Drop("OneBox", 400);
        // The one-second wait keeps the blue portal's placing tap from pairing with a later tap as
        // a double tap.
        Run("enter BoxOne(Clone) GameArea", "down UI/GameScene/BlueWormhole", "tap 300 300", "wait 1");
        // Two taps on the box 0.4 seconds apart count as a double tap and fire TakeBack.
        Run("down UI/GameScene/YellowWormhole", "tap 400 300", "wait 0.4", "tap 400 300");
        Assert.Equal(new[] { "TakeBack" }, Triggers("BoxOne(Clone)"));
        Run("wait 0.3");
        // The box is gone 0.3 seconds later, and its count is refunded to x2.
        Assert.Null(Find("BoxOne(Clone)"));
        Assert.Equal("x2", Text("UI/GameScene/OneBoxTool/OneBoxCount"));
        // A double tap on the blue portal removes the portal and its marker at once. A new marker
        // appears at the portal's old place 0.2 seconds later, and only one is active.
        Run("tap 300 300", "tap 300 300", "wait 0.3");
        Assert.Null(Find("Wormhole(Clone)"));
        Assert.Null(Find("RoadWormhole(Clone)"));
        Run("wait 0.2");
        Assert.Equal("(300, 300)", Position("RoadWormhole(Clone)"));
        Assert.Single(Host.ActiveObjects(), obj => obj.name == "RoadWormhole(Clone)");
    }

    [Fact]
    public void DropTheBall_GivesItABodyOnceAndGreysThePalette()
    {
        OpenLevel(3);
        // A second Begin click does not reset the drop: the body keeps mass 2 and the velocity (0,
        // -5) set between the clicks.
        Run("click UI/GameScene/BeginButton", "velocity Sphere 0 -5", "click UI/GameScene/BeginButton");
        Assert.Equal(2, Body("Sphere").mass);
        Assert.Equal("(0, -5)", Body("Sphere").velocity.ToString());
        Assert.NotNull(Find("Sphere").GetComponent<CircleCollider2D>());
        // Once the ball drops, palette items are greyed and their PlaceObject is disabled.
        Assert.Equal(Color.grey, Colour("UI/GameScene/YellowWormhole"));
        Assert.False(Find("UI/GameScene/ThreeBoxTool/ThreeBox").GetComponent<PlaceObject>().enabled);
    }

    [Fact]
    public void BallBack_LeavingTheAreaResetsBallPaletteAndBrokenBoxThree()
    {
        OpenLevel(3);
        // A hit at speed 3 breaks BoxThree within 0.2 seconds.
        Run("click UI/GameScene/BeginButton", "velocity Sphere 0 -3", "enter Sphere RecordV", "hit Sphere BoxThree 0 1", "wait 0.2");
        Assert.Null(Find("BoxThree"));
        Find("Sphere").transform.position = new Vector3(10, 10);
        // Leaving the game area restores the sphere to its start, strips its body and collider,
        // whitens the palette and brings BoxThree back to its place.
        Run("exit Sphere GameArea");
        Assert.Equal("(200, 440)", Position("Sphere"));
        Assert.Null(Body("Sphere"));
        Assert.Null(Find("Sphere").GetComponent<Collider2D>());
        Assert.Equal(Color.white, Colour("UI/GameScene/BlueWormhole"));
        Assert.Equal("(400, 220)", Position("BoxThree"));
    }

    [Fact]
    public void BallContacts_StoneReflectsTheRecordedVelocityAndHardHitsBreakBoxThree()
    {
        OpenLevel(3);
        Run("click UI/GameScene/BeginButton", "velocity Sphere 3 -4", "enter Sphere RecordVelocity");
        // Entering RecordVelocity stores the current velocity in a static field.
        Assert.Equal("(3, -4)", SphereSpeed.sphereVelocity.ToString());
        // The velocity is zeroed before the stone hit, yet the result is (3, 4), the recorded (3,
        // -4) with its vertical part flipped, so the bounce comes from the stored value and not
        // the current one.
        Run("velocity Sphere 0 0", "hit Sphere Stone 0 1");
        Assert.Equal("(3, 4)", Body("Sphere").velocity.ToString());
        // At speed 1.5 the hit spawns the break effect and moves BoxThree to (-8, -8) at once; the
        // box itself is destroyed 0.1 seconds later.
        Run("velocity Sphere 0 -1.5", "enter Sphere RecordV", "hit Sphere BoxThree 0 1");
        Assert.NotNull(Find("ThreeBoxDestory(Clone)"));
        Assert.Equal("(-8, -8)", Position("BoxThree"));
        Run("wait 0.1");
        Assert.Null(Find("BoxThree"));
    }

    [Fact]
    public void WormholeTransit_MovesTheBallToTheExitAndLaunchesItByTheRotations()
    {
        OpenLevel(2);
        Run("down UI/GameScene/BlueWormhole", "tap 300 300", "down UI/GameScene/YellowWormhole", "tap 550 250");
        Run("click UI/GameScene/BeginButton", "velocity Sphere 3 -4", "enter Sphere Wormhole(Clone)");
        // Entering a portal plays Come and removes the body, so physics cannot move the ball
        // during transit.
        Assert.Equal("Come", Triggers("Sphere").Last());
        Assert.Null(Body("Sphere"));
        Run("wait 0.3");
        // After 0.3 seconds the ball sits at the exit's OutPosition and plays Out, still bodiless.
        Assert.Equal(Position("Wormhole2(Clone)/OutPosition"), Position("Sphere"));
        Assert.Equal("Out", Triggers("Sphere").Last());
        Assert.Null(Body("Sphere"));
        Run("wait 0.3");
        // Another 0.3 seconds restores a mass 2 body, launched at (4, 0) from an entry of (3, -4).
        Assert.Equal("(4, 0)", Body("Sphere").velocity.ToString());
        Assert.Equal(2, Body("Sphere").mass);
    }

    [Fact]
    public void MovingRoad_RisesWhileUpIsInsideAndReturnsWhenItLeaves()
    {
        OpenLevel(3);
        Run("enter Up RoadTrigger", "wait 0.5");
        // The road starts at 200 and is partway up at 202.08 after 0.5 seconds. It tops out at 204
        // and returns to 200 within a second of Up leaving.
        Assert.Equal("(650, 202.08)", Position("MoveRoad"));
        Run("wait 1");
        Assert.Equal("(650, 204)", Position("MoveRoad"));
        Run("exit Up RoadTrigger", "wait 1");
        Assert.Equal("(650, 200)", Position("MoveRoad"));
    }

    [Fact]
    public void Win_PlaysMusicSavesProgressGathersParticlesAndShowsTheResult()
    {
        OpenMenu();
        Run("click Canvas/StartGamBtn", "wait 2.1");
        Drop("OneBox", 400);
        Run("click UI/GameScene/BeginButton", "enter Sphere Destination");
        // Winning plays the win music, removes the ball's body and unlocks level 2 in the file.
        Assert.True(Find("太空背景").GetComponent<AudioSource>().isPlaying);
        Assert.Null(Body("Sphere"));
        Assert.Contains("<Level id=\"2\" name=\"level 2\" unlock=\"1\" />", LevelsFile);
        ParticleSystem particles = Find("ParticleMove").GetComponent<ParticleSystem>();
        // The particles are pulled to one point with emission stopped, so no new ones appear.
        Assert.Equal("(-200, 140)", particles.alive[0].position.ToString());
        Assert.False(particles.emission.enabled);
        Run("wait 0.3");
        // The panel obscures at 0.3 seconds, the result UI slides out a second later, and its text
        // is set 1.5 seconds after that.
        Assert.Equal("Obscure", Triggers("ChangeScenePanel").Last());
        Run("wait 1");
        Assert.Equal("Out", Triggers("ReachDesUI").Last());
        Run("wait 1.5");
        Assert.Equal("到达目的地", Text("ReachDesUI/Text"));
    }

    [Fact]
    public void AfterALevel_ContinueReplayAndReturnToMenu()
    {
        OpenLevel(2);
        // Continue fades to black, and the next level's scene, 4, loads after 0.5 seconds.
        Run("click UI/GameScene/BeginButton", "click ReachDesUI/ContinueButton");
        Assert.Equal("Black", Triggers("ChangeScenePanel").Last());
        Run("wait 0.5");
        Assert.Equal(4, Scene);
        GameObject manager = Find("GameManager");
        Run("click UI/GameScene/ReplayButton");
        Assert.Equal(4, Scene);
        // Replay here reloads the same scene with a new GameManager object.
        Assert.NotSame(manager, Find("GameManager"));
        GameObject music = Find("BackgroundMusic");
        GameObject ads = Find("ADmanager");
        Run("wait 1", "click UI/GameScene/ReturnMenuButton");
        Assert.Equal(1, Scene);
        // Returning to the menu destroys the level's music and ad objects; Unity's == null is true
        // for destroyed objects.
        Assert.True(music == null && ads == null);
        int loads = 0;
        // The handler counts ad availability events, and exactly one fires within 1.1 seconds of
        // reaching the menu.
        Vungle.adPlayableEvent += (placementID, adPlayable) => loads++;
        Run("wait 1.1");
        Assert.Equal(1, loads);
    }

    [Fact]
    public void Tutorials_LeadThroughTheirStepsAndHoldBackOtherButtons()
    {
        OpenMenu("111");
        Run("click " + Levels + "Level 1", "wait 0.1");
        GameObject manager = Find("GameManager");
        Run("click UI/GameScene/ReplayButton");
        // In tutorial level 1, Replay keeps the same GameManager, unlike the replay after level 2,
        // and the first tutorial step plays once.
        Assert.Same(manager, Find("GameManager"));
        Assert.Equal(new[] { "PlayOne" }, Triggers("UI/Teach"));
        Drop("OneBox", 400);
        Run("click UI/GameScene/BeginButton");
        // Placing the box and beginning run both tutorial steps in order, and the ball still
        // drops.
        Assert.Equal(new[] { "PlayOne", "StopOne", "PlayTwo", "StopTwo" }, Triggers("UI/Teach"));
        Assert.NotNull(Body("Sphere"));
        Run("click UI/GameScene/ReturnMenuButton", "wait 0.1", "click " + Levels + "Level 2", "wait 0.1");
        Run("down UI/GameScene/YellowWormhole", "tap 300 300", "click UI/GameScene/BeginButton");
        // Level 2's portal tutorial runs its own steps before the shared Begin step.
        Assert.Equal(new[] { "PlayOneWorm", "StopOneWorm", "PlayTwoWorm", "StopTwoWorm", "PlayTwo", "StopTwo" }, Triggers("UI/TeachWorm"));
    }

    [Fact]
    public void HintByAd_PlaysAfterTheWarnAnimationAndCloseTipRestoresTheUi()
    {
        OpenLevel(3);
        // A tips click at 0.9 seconds shows no tip even 0.1 seconds later.
        Run("wait 0.9", "click UI/GameScene/TipsButton", "wait 0.1");
        Assert.Null(Find("Tip/TipText"));
        // A second click shows the tip within 0.04 seconds and hides the game UI.
        Run("click UI/GameScene/TipsButton", "wait 0.04");
        Assert.NotNull(Find("Tip/TipText"));
        Assert.Null(Find("UI/GameScene"));
        // Closing removes both the tip and the close button and cancels the warning animation.
        Run("click UI/CloseTip");
        Assert.Null(Find("Tip/TipText"));
        Assert.Null(Find("UI/CloseTip"));
        Assert.Equal("WarnCancel", Triggers("UI/GameScene/Warn").Last());
    }
}
