// The level scenes' twelve vehicles, one of every class, built in code with the values a saved level holds.
using UnityEngine;
using static SceneParts;

public static class LevelVehicles
{
    // Roots are named after their class; row y 0: the ground vehicles, row y 8: cranes, monster truck, ship, helicopter.
    public static CCVehicle[] Build()
    {
        // The arguments are order, x, y, body width and height, wheels, control flags and winch
        // sound. The xs -6, 2, 10, 18, 26 and 34 repeat in both rows.
        var car = Vehicle<CCStandardCar>(4, -6, 0, 2.4f, 0.8f, true, "backwards forewards remove", null);

        var truck = Vehicle<CCTruck>(1, 2, 0, 3, 0.8f, true, "backwards forewards drag release remove", "Seil");
        // The truck's flap stands at its right end, 1.75 out, and is hinged to the body.
        truck.klappe = Joint<HingeJoint2D>(Part(truck, "Flap", 1.75f, 0.2f, 0.2f, 0.8f), truck);

        var dumper = Vehicle<CCDumper>(2, 10, 0, 3, 0.8f, true, "backwards forewards joystickDigital jsUpDown remove", "Seil");
        dumper.klappe = Joint<HingeJoint2D>(Part(dumper, "Bed", 0, 0.85f, 2.6f, 0.8f), dumper);

        var fork = Vehicle<CCForkLift>(3, 18, 0, 2, 0.8f, true, "backwards forewards joystickDigital jsUpDown remove", "Seil");
        fork.gabel = Joint<SliderJoint2D>(Part(fork, "Fork", -1.4f, 0.2f, 0.6f, 0.2f), fork);

        var bagger = Vehicle<CCBagger>(0, 26, 0, 2.4f, 0.8f, true, "backwards forewards drag release joystickDigital jsLeftRight jsUpDown remove", "Seil");
        // The arms form a chain: Arm01 is hinged to the body, Arm02 to Arm01 and the bucket to
        // Arm02.
        GameObject b1 = Part(bagger, "Arm01", -1.6f, 0.8f, 0.6f, 0.6f), b2 = Part(bagger, "Arm02", -2.4f, 0.8f, 0.6f, 0.6f);
        bagger.arm01 = Joint<HingeJoint2D>(b1, bagger);
        bagger.arm02 = Joint<HingeJoint2D>(b2, b1);
        bagger.arm03 = Joint<HingeJoint2D>(Part(bagger, "Bucket", -3.1f, 0.8f, 0.6f, 0.6f), b2);

        var tractor = Vehicle<CCTractor>(5, 34, 0, 2.4f, 0.8f, true, "backwards forewards joystickDigital jsLeftRight jsUpDown remove", "Seil");
        GameObject t1 = Part(tractor, "Arm01", -1.6f, 0.8f, 0.6f, 0.6f);
        tractor.arm01 = Joint<HingeJoint2D>(t1, tractor);
        tractor.arm02 = Joint<HingeJoint2D>(Part(tractor, "Shovel", -2.4f, 0.8f, 0.6f, 0.6f), t1);

        // The tower crane stands still: a kinematic tower, a trolley on its jib and a hook on the cable.
        var crane = Vehicle<CCCrane>(6, -6, 8, 0.6f, 4, false, "joystickDigital jsLeftRight jsUpDown grab", "Seil");
        // The crane has no wheels and a kinematic body, so it stays where it is built.
        crane.GetComponent<Rigidbody2D>().isKinematic = true;
        crane.maxDistance = 4;
        GameObject trolley = Part(crane, "Trolley", 1.2f, 2.3f, 0.6f, 0.4f);
        crane.slider = Joint<SliderJoint2D>(trolley, crane);
        // The hook hangs from the trolley, not the tower, so it follows the trolley along the jib.
        crane.anchor = Hook(crane, "Hook", 1.2f, 1.0f, trolley, "Anchor");

        var craneMove = Vehicle<CCCraneMove>(7, 2, 8, 2.4f, 0.8f, true, "backwards forewards drag release joystickDigital jsLeftRight jsUpDown grab remove", "Seil");
        // Arms fills all four joint fields through out parameters.
        Arms(craneMove, out craneMove.arm01, out craneMove.arm02, out craneMove.arm03, out craneMove.anchor, "Hook", "Anchor");

        var ball = Vehicle<CCWreckingBall>(8, 10, 8, 2.4f, 0.8f, true, "backwards forewards drag release joystickDigital jsLeftRight jsUpDown remove", "Seil");
        // The same boom as the mobile crane, ending in a part named Ball tagged "WreckingBall".
        Arms(ball, out ball.arm01, out ball.arm02, out ball.arm03, out ball.anchor, "Ball", "WreckingBall");

        var monster = Vehicle<CCMonsterTruck>(9, 18, 8, 2.4f, 1, true, "backwards forewards remove", null);

        var ship = Vehicle<CCShip>(10, 26, 8, 3, 0.8f, false, "backwards forewards drag release", "Seil");
        ship.flapLeft = Joint<HingeJoint2D>(Part(ship, "FlapLeft", -1.75f, 0.2f, 0.2f, 0.6f), ship);
        ship.flapRight = Joint<HingeJoint2D>(Part(ship, "FlapRight", 1.75f, 0.2f, 0.2f, 0.6f), ship);

        var heli = Vehicle<CCHelicopter>(11, 34, 8, 2, 0.8f, false, "drag release joystickDigital jsLeftRight jsUpDown grab", "Seil");
        // The propellers are plain sprites with no body.
        heli.propeller_big = Sprite(heli, "PropellerBig", 0, 0.6f);
        heli.propeller_big2 = Sprite(heli, "PropellerBig2", 0, 0.6f);
        heli.propeller_small = Sprite(heli, "PropellerSmall", 1.2f, 0.2f);
        heli.anchor = Hook(heli, "Hook", 0, -1.2f, heli.gameObject, "Anchor");

        // The array is ordered by each vehicle's order value, 0 to 11, not by build order, so
        // index 0 is the bagger.
        return new CCVehicle[] { bagger, truck, dumper, fork, car, tractor, crane, craneMove, ball, monster, ship, heli };
    }

    // What every vehicle has: body, box collider, sprite, wheels where it drives, follow point, button position,
    // controls, engine (and winch) sound and the VehicleSelect child whose first child is the select button.
    static T Vehicle<T>(int order, float x, float y, float w, float h, bool wheels, string controls, string winch) where T : CCVehicle
    {
        var go = new GameObject(typeof(T).Name);
        go.transform.position = new Vector3(x, y, 0);
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
        Tk2d(go, typeof(T).Name + "_Body");
        if (wheels)
            foreach (float wx in new[] { -0.8f, 0.8f })
            {
                // Each wheel's centre is at -h/2 - 0.45: for h 0.8 that is -0.85, and a radius of
                // 0.35 puts its top at -0.5, below the body's bottom at -0.4.
                GameObject wheel = Part(go, wx < 0 ? "WheelBack" : "WheelFront", wx, -h / 2 - 0.45f, 0.7f, 0.7f, true);
                // The joint sits on the body, connected to the wheel, with its anchor at the
                // wheel's centre.
                Joint<WheelJoint2D>(go, wheel).anchor = new Vector2(wx, -h / 2 - 0.45f);
            }
        T v = go.AddComponent<T>();
        v.order = order;
        v.followPoint = Obj("FollowPoint", go.transform, 0, 1).transform;
        v.vehicleButtonPosition = Obj("ButtonPosition", go.transform, 0, 2).transform;
        v.guiConfiguration = new GUIConfiguration();
        // Each space-separated word must name a public GUIConfiguration field, which is set to
        // true. An unknown word makes GetField return null, and the SetValue call throws.
        foreach (string flag in controls.Split(' ')) typeof(GUIConfiguration).GetField(flag).SetValue(v.guiConfiguration, true);
        v.motorSound = new AudioClip("Motor_" + typeof(T).Name);
        if (winch != null) v.motorSeilSound = new AudioClip(winch);

        // The selector floats 2.5 above the body. Its first child, "Button", is wired to
        // VehicleSelect's VehicleClick.
        GameObject select = Obj("VehicleSelect", go.transform, 0, 2.5f);
        VehicleSelect selectScript = select.AddComponent<VehicleSelect>();
        selectScript.vehicle = v;
        GameObject button = Obj("Button", select.transform);
        Tk2d(button, "VehicleSelect");
        button.AddComponent<VehicleSelectFade>();
        Wire(button, selectScript, "VehicleClick");
        return v;
    }

    /// <summary>
    /// Accepts a GameObject or a Component; anything else fails the cast.
    /// </summary>
    static GameObject G(Object o) { return o as GameObject ?? ((Component)o).gameObject; }

    static tk2dSprite Sprite(Component parent, string name, float x, float y)
    {
        // For example, PropellerBig on the helicopter uses the sprite "CCHelicopter_PropellerBig".
        return Tk2d(Obj(name, parent.transform, x, y), parent.GetType().Name + "_" + name);
    }

    // A moving part: its own body and box (or, for a wheel, circle) collider, placed clear of the vehicle's other colliders.
    static GameObject Part(Object parent, string name, float x, float y, float w, float h, bool wheel = false)
    {
        GameObject go = Obj(name, G(parent).transform, x, y);
        go.AddComponent<Rigidbody2D>();
        if (wheel) go.AddComponent<CircleCollider2D>().radius = w / 2;
        else go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
        // A component's name is its GameObject's, which Vehicle set to the class name, so this
        // gives "CCTruck_Flap".
        Tk2d(go, parent.name + "_" + name);
        return go;
    }

    static J Joint<J>(Object on, Object to) where J : Joint2D
    {
        J j = G(on).AddComponent<J>();
        // Takes the target's Rigidbody2D; a target without one leaves connectedBody null.
        j.connectedBody = G(to).GetComponent<Rigidbody2D>();
        return j;
    }

    // The hook (or ball) hangs on a distance joint from its carrier and reports its touches to the vehicle.
    static DistanceJoint2D Hook(CCVehicle v, string name, float x, float y, GameObject carrier, string tag)
    {
        GameObject hook = Part(v, name, x, y, 0.4f, 0.4f);
        hook.tag = tag;
        hook.AddComponent<CollisionHelper>().vehicle = v;
        DistanceJoint2D cable = Joint<DistanceJoint2D>(hook, carrier);
        // Only the vertical gap counts. The crane's trolley at 2.3 and its hook at 1.0 under the
        // same root give a cable of 1.3.
        cable.distance = carrier.transform.position.y - hook.transform.position.y;
        return cable;
    }

    // The mobile crane's and the wrecking ball's boom: a hinged arm, two slider sections, and the cable's end.
    static void Arms(CCVehicle v, out HingeJoint2D arm01, out SliderJoint2D arm02, out SliderJoint2D arm03, out DistanceJoint2D anchor, string end, string tag)
    {
        // Arm01 stands upright in front, and the two slider sections extend backwards from it at
        // height 1.6.
        GameObject a1 = Part(v, "Arm01", 0.6f, 0.9f, 0.4f, 0.8f), a2 = Part(v, "Arm02", 0, 1.6f, 1.2f, 0.3f), a3 = Part(v, "Arm03", -1.2f, 1.6f, 1, 0.3f);
        arm01 = Joint<HingeJoint2D>(a1, v);
        arm02 = Joint<SliderJoint2D>(a2, a1);
        arm03 = Joint<SliderJoint2D>(a3, a2);
        // The cable's end hangs below the outer section, at (-1.5, 0.9).
        anchor = Hook(v, end, -1.5f, 0.9f, a3, tag);
    }
}
