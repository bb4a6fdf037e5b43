// Level props from the player: goals, damage, mechanics, water, tutorials and effects, editor tools.
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// Each test boots a fresh game and enters World_1_Level_1, acts only through Commands, reads
/// components by scene path through TestGame.Get, and ends by requiring EngineHost.ExceptionCount
/// to be 0.
/// </summary>
public class PropsTests
{
    // A level, started, with task 1's message shown and closed (its goal is revealed).
    static void Level()
    {
        EnterLevel();
        // A settle of 0.3 s replaces StartLevel's default 0.5 s before the tests begin moving
        // props.
        StartLevel(0.3f);
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so this is false both for an inactive object
    /// and for one that does not exist.
    /// </summary>
    static bool Active(string path) { return GameObject.Find(path) != null; }

    // The crate, touching a load from below, comes up into it at speed, then goes back to its place.
    static void HitFromBelow(string path, float speed)
    {
        Vector3 p = GameObject.Find(path).transform.position;
        // One unit below the target, so the upward push carries the crate straight into it.
        Commands.Move("Crate", p.x, p.y - 1);
        // The speed given here is the impact speed that the damage tests reason about.
        Commands.Push("Crate", 0, speed);
        Commands.Wait(0.05f);
        // The push is zeroed before the crate is parked, so it does not keep driving into the
        // target.
        Commands.Push("Crate", 0, 0);
        // (74, 0) is the spot the tests use to park the crate clear of every prop they check.
        Commands.Move("Crate", 74, 0);
        Commands.Wait(0.05f);
    }

    static void Near(float expected, float actual, float tolerance = 0.05f)
    {
        Assert.InRange(actual, expected - tolerance, expected + tolerance);
    }

    [Fact]
    public void LoadsInTheirGoalsSolveThem()
    {
        Level();
        // (52.1, 0.1) is deliberately off centre, so the asserts below can show the goal snapping
        // the load to (52, 0) and making it kinematic.
        Commands.Move("Load", 52.1f, 0.1f);
        Commands.Wait(0.1f);
        CCLoadNormal load = Get<CCLoadNormal>("Load");
        Assert.True(Get<CCGoalType>("GoalType").solved);
        Assert.True(load.solved);
        Assert.True(load.GetComponent<Rigidbody2D>().isKinematic);
        Near(52, load.transform.position.x, 0.001f);
        Near(0, load.transform.position.y, 0.001f);
        Assert.Contains("sound: Ding", EngineHost.Log);

        Commands.Wait(1.5f);                         // task 2's message reveals the generic goal
        Commands.Click("01_MessageWindow/Close");
        // x 56 is the generic goal, which task 2's message has just revealed.
        Commands.Move("Bomb", 56, 0);
        Commands.Wait(0.1f);
        Assert.True(Get<CCGoalGeneric>("GoalGeneric").solved);

        // The truck is offset by (0.3, 0.2) from (62, 0) for the same reason: the snap must be
        // visible.
        Commands.Move("CCTruck", 62.3f, 0.2f);
        Commands.Wait(0.1f);
        Assert.True(Get<CCGoalVehicle>("GoalVehicle").solved);
        Assert.True(Active("GoalVehicle/Highlight"));
        Assert.True(Get<Rigidbody2D>("CCTruck").isKinematic);      // the vehicle goal freezes and snaps the truck
        Near(62, Get<Transform>("CCTruck").position.x, 0.001f);
        Near(0, Get<Transform>("CCTruck").position.y, 0.001f);
        // Three goals are solved by now, but exactly two Ding entries are expected, so one of them
        // solves without that sound.
        Assert.Equal(2, EngineHost.Log.Count(l => l == "sound: Ding"));

        // The wall is held as a CCGoal, so its solved flag is read through the goal base of
        // PBrickDestroy.
        CCGoal wall = Get<PBrickDestroy>("Wall");
        for (int hit = 1; hit <= 2; hit++)                         // two hits at 3: 1 - 0.6 - 0.6 < 0
        {
            // Each swing starts at 69.3, is pushed right at 3 into the wall and is pulled back to
            // 66, so each hit lands at the same speed.
            Commands.Move("CCWreckingBall/Ball", 69.3f, 0);
            Commands.Push("CCWreckingBall/Ball", 3, 0);
            Commands.Wait(0.05f);
            Commands.Push("CCWreckingBall/Ball", 0, 0);
            Commands.Move("CCWreckingBall/Ball", 66, 0);
            Commands.Wait(0.05f);
            Assert.Equal("Bricks_Big/1", Get<tk2dSprite>("Wall").spriteName);   // below 0 it skips the last crack stage
            // The wall counts as solved only on the second hit, when it is destroyed.
            Assert.Equal(hit == 2, wall.solved);
        }
        // A destroyed wall turns invisible and becomes a trigger, so bodies pass through where it
        // stood.
        Assert.Equal(Color.clear, Get<tk2dSprite>("Wall").color);
        Assert.True(Get<BoxCollider2D>("Wall").isTrigger);
        Assert.True(Active("Wall/Explosion"));
        Assert.Contains("sound: Slam", EngineHost.Log);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void HardHitsFillTheDamageBarAndFullDamageExplodesTheLoad()
    {
        Level();
        CCLoadNormal load = Get<CCLoadNormal>("Load");
        CCDamageBar bar = Get<CCDamageBar>("Load/DamageBar");
        HitFromBelow("Load", 5);                     // strength 1: (1 - 0.2) * 0.5
        Commands.Wait(0.5f);
        // Speed 5 gives 0.4 of damage, which matches the arithmetic in the comment on the hit.
        Near(0.4f, load.damage, 0.001f);
        // A bar 64 units wide at full damage gives 0.4 × 64 = 25.6; the 0.3 tolerance allows for
        // interpolation of the width.
        Near(0.4f * 64, bar.damageBar.dimensions.x, 0.3f);
        Near(Color.yellow.g, bar.damageBar.color.g);
        // Partial damage leaves the level running; only full damage ends it.
        Assert.Equal(LevelState.RUNNING, CCLevelController.Instance().levelState);

        Commands.Set("Load", "CCLoadNormal.highlight", "null");    // a load with no highlight explodes too
        // After this hit the load is expected at exactly 1, which is full damage.
        HitFromBelow("Load", 15);
        Assert.Equal(1, load.damage);
        Assert.True(Active("Load/Explosion"));
        Assert.Contains("sound: Explosion", EngineHost.Log);
        Assert.Equal(LevelState.GAMEOVER, CCLevelController.Instance().levelState);
        // The state is already GAMEOVER, but the popup waits for the explosion, so it appears only
        // after the 1.1 s wait.
        Assert.False(Active("CCPopupManager/GameOver"));
        Commands.Wait(1.1f);
        Assert.True(Active("CCPopupManager/GameOver"));
        Assert.False(Active("Load/Explosion"));     // the smoke hides when its animation is done

        Commands.Move("Crate", 48, 1.3f);                          // onto the bomb's fuse, which forwards the hit
        // The crate falls onto the fuse at speed 3, a hit that leaves the bomb at 0.2 of damage.
        Commands.Push("Crate", 0, -3);
        Commands.Wait(0.05f);
        Commands.Move("Crate", 74, 0);
        Near(0.2f, Get<CCBombNormal>("Bomb").damage, 0.001f);
        HitFromBelow("Bomb", 15);
        Assert.False(Active("Bomb"));
        Assert.True(Active("BombExplosion"));
        // The explosion appears where the bomb stood, at x 48.
        Near(48, GameObject.Find("BombExplosion").transform.position.x, 0.001f);
        Assert.Equal(3, EngineHost.Log.Count(l => l == "sound: Explosion"));   // the load's, the bomb's, the explosion's own
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void ABodyOnAButtonDrivesItsTarget()
    {
        Level();
        Transform lift = GameObject.Find("Elevator/Lift").transform;
        // The buttons sit along y -9.5: the elevator's at 44, then the platform's, the door's, the
        // vertical door's and the gear's at 52, 60, 68 and 76.
        Commands.Move("Crate", 44, -9.5f);
        Commands.Wait(1);
        Assert.True(Active("ButtonElevator/On"));
        Assert.False(Active("ButtonElevator/Off"));
        Assert.InRange(lift.position.y, -5.2f, -4.9f);            // up and down: 1 unit a second while held
        Assert.True(Active("Elevator/Signal/Green"));
        Commands.Move("Crate", 74, 0);
        Commands.Wait(0.5f);
        // Two readings 0.5 s apart show the lift holds its height once the button is released.
        float y = lift.position.y;
        Commands.Wait(0.5f);
        Assert.Equal(y, lift.position.y);                          // it stops where it is
        Assert.True(Active("Elevator/Signal/Red") && Active("ButtonElevator/Off"));

        Commands.Move("Crate", 52, -9.5f);
        Commands.Wait(1);
        // In one held second the platform moves about one unit from x 52.
        Assert.InRange(GameObject.Find("Platform/Lift").transform.position.x, 52.8f, 53.1f);
        Commands.Move("Crate", 60, -9.5f);
        Commands.Wait(1);
        Assert.InRange(GameObject.Find("Platform/Lift").transform.position.x, 52, 52.1f);   // one direction: back when released
        Assert.InRange(GameObject.Find("Door/Lift").transform.position.x, 61.1f, 61.4f);  // 2 % of the gap a step toward 62
        Commands.Move("Crate", 68, -9.5f);
        Commands.Wait(1);
        // One held second raises the vertical door about 1.1 to 1.4 units.
        Assert.InRange(GameObject.Find("DoorVertical/Lift").transform.position.y, -4.9f, -4.6f);
        Assert.True(Active("DoorVertical/Signal/Green"));
        Commands.Move("Crate", 76, -9.5f);
        Commands.Wait(0.1f);
        // The gear button sets the hinge motor to 100 while it is pressed and back to 0 once the
        // crate leaves.
        Assert.Equal(100, Get<HingeJoint2D>("Gear").motor.motorSpeed);
        Commands.Move("Crate", 74, 0);
        Commands.Wait(0.1f);
        Assert.Equal(0, Get<HingeJoint2D>("Gear").motor.motorSpeed);
        Assert.True(Active("DoorVertical/Signal/Red"));
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void ABodyInTheWaterSplashesFloatsAndLeaves()
    {
        Level();
        Water2D water = Get<Water2D>("Water");
        Rigidbody2D crate = Get<Rigidbody2D>("Crate");
        // The crate is dropped into the water at 6 just above the surface at x 86.5, so it makes a
        // splash.
        Commands.Move("Crate", 86.5f, -9.2f);
        Commands.Push("Crate", 0, -6);
        Commands.Wait(0.2f);
        Assert.Equal(10, crate.drag);                              // base 0 + buoyancyDragAdd
        Assert.Contains(water.allNodes, n => n.position.y < -0.01f);   // the splash pushes the surface down
        // Three seconds give the crate time to bob and settle near the surface.
        Commands.Wait(3);
        Assert.InRange(crate.transform.position.y, -10, -9.4f);    // buoyancy brings it back near the surface
        Commands.Move("Crate", 74, 0);
        Commands.Wait(0.1f);
        // Leaving the water takes the added drag off again.
        Assert.Equal(0, crate.drag);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void TutorialsHideAfterButtonUseDragOrTime()
    {
        Level();
        Assert.True(Active("Tasks/Task1/TutorialButton"));
        // One press and release of Right counts as using the button, and the tutorial is gone
        // within 0.6 s.
        Commands.Press("CCGUI/Right");
        Commands.Release("CCGUI/Right");
        Commands.Wait(0.6f);
        Assert.False(Active("Tasks/Task1/TutorialButton"));

        // Solving task 1 and closing task 2's message brings up task 2's two tutorials.
        Commands.Move("Load", 52, 0);
        Commands.Wait(1.5f);
        Commands.Click("01_MessageWindow/Close");
        Commands.Wait(0.3f);
        Assert.True(Active("Tasks/Task2/TutorialDrag") && Active("Tasks/Task2/TutorialTime"));
        Commands.Drag("CCGUI/DragScreen", 10, 0);
        Commands.Wait(0.6f);
        Assert.False(Active("Tasks/Task2/TutorialDrag"));
        // A drag hides only the drag tutorial; the time tutorial goes away by itself a little
        // later.
        Assert.True(Active("Tasks/Task2/TutorialTime"));
        Commands.Wait(1.5f);
        Assert.False(Active("Tasks/Task2/TutorialTime"));
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void EffectsExplodeFadeFollowAndBuildTheirMeshes()
    {
        Level();
        Commands.Move("Crate", 82.9f, 0);                          // Boom: a hit harder than 3 blows the barrel up
        Commands.Push("Crate", 5, 0);
        Commands.Wait(0.05f);
        // The push is cleared at once, so nothing but the first hit reaches the barrel.
        Commands.Push("Crate", 0, 0);
        Assert.False(Active("Effects/Barrel"));
        Assert.True(Active("Effects/BarrelExplosion"));
        Assert.Contains("sound: Explosion", EngineHost.Log);
        Commands.Wait(0.6f);
        // The barrel's explosion hides within 0.6 s.
        Assert.False(Active("Effects/BarrelExplosion"));

        Commands.Move("Load", 52, 0);                              // AlphaPulse on the goal-coloured highlight
        Commands.Wait(0.1f);
        tk2dSprite highlight = Get<tk2dSprite>("Load/Highlight");
        // The alpha follows sin(time × 10) / 4 + 0.2, which swings between -0.05 and 0.45; at time
        // 0 it is 0.2.
        Near(Mathf.Sin(Time.time * 10) / 4 + 0.2f, highlight.color.a, 0.001f);
        Assert.Equal(Color.green.g, highlight.color.g);

        Near(0.5f, Get<UISprite>("Effects/Fade").alpha, 0.001f);   // AnimateAlpha
        Commands.Set("Effects/Title", "UILabel.text", "Well done");   // LableShadow
        Commands.Wait(0.05f);
        // The shadow copies the label's text and sits 2 units right and 2 units down.
        Assert.Equal("Well done", Get<UILabel>("Effects/Title/Shadow").text);
        Assert.Equal(new Vector3(2, -2, 0), GameObject.Find("Effects/Title/Shadow").transform.localPosition);

        LineRenderer line = Get<LineRenderer>("Elevator/Cable");  // LineRendererHelper: the cable ends follow the lift
        Commands.Move("Elevator/Lift", 44, -4);
        Commands.Wait(0.05f);
        // The cable's points are read from the non-public positions field of LineRenderer.
        var ends = (Vector3[])typeof(LineRenderer).GetField("positions", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(line);
        // The second point is the lift's end, and it moves to the lift's new spot (44, -4).
        Assert.Equal(new Vector3(44, -4, 0), ends[1]);

        tk2dSprite select = Get<tk2dSprite>("CCTruck/VehicleSelect/Button");        // VehicleSelectFade: fades as it grows
        Assert.True(select.color.a < 1 && select.scale.x > 0.35f);
        Assert.Equal(5000, Get<MeshRenderer>("Water").sharedMaterial.renderQueue);   // SetRenderQueue
        Assert.Equal(9, Get<MeshFilter>("Ground").sharedMesh.triangles.Length);       // EasyPolyDraw: 5 points, 3 triangles
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void EditorToolsApplyTheirChangesInEditMode()
    {
        Level();
        Mesh waterMesh = Get<MeshFilter>("Water").sharedMesh;
        GameObject trigger = GameObject.Find("Water/Trigger_0");
        // The tool flags below are set in edit mode, and the mode goes back to play before
        // anything is checked.
        Commands.Mode("edit");
        Commands.Set("EditorTools", "CCEditorTools.neverSleep", "true");
        Commands.Set("EditorTools", "CCEditorTools.updateNow", "true");
        Commands.Set("Water", "Water2D.update", "true");
        Commands.Set("Ground", "EasyPolyDraw.textureScale", "2");
        Commands.Set("Ground", "EasyPolyDraw.update", "true");
        Commands.Wait(0.05f);
        Commands.Mode("play");
        // Every rigidbody in the scene must get interpolation, continuous collision detection and
        // never-sleep mode.
        foreach (Rigidbody2D body in Object.FindObjectsOfType(typeof(Rigidbody2D)))
        {
            Assert.Equal(RigidbodyInterpolation2D.Interpolate, body.interpolation);
            Assert.Equal(CollisionDetectionMode2D.Continuous, body.collisionDetectionMode);
            Assert.Equal(RigidbodySleepMode2D.NeverSleep, body.sleepMode);
        }
        // updateNow falls back to false once it has been applied, so it works once per setting.
        Assert.False(Get<CCEditorTools>("EditorTools").updateNow);
        Assert.NotSame(waterMesh, Get<MeshFilter>("Water").sharedMesh);
        Assert.True(trigger == null);                              // the old surface triggers are gone
        // Rebuilding the water replaces its mesh and leaves it with 10 child objects.
        Assert.Equal(10, GameObject.Find("Water").transform.childCount);
        // The expected first UV follows from textureScale 2.
        Assert.Equal(new Vector2(-8, -2), Get<MeshFilter>("Ground").sharedMesh.uv[0]);
        Commands.Wait(0.5f);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    // Rules the goals rest on: the type goal wants all four edges and its type; the generic goal wants its exact count.
    [Fact]
    public void Goals_WrongTypeHalfInsideOrTooManyDoNotSolve()
    {
        Level();
        CCGoalType typeGoal = Get<CCGoalType>("GoalType");
        // A bomb sitting in the type goal is the wrong type and does not solve it.
        Commands.Move("Bomb", 52, 0);
        Commands.Wait(0.1f);
        Assert.False(typeGoal.solved);
        Commands.Move("Bomb", 48, 0);
        // At 52.6 the load is only half inside the type goal, so not all four edges are in.
        Commands.Move("Load", 52.6f, 0);
        Commands.Wait(0.1f);
        Assert.False(typeGoal.solved);
        Commands.Move("Load", 52, 0);
        // The 1.5 s also lets task 2's message come up, which is closed next.
        Commands.Wait(1.5f);
        Assert.True(typeGoal.solved);

        Commands.Click("01_MessageWindow/Close");
        Commands.Move("Bomb", 56, 0);
        // Moving the load down to 56 takes it out of the type goal and adds a second body to the
        // generic goal.
        Commands.Move("Load", 56, -0.2f);
        Commands.Wait(0.1f);
        Assert.False(typeGoal.solved);                             // the load left: it has to stay
        Assert.False(Get<CCGoalGeneric>("GoalGeneric").solved);    // two loads where one is wanted
        Commands.Move("Load", 44, 0);
        Commands.Wait(0.1f);
        // With the load moved away, only the bomb is left and the count is exact.
        Assert.True(Get<CCGoalGeneric>("GoalGeneric").solved);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    // The elevator's other modes: automatic shuttles on its own with a wait at each end; one direction goes back when released.
    [Fact]
    public void Elevator_AutomaticShuttlesAndOneDirectionReturns()
    {
        Level();
        Transform lift = GameObject.Find("Elevator/Lift").transform;
        // The mode is switched at run time, while the level is running.
        Commands.Set("Elevator", "PElevator.elevatorType", "AUTOMATIC");
        Commands.Wait(3.5f);
        // The bottom is -6 and the top -3; at one unit a second, the top is reached after 3 s, so
        // at 3.5 s the lift is waiting there.
        Near(-3, lift.position.y, 0.001f);                        // at the top, waiting 2 s
        Assert.True(Active("Elevator/Signal/Green"));
        Commands.Wait(2.5f);
        // After 6 s in all (3 s up, a 2 s wait, about 1 s down) the lift is near -4.
        Near(-4, lift.position.y, 0.15f);                          // on its way down

        Commands.Set("Elevator", "PElevator.elevatorType", "ONEDIRECTION");
        Commands.Wait(2.5f);
        Near(-6, lift.position.y, 0.001f);                        // released: back at the bottom, signal off
        Assert.True(Active("Elevator/Signal/Red"));
        Commands.Move("Crate", 44, -9.5f);
        Commands.Wait(1);
        // One held second lifts it one unit from -6 to -5.
        Near(-5, lift.position.y, 0.15f);
        Assert.True(Active("Elevator/Signal/Green"));
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    // Damage rules: a hit at or under the offset does nothing; a solved load takes no damage.
    [Fact]
    public void Damage_SoftHitsAndSolvedLoadsTakeNone()
    {
        Level();
        CCLoadNormal load = Get<CCLoadNormal>("Load");
        // Speed 1 does not exceed the offset, so the load takes no damage and its bar stays
        // hidden.
        HitFromBelow("Load", 1);
        Assert.Equal(0, load.damage);
        Assert.False(Active("Load/DamageBar/Bar"));
        // The load is solved first; after that a hit at 15 does nothing.
        Commands.Move("Load", 52, 0);
        Commands.Wait(0.1f);
        HitFromBelow("Load", 15);
        Assert.Equal(0, load.damage);
        Assert.Equal(LevelState.RUNNING, CCLevelController.Instance().levelState);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }
}
