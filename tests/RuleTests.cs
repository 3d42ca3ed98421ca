/*
 * Checks the rules behind the jobs, with each test grouping related edge cases: saved level
 * progress, palette counts, portal pairing, take-back timing, ad states, sphere contacts and
 * portal exit speed. The constants hold the paths of the warning text and the palette items that
 * several tests read.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on, related cases together.
/// </summary>
public class RuleTests : GameTest
{
    const string Warn = "UI/GameScene/Warn";
    const string OneBox = "UI/GameScene/OneBoxTool/OneBox";
    const string Blue = "UI/GameScene/BlueWormhole";
    const string Yellow = "UI/GameScene/YellowWormhole";

    [Fact]
    public void LevelSystem_ReadsTheEarlierCopyAndSetsLevelsByNameOrId()
    {
        // Opened with this progress, both level 1 and level 3 show as unlocked, and Start still
        // loads scene 2 after two seconds.
        OpenMenu("001");
        Assert.Equal("Nolocked", Sprite(Levels + "Level 1"));
        Assert.Equal("Nolocked", Sprite(Levels + "Level 3"));
        Assert.Contains("id=\"1\" name=\"level 1\" unlock=\"1\"", LevelsFile);
        Run("click Canvas/StartGamBtn", "wait 2");
        Assert.Equal(2, Scene);
        // SetLevels1 addresses a level by id and SetLevels by name, and the file reflects both
        // changes.
        LevelSystem.SetLevels1(3, false);
        LevelSystem.SetLevels("level 2", true);
        Assert.Contains("id=\"2\" name=\"level 2\" unlock=\"1\"", LevelsFile);
        Assert.Contains("id=\"3\" name=\"level 3\" unlock=\"0\"", LevelsFile);
    }

    [Fact]
    public void PaletteCounts_TheLastBoxGreysTheItemAndARefundWhitensIt()
    {
        OpenLevel(3);
        // Two drops use up the box count. At x0 the item is greyed and disabled, so a third drop
        // places nothing and only two boxes exist.
        Drop("OneBox", 300);
        Drop("OneBox", 500);
        Assert.Equal("x0", Text("UI/GameScene/OneBoxTool/OneBoxCount"));
        Assert.Equal(Color.grey, Colour(OneBox));
        Assert.False(Find(OneBox).GetComponent<PlaceObject>().enabled);
        Drop("OneBox", 400);
        Assert.Equal(2, Host.ActiveObjects().Count(obj => obj.name == "BoxOne(Clone)"));
        // A box leaving the game area refunds one, which whitens and re-enables the item.
        Run("enter BoxOne(Clone) GameArea", "exit BoxOne(Clone) GameArea");
        Assert.Equal("x1", Text("UI/GameScene/OneBoxTool/OneBoxCount"));
        Assert.Equal(Color.white, Colour(OneBox));
        Assert.True(Find(OneBox).GetComponent<PlaceObject>().enabled);
    }

    [Fact]
    public void PortalPairing_BlueIsSolidAloneAndATriggerPairedAndEmptySpaceCancels()
    {
        OpenLevel(2);
        // A tap at 100, 40 leaves blue placement pending. A tap at 750, 550 then cancels it: Stop
        // plays, the box item whitens and no portal is made.
        Run("down " + Blue, "tap 100 40");
        Assert.True(MyGameManager.isPlaceBlueWormh);
        Run("tap 750 550");
        Assert.Equal("Stop", Triggers(Blue).Last());
        Assert.Equal(Color.white, Colour(OneBox));
        Assert.Null(Find("Wormhole(Clone)"));
        Run("down " + Blue, "tap 300 300");
        // A lone blue portal has a solid collider. It becomes a trigger, and the pair counts as
        // finished, only once yellow is placed.
        Assert.False(MyGameManager.isFinishWorm);
        Assert.False(Find("Wormhole(Clone)").GetComponent<Collider2D>().isTrigger);
        Assert.Equal(Color.white, Colour(Yellow));
        Run("down " + Yellow, "tap 550 250");
        Assert.True(MyGameManager.isFinishWorm);
        Assert.True(Find("Wormhole(Clone)").GetComponent<Collider2D>().isTrigger);
        // After Begin and Back, the box item is white again while both portal items stay grey.
        Run("click UI/GameScene/BeginButton", "click UI/GameScene/BackButton");
        Assert.Equal(Color.white, Colour(OneBox));
        Assert.Equal(Color.grey, Colour(Blue));
        Assert.Equal(Color.grey, Colour(Yellow));
    }

    [Fact]
    public void TakeBack_SlowTapsTakeNothingAndAMovingBallOnlyWarns()
    {
        OpenLevel(3);
        Drop("OneBox", 400);
        Drop("OneBox", 500);
        // Taps 0.5 seconds apart are not a double tap, so nothing is taken back.
        Run("wait 1", "tap 400 300", "wait 0.5", "tap 400 300", "wait 0.4");
        Assert.Empty(Triggers("BoxOne(Clone)"));
        Run("enter BoxOne(Clone) GameArea", "click UI/GameScene/BeginButton", "exit BoxOne(Clone) GameArea");
        // After Begin, a double tap only warns that the ball is not at its start, and the box
        // stays.
        Run("tap 500 300", "tap 500 300", "wait 0.4");
        Assert.Equal("小球未在初始位置，不能收回", Text(Warn));
        Assert.NotNull(Find("BoxOne(Clone)"));
    }

    [Fact]
    public void AdStates_NotInitialisedLoadingAndFailedLoad()
    {
        // With ads offline, a tips click reports a load failure.
        Host.AdsOffline = true;
        OpenLevel(3);
        Run("click UI/GameScene/TipsButton");
        Assert.Equal("广告加载失败,请检查网络", Text(Warn));
        Host.AdsOffline = false;
        // Back online, clicking while an ad loads reports that it is still loading. Going offline
        // then turns this into the failure warning within a second, and clicking again retries
        // into the loading state.
        Run("click UI/GameScene/TipsButton", "wait 0.04", "click UI/GameScene/TipsButton");
        Assert.Equal("正在加载广告，请稍后再试", Text(Warn));
        Host.AdsOffline = true;
        Run("wait 1");
        Assert.Equal("广告加载失败,请检查网络", Text(Warn));
        Run("click UI/GameScene/TipsButton", "click UI/GameScene/TipsButton");
        Assert.Equal("正在加载广告，请稍后再试", Text(Warn));
    }

    [Fact]
    public void Sphere_OnlyStonesBounceAndOnlyFasterThanOneBreaksBoxThree()
    {
        OpenLevel(3);
        // A recorded speed of 1 is too slow to break BoxThree, and hitting the destination keeps
        // the velocity (2, 2) unchanged, so only stones bounce.
        Run("click UI/GameScene/BeginButton", "velocity Sphere 0 -1", "enter Sphere RecordV", "enter Sphere RecordVelocity");
        Run("velocity Sphere 2 2", "hit Sphere Destination 0 1", "hit Sphere BoxThree 0 1", "wait 0.2");
        Assert.Equal("(2, 2)", Body("Sphere").velocity.ToString());
        Assert.Equal("(400, 220)", Position("BoxThree"));
        Assert.Null(Find("ThreeBoxDestory(Clone)"));
        Run("click UI/GameScene/BackButton");
        Drop("ThreeBox", 400);
        // A placed BoxThree copy breaks at speed 2 within 0.1 seconds.
        Run("click UI/GameScene/BeginButton", "velocity Sphere 0 -2", "enter Sphere RecordV", "hit Sphere BoxThree(Clone) 0 1", "wait 0.1");
        Assert.Null(Find("BoxThree(Clone)"));
    }

    [Fact]
    public void WormholeEntrance_ExitSpeedFollowsBothRotations()
    {
        OpenLevel(2);
        Run("down " + Blue, "tap 550 250", "down " + Yellow, "tap 300 300", "click UI/GameScene/BeginButton");
        // The same entry of (-3, 5) exits at (0, 0) with the exit unrotated and at (3, 0) with it
        // turned 90 degrees.
        Run("velocity Sphere -3 5", "enter Sphere Wormhole(Clone)", "wait 0.6");
        Assert.Equal("(0, 0)", Body("Sphere").velocity.ToString());
        Find("Wormhole2(Clone)").transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
        Run("velocity Sphere -3 5", "enter Sphere Wormhole(Clone)", "wait 0.6");
        Assert.Equal("(3, 0)", Body("Sphere").velocity.ToString());
        // At 180 degrees the ball still has no body 0.6 seconds after entering.
        Find("Wormhole2(Clone)").transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
        Run("enter Sphere Wormhole(Clone)", "wait 0.6");
        Assert.Null(Body("Sphere"));
    }
}
