/*
 * Drives the level's vehicles through the on-screen controls under CCGUI and through the arrow
 * keys, and checks the joint motors, cable lengths, engine sounds and grab state that result. Each
 * test enters a fresh level, picks a vehicle with Select (or by name) by clicking Next until the
 * controller's current vehicle matches, then reads values while a control is held through While.
 * While holds the control, reads, lets go and waits 0.1 s, so each returned value is the held
 * value, not the released one. Every test ends by requiring that the engine logged no exceptions.
 */
using System;
using UnityEngine;
using Xunit;
using static TestGame;

// The level's vehicles: driving, tools and grabbing, through the on-screen controls and the d-pad (arrow keys).
public class VehicleTests
{
    /// <summary>
    /// The controller is fetched fresh through Instance() each time it is read.
    /// </summary>
    static CCVehicleController Controller { get { return CCVehicleController.Instance(); } }
    /// <summary>
    /// This is the sprite on CCGUI's grab button, which the tests expect to read "Grab" or
    /// "Grab_Release".
    /// </summary>
    static string GrabSprite { get { return GameObject.Find("CCGUI").GetComponent<CCGUI>().grab.GetComponent<UISprite>().spriteName; } }

    // The level is started and task 1's message closed: the player drives v[0].
    static void Enter()
    {
        EnterLevel();
        StartLevel();
    }

    // Next until the vehicle of that class is the current one.
    static T Select<T>() where T : CCVehicle
    {
        // At most 12 clicks; if none of them reaches a T, the cast throws and the test fails.
        for (int i = 0; i < 12 && !(Controller.GetCurrentVehicle() is T); i++) Commands.Click("CCGUI/Next");
        return (T)Controller.GetCurrentVehicle();
    }

    // An arrow key (the d-pad) or an on-screen control held down / let go.
    static void Hold(string control, float seconds)
    {
        // Names ending in "Arrow" are keyboard keys; any other name is a control path under CCGUI.
        if (control.EndsWith("Arrow")) Commands.Key(control, "down"); else Commands.Press("CCGUI/" + control);
        Commands.Wait(seconds);
    }

    static void Let(string control)
    {
        if (control.EndsWith("Arrow")) Commands.Key(control, "up"); else Commands.Release("CCGUI/" + control);
        // The 0.1 s after letting go lets the motor settle before the next reading.
        Commands.Wait(0.1f);
    }

    // What read() gives while the control is held, then the control is let go.
    static float While(string control, Func<float> read, float seconds = 0.1f)
    {
        Hold(control, seconds);
        float value = read();
        Let(control);
        return value;
    }

    static void Near(float expected, float actual, float within = 0.1f) { Assert.InRange(actual, expected - within, expected + within); }

    static float Speed(HingeJoint2D j) { return j.motor.motorSpeed; }
    static float Speed(SliderJoint2D j) { return j.motor.motorSpeed; }

    [Fact]
    public void LeftAndRightRampTheWheelMotorsBothWaysAndBrakeWithTheEngineSound()
    {
        Enter();
        CCBagger bagger = Select<CCBagger>();
        WheelJoint2D[] wheels = bagger.GetComponents<WheelJoint2D>();
        AudioSource engine = bagger.audioSource;
        float start = bagger.transform.position.x;

        Hold("Right", 0.5f);
        float early = wheels[0].motor.motorSpeed;
        // After 0.5 s the speed is still ramping; after 3 s more it reaches -450 to -500. A
        // negative speed drives the bagger to the right.
        Assert.InRange(early, -300f, -100f);
        Commands.Wait(3);
        Assert.InRange(wheels[0].motor.motorSpeed, -500f, -450f);
        Assert.Equal(wheels[0].motor.motorSpeed, wheels[1].motor.motorSpeed);
        Assert.Equal(15f, wheels[1].motor.maxMotorTorque);
        // the wheels turn at the motor speed and roll the bagger right; their spin adds to the engine pitch
        Assert.Equal(wheels[0].motor.motorSpeed, wheels[0].connectedBody.angularVelocity);
        // For example, a currentSpeed of -450 gives a pitch of 2 × 450 / 600 = 1.5.
        Near(2 * Math.Abs(bagger.currentSpeed) / 600, engine.pitch, 0.02f);
        // The volume stays 0.5 above the pitch, as it also does at idle (0.3 and 0.8).
        Assert.Equal(engine.pitch + 0.5f, engine.volume, 3);
        Assert.True(bagger.transform.position.x > start + 5);

        Let("Right");
        Commands.Wait(2);
        Assert.InRange(wheels[0].motor.motorSpeed, -1f, 1f);
        Assert.Equal(0.3f, engine.pitch, 3);
        Assert.Equal(0.8f, engine.volume, 3);
        float stopped = bagger.transform.position.x;
        Commands.Wait(1);
        // Once the speed is back to 0, the brake holds the bagger within 0.05 units.
        Near(stopped, bagger.transform.position.x, 0.05f);

        Hold("Left", 0.5f);
        // Left mirrors Right with a positive motor speed.
        Assert.InRange(wheels[1].motor.motorSpeed, 100f, 300f);
        Assert.True(bagger.transform.position.x < stopped);
        Let("Left");

        // The d-pad arrows fly the helicopter, whose rotor pitch and volume rise while it is steered.
        CCHelicopter heli = Select<CCHelicopter>();
        Commands.Wait(1);
        Assert.Equal(1f, heli.audioSource.pitch, 1);
        Hold("RightArrow", 1);
        Assert.True(heli.GetComponent<Rigidbody2D>().velocity.x > 1);
        // While it is steered, both the rotor's pitch and its volume rise from 1 to above 1.9.
        Assert.True(heli.audioSource.pitch > 1.9f);
        Assert.True(heli.audioSource.volume > 1.9f);
        Let("RightArrow");
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void DpadAndDragReleaseMoveArmsBedForkAndFlaps()
    {
        Enter();
        CCBagger bagger = Select<CCBagger>();
        Assert.Equal(50f, While("UpArrow", () => Speed(bagger.arm01)));
        Assert.Equal(-50f, While("DownArrow", () => Speed(bagger.arm01)));
        Assert.Equal(50f, While("LeftArrow", () => Speed(bagger.arm02)));
        Assert.Equal(-50f, While("RightArrow", () => Speed(bagger.arm02)));
        Assert.Equal(50f, While("Drag", () => Speed(bagger.arm03)));
        Assert.Equal(-50f, While("Release", () => Speed(bagger.arm03)));
        // Checked as one sum: after every release the three arm motors are expected back at 0.
        Assert.Equal(0f, Speed(bagger.arm01) + Speed(bagger.arm02) + Speed(bagger.arm03));

        Commands.Set("CCTruck", "CCTruck.audioSourceSeil", "null");   // as a truck without a winch clip has it
        CCTruck truck = Select<CCTruck>();
        // The truck's flap runs opposite to the bagger's arm03: Drag gives -50 and Release gives
        // 50.
        Assert.Equal(-50f, While("Drag", () => Speed(truck.klappe)));
        Assert.Equal(50f, While("Release", () => Speed(truck.klappe)));
        Assert.Equal(10000f, truck.klappe.motor.maxMotorTorque);

        CCDumper dumper = Select<CCDumper>();
        Assert.Equal(50f, While("UpArrow", () => Speed(dumper.klappe)));
        Assert.Equal(-50f, While("DownArrow", () => Speed(dumper.klappe)));
        Assert.Equal(0f, Speed(dumper.klappe));

        CCForkLift fork = Select<CCForkLift>();
        // The fork's signs are the reverse of the dumper's: Up gives -30.
        Assert.Equal(-30f, While("UpArrow", () => Speed(fork.gabel)));
        Assert.Equal(30f, While("DownArrow", () => Speed(fork.gabel)));

        CCTractor tractor = Select<CCTractor>();
        Assert.Equal(50f, While("UpArrow", () => Speed(tractor.arm01)));
        Assert.Equal(-50f, While("LeftArrow", () => Speed(tractor.arm02)));
        Assert.Equal(0f, Speed(tractor.arm02));

        CCShip ship = Select<CCShip>();
        // The two flaps are compared as a difference: Drag gives 100 and Release gives -100.
        Assert.Equal(100f, While("Drag", () => Speed(ship.flapLeft) - Speed(ship.flapRight)));
        Assert.Equal(-100f, While("Release", () => Speed(ship.flapLeft) - Speed(ship.flapRight)));
        Assert.True(While("Right", () => ship.GetComponent<Rigidbody2D>().velocity.x, 0.5f) > 10);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void DpadAndDragReleaseMoveCablesBoomsAndFlightAndTheCarsDrive()
    {
        Enter();
        CCCrane crane = Select<CCCrane>();
        float length = crane.anchor.distance;
        // Holding Down for 1 s pays out 1.25 units, and holding Up for 0.5 s reels in 0.625, the
        // same 1.25 units a second each way.
        Near(length + 1.25f, While("DownArrow", () => crane.anchor.distance, 1));
        Near(length + 0.625f, While("UpArrow", () => crane.anchor.distance, 0.5f));
        Assert.Equal(75f, While("LeftArrow", () => Speed(crane.slider)));
        // Four seconds of Down run out to the crane's maxDistance and stop there.
        Near(crane.maxDistance, While("DownArrow", () => crane.anchor.distance, 4));
        Hold("UpArrow", 4);
        Let("UpArrow");
        // Four seconds of Up reel the cable in to its 0.5 minimum.
        Assert.Equal(0.5f, crane.anchor.distance);

        CCCraneMove craneMove = Select<CCCraneMove>();
        length = craneMove.anchor.distance;
        // On this crane, Release pays out 0.5 units in a second and Drag reels the same amount
        // back in.
        Near(length + 0.5f, While("Release", () => craneMove.anchor.distance, 1));
        Near(length, While("Drag", () => craneMove.anchor.distance, 1));
        Assert.Equal(20f, While("LeftArrow", () => Speed(craneMove.arm02)));
        Assert.Equal(-20f, While("RightArrow", () => Speed(craneMove.arm03)));
        Assert.Equal(20f, While("UpArrow", () => Speed(craneMove.arm01)));

        CCWreckingBall ball = Select<CCWreckingBall>();
        length = ball.anchor.distance;
        Near(length + 0.5f, While("Release", () => ball.anchor.distance, 1));
        Assert.Equal(30f, While("UpArrow", () => Speed(ball.arm01)));
        // arm02 and arm03 are checked together: their motor speeds sum to -60 while Right is held.
        Assert.Equal(-60f, While("RightArrow", () => Speed(ball.arm02) + Speed(ball.arm03)));

        // Lift and thrust push the helicopter; each step its speed is capped at 3 before that step's push (32 × 0.02 up).
        CCHelicopter heli = Select<CCHelicopter>();
        Rigidbody2D body = heli.GetComponent<Rigidbody2D>();
        Near(3.64f, While("UpArrow", () => body.velocity.y, 2), 0.001f);
        Hold("LeftArrow", 1);
        Assert.True(body.velocity.x < -2);
        // The speed stays capped near 3 while the thrust turns the helicopter to the left.
        Assert.InRange(body.velocity.magnitude, 3f, 3.35f);
        Let("LeftArrow");
        length = heli.anchor.distance;
        // Drag shortens the helicopter's cable by 0.5 units in 0.5 s.
        Near(length - 0.5f, While("Drag", () => heli.anchor.distance, 0.5f));

        // The monster truck's wheel torque builds up slowly while it drives; the plain car just drives.
        CCMonsterTruck monster = Select<CCMonsterTruck>();
        WheelJoint2D wheel = monster.GetComponent<WheelJoint2D>();
        Hold("Left", 1);
        // After 1 s of driving, the torque has built up only to between 3 and 10.
        Assert.InRange(wheel.motor.maxMotorTorque, 3f, 10f);
        Assert.True(wheel.motor.motorSpeed > 300);
        Let("Left");

        CCStandardCar car = Select<CCStandardCar>();
        // The plain car's scene shows no digital joystick.
        Assert.Null(GameObject.Find("CCGUI/JoystickDigital"));
        Assert.InRange(While("Right", () => car.GetComponent<WheelJoint2D>().motor.motorSpeed, 1), -500f, -300f);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Theory]
    [InlineData("CCCrane")]
    [InlineData("CCCraneMove")]
    [InlineData("CCHelicopter")]
    public void HooksGrabATouchedLoadWithAHingeAndReleaseIt(string vehicle)
    {
        Enter();
        // The vehicle is picked by name here, not by class.
        for (int i = 0; i < 12 && Controller.GetCurrentVehicle().name != vehicle; i++) Commands.Click("CCGUI/Next");
        Transform hook = Controller.GetCurrentVehicle().transform.Find("Hook");
        CCLoad load = GameObject.Find("Load").GetComponent<CCLoad>();
        Commands.Wait(0.1f);
        // There is no grab button until a load touches the hook.
        Assert.Null(GameObject.Find("CCGUI/Grab"));

        // The load is placed 0.3 units left of the hook, so the two touch.
        Commands.Move("Load", hook.position.x - 0.3f, hook.position.y);
        Commands.Wait(0.1f);
        Assert.NotNull(GameObject.Find("CCGUI/Grab"));
        Assert.Equal("Grab", GrabSprite);
        Commands.Click("CCGUI/Grab");
        Commands.Wait(0.05f);
        HingeJoint2D hinge = hook.GetComponent<HingeJoint2D>();
        // Grabbing joins the hook to the load's rigidbody with a hinge.
        Assert.Same(load.GetComponent<Rigidbody2D>(), hinge.connectedBody);
        Assert.True(load.isGrabbed);
        Assert.Equal("Grab_Release", GrabSprite);

        Commands.Click("CCGUI/Grab");
        Commands.Wait(0.05f);
        // Releasing removes the hinge from the hook.
        Assert.Null(hook.GetComponent<HingeJoint2D>());
        Assert.False(load.isGrabbed);
        Assert.Equal("Grab", GrabSprite);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void AKinematicLoadIsNotGrabbedAndADeactivatedGrabbedLoadIsLetGo()
    {
        Enter();
        CCCrane crane = Select<CCCrane>();
        Vector3 otherHook = GameObject.Find("CCCraneMove/Hook").transform.position;
        Commands.Move("Load", otherHook.x - 0.3f, otherHook.y);
        Commands.Wait(0.1f);
        // The load touches CCCraneMove's hook while CCCrane is the current vehicle.
        Assert.Null(GameObject.Find("CCGUI/Grab"));             // another crane's touch shows no grab for this one
        Vector3 hook = crane.anchor.transform.position;
        // A kinematic load at the hook does not count as touched.
        Commands.Set("Load", "Rigidbody2D.isKinematic", "true");
        Commands.Move("Load", hook.x - 0.3f, hook.y);
        Commands.Wait(0.1f);
        Assert.False(crane.loadTouched);
        Assert.Null(GameObject.Find("CCGUI/Grab"));

        // Made non-kinematic while it still sits at the hook, the load can now be grabbed.
        Commands.Set("Load", "Rigidbody2D.isKinematic", "false");
        Commands.Wait(0.05f);
        Commands.Click("CCGUI/Grab");
        Commands.Wait(0.05f);
        CCLoad load = crane.grabbedLoad;
        Assert.NotNull(load);
        // Deactivating a grabbed load makes the crane clear its reference, unset isGrabbed and
        // remove the hinge.
        load.gameObject.SetActive(false);
        Commands.Wait(0.05f);
        Assert.Null(crane.grabbedLoad);
        Assert.False(load.isGrabbed);
        Assert.Null(crane.anchor.GetComponent<HingeJoint2D>());
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void TheWreckingBallPaysOutNoCableWhileItTouchesSomethingAndHiddenPadArrowsGiveNoInput()
    {
        Enter();
        CCWreckingBall ball = Select<CCWreckingBall>();
        Vector3 at = ball.anchor.transform.position;
        Commands.Move("Load", at.x - 0.3f, at.y);
        Commands.Wait(0.05f);
        float length = ball.anchor.distance;
        // While the ball touches the load, Release pays out nothing.
        Near(length, While("Release", () => ball.anchor.distance, 0.5f), 0.001f);
        Commands.Move("Load", 44, 0);
        Commands.Wait(0.05f);
        // Once the ball is clear, 0.5 s of Release pays out 0.25 units.
        Near(length + 0.25f, While("Release", () => ball.anchor.distance, 0.5f));

        // The dumper shows only the pad's up and down arrows: left and right reach it no more.
        CCDumper dumper = Select<CCDumper>();
        Hold("LeftArrow", 0.1f);
        // With the left arrow hidden, holding its key leaves isDownLeft false.
        Assert.False(dumper.isDownLeft);
        Assert.Null(GameObject.Find("CCGUI/JoystickDigital/LeftArrow"));
        Let("LeftArrow");
        Assert.Equal(0, EngineHost.ExceptionCount);
    }
}
