// The level scenes' loads, goals, mechanics, water and helpers, built in code with the values a saved level holds.
using System.Reflection;
using UnityEngine;
using static SceneParts;

public static class LevelProps
{
    /// <summary>Builds the props (roots at x >= 40, clear of the vehicles); returns {type goal, generic goal, vehicle goal}.</summary>
    public static CCGoal[] Build(CCVehicle[] vehicles)
    {
        // Loads: a damageable load, and a bomb whose fuse forwards hits through CollisionHelperLoad.
        CCLoadNormal load = Load<CCLoadNormal>("Load", 44, LoadType.NORMAL);
        // Explosion returns the object inactive; the load's explosion sits on the load as a child.
        load.explosion = Explosion("Explosion", load.transform, 0, false);
        CCBombNormal bomb = Load<CCBombNormal>("Bomb", 48, LoadType.BOMB);
        // The bomb's explosion has no parent and stands at x 48, with its own sound.
        bomb.Spawn = Explosion("BombExplosion", null, 48, true);
        // The fuse is a solid 0.2 by 0.3 box 0.65 above the bomb's centre, just above its 1 by 1
        // box, and its helper points back at the bomb.
        GameObject fuse = Obj("Fuse", bomb.transform, 0, 0.65f);
        Box(fuse, 0.2f, 0.3f, false);
        fuse.AddComponent<CollisionHelperLoad>().load = bomb;

        // Goals: type goal with four edges, generic goal counting one load, vehicle goal, brick wall.
        CCGoalType typeGoal = Goal<CCGoalType>("GoalType", 52);
        Edges<CCGoalHelper>(typeGoal, ColliderType.TOP, ColliderType.BOTTOM, ColliderType.LEFT, ColliderType.RIGHT);
        CCGoalGeneric genericGoal = Goal<CCGoalGeneric>("GoalGeneric", 56);
        // The generic goal counts to one, and it has only a bottom edge.
        genericGoal.shouldNumber = 1;
        Edges<CCGoalHelper>(genericGoal, ColliderType.BOTTOM);
        CCGoalVehicle vehicleGoal = Goal<CCGoalVehicle>("GoalVehicle", 62);
        vehicleGoal.vehicleType = VehicleType.TRUCK;
        // The icon sits one unit above the vehicle goal and the highlight on its centre.
        vehicleGoal.icon = Tk2d(Obj("Icon", vehicleGoal.transform, 0, 1), "VehicleButton");
        vehicleGoal.highlight = Tk2d(Obj("Highlight", vehicleGoal.transform, 0, 0), "GoalHighlight");
        // The vehicle goal has only side edges, and its helpers are of the vehicle kind.
        Edges<CCGoalHelperVehicle>(vehicleGoal, ColliderType.LEFT, ColliderType.RIGHT);
        GameObject wall = Obj("Wall", null, 70, 0);
        Box(wall, 1, 3, false);
        Tk2d(wall, "Bricks_Big/0");
        Sound(wall, "Explosion");
        // The wall's explosion is an inactive child of the wall.
        wall.AddComponent<PBrickDestroy>().explosion = Explosion("Explosion", wall.transform, 0, false);

        // A plain body that floats and presses buttons.
        GameObject crate = Obj("Crate", null, 74, 0);
        Tk2d(crate, "Crate");
        Box(crate, 1, 1, false);
        crate.AddComponent<Rigidbody2D>();
        crate.AddComponent<Water2DBuoyancyNode>().sinkDepth = 0.3f;

        // Mechanics: buttons in a row at y -10, their targets above them.
        PElevator elevator = Mover<PElevator>("Elevator", 44, "height", 3f, true);
        elevator.elevatorType = PElevator.ElevatorType.UPNDOWN;
        // This must follow Mover, because the "Lift" child that Find returns exists only after
        // Mover has built it; the cable then runs from the root to the lift.
        GameObject cableObject = Obj("Cable", elevator.transform, 0, 0);
        cableObject.AddComponent<LineRenderer>();
        LineRendererHelper cable = cableObject.AddComponent<LineRendererHelper>();
        cable.positions = new[] { elevator.transform, elevator.transform.Find("Lift") };
        Button("ButtonElevator", 44, elevator.gameObject);
        PPlattform platform = Mover<PPlattform>("Platform", 52, "height", 4f, true);
        platform.platformType = PPlattform.PlatformType.ONEDIRECTION;
        Button("ButtonPlatform", 52, platform.gameObject);
        // The plain door has no signal light and the vertical door has one; both write a travel of
        // 2 into "width".
        Button("ButtonDoor", 60, Mover<PGrapDoor>("Door", 60, "width", 2f, false).gameObject);
        Button("ButtonDoorVertical", 68, Mover<PGrapDoorVertical>("DoorVertical", 68, "width", 2f, true).gameObject);
        GameObject gearObject = Obj("Gear", null, 76, -6);
        Tk2d(gearObject, "Gear");
        gearObject.AddComponent<Rigidbody2D>();
        // The gear's hinge lives on the gear itself and has its motor on, with speed 100. Its
        // button targets the gear object.
        CCGear gear = gearObject.AddComponent<CCGear>();
        gear.gearhinge = gearObject.AddComponent<HingeJoint2D>();
        gear.gearhinge.useMotor = true;
        gear.speed = 100;
        Button("ButtonGear", 76, gearObject);

        // Water, built once in edit mode with its update box ticked, as the editor did when the level was made.
        GameObject waterObject = Obj("Water", null, 84, -10);
        Water2D water = waterObject.AddComponent<Water2D>();
        // update is set before the Update message so the one edit-mode pass sees it. isPlaying
        // goes back to true straight away, so everything built afterwards sees play mode.
        water.update = true;
        Application.isPlaying = false;
        waterObject.SendMessage("Update");
        Application.isPlaying = true;
        waterObject.AddComponent<SetRenderQueue>();

        // Helpers levels use.
        GameObject fx = Obj("Effects", null, 84, 4);
        // The fade is a UISprite whose AnimateAlpha has alpha 0.5.
        Obj("Fade", fx.transform, 0, 0).AddComponent<UISprite>().gameObject.AddComponent<AnimateAlpha>().alpha = 0.5f;
        UILabel title = Obj("Title", fx.transform, 0, 2).AddComponent<UILabel>();
        title.text = "Level";
        // The shadow is a second label under the title, offset 2 right and 2 down.
        Obj("Shadow", title.transform, 0, 0).AddComponent<UILabel>().gameObject.AddComponent<LableShadow>().offset = new Vector2(2, -2);
        UISprite stick = Obj("Joystick", fx.transform, 2, 0).AddComponent<UISprite>();
        // The knob is a child sprite of the stick and serves as the joystick's button.
        stick.gameObject.AddComponent<CCJoyStick>().button = Obj("Knob", stick.transform, 0, 0).AddComponent<UISprite>();
        // Only the first vehicle gets a VehicleSound. An empty vehicle array skips it.
        if (vehicles.Length > 0) vehicles[0].gameObject.AddComponent<VehicleSound>().motorSound = new AudioClip("Motor");
        GameObject stars = Obj("Stars", fx.transform, 0, 4);
        // StarCount writes to a label on its own object.
        stars.AddComponent<StarCount>().starNumber = stars.AddComponent<UILabel>();
        GameObject barrel = Obj("Barrel", fx.transform, 0, -4);
        Tk2d(barrel, "Barrel");
        Box(barrel, 1, 1, false);
        barrel.AddComponent<Rigidbody2D>();
        Sound(barrel, "Explosion");
        Boom boom = barrel.AddComponent<Boom>();
        // The barrel needs a relative impact speed of 3, and its explosion is an inactive child of
        // Effects.
        boom.RelativeVelocityRequired = 3;
        boom.Spawn = Explosion("BarrelExplosion", fx.transform, 0, false);
        GameObject ground = Obj("Ground", null, 60, 7);
        // The five points make a hill around the root at (60, 7): a base 8 wide at y -1 with its
        // top at (0, 2).
        ground.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-4, -1), new Vector2(4, -1), new Vector2(3, 1), new Vector2(0, 2), new Vector2(-3, 1) };
        ground.AddComponent<MeshRenderer>();
        ground.AddComponent<MeshFilter>();
        ground.AddComponent<EasyPolyDraw>().textureScale = 0.5f;
        Obj("EditorTools", null, 0, 0).AddComponent<CCEditorTools>();

        // The order here sets the indexes LevelScene's tasks use: 0 is the type goal and 1 the
        // generic goal.
        return new CCGoal[] { typeGoal, genericGoal, vehicleGoal };
    }

    static void Box(GameObject go, float w, float h, bool trigger)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
    }

    // A saved scene's value for a field, private [SerializeField] ones too.
    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    static T Load<T>(string name, float x, LoadType type) where T : CCLoad
    {
        // Each load stands at y 0 with a sprite named after the object itself, a solid 1 by 1 box
        // and a body.
        GameObject go = Obj(name, null, x, 0);
        Tk2d(go, name);
        Box(go, 1, 1, false);
        go.AddComponent<Rigidbody2D>();
        Sound(go, "Explosion");
        // The damage bar floats 0.8 above the load. It has a background and a bar, each a tiled
        // sprite, and four colours, with orange being (1, 0.5, 0).
        CCDamageBar bar = Obj("DamageBar", go.transform, 0, 0.8f).AddComponent<CCDamageBar>();
        bar.damageBarBG = Tiled(bar.transform, "BG");
        bar.damageBar = Tiled(bar.transform, "Bar");
        bar.green = Color.green;
        bar.yellow = Color.yellow;
        bar.orange = new Color(1, 0.5f, 0, 1);
        bar.red = Color.red;
        T load = go.AddComponent<T>();
        load.loadType = type;
        load.highlight = Tk2d(Obj("Highlight", go.transform, 0, 0), "Highlight");
        // The highlight is a child sprite that pulses its alpha.
        load.highlight.gameObject.AddComponent<AlphaPulse>();
        return load;
    }

    static tk2dTiledSprite Tiled(Transform parent, string name)
    {
        tk2dTiledSprite sprite = Obj(name, parent, 0, 0).AddComponent<tk2dTiledSprite>();
        // The sprite name is "DamageBar" plus the child's name, so "BG" gives "DamageBarBG". Both
        // tiles are 64 by 8.
        sprite.SetSprite("DamageBar" + name);
        sprite.dimensions = new Vector2(64, 8);
        return sprite;
    }

    // The smoke explosion prefab (SmokeExplosion, with ExplosionSound where it plays its own sound), inactive until used.
    static GameObject Explosion(string name, Transform parent, float x, bool sound)
    {
        GameObject go = Obj(name, parent, x, 0);
        Tk2d(go, "SmokeExplosion");
        go.AddComponent<tk2dSpriteAnimator>();
        go.AddComponent<SmokeExplosion>();
        if (sound)
        {
            Sound(go, "Explosion");
            go.AddComponent<ExplosionSound>();
        }
        // Deactivated last, after all its parts are added.
        go.SetActive(false);
        return go;
    }

    static T Goal<T>(string name, float x) where T : CCGoal
    {
        GameObject go = Obj(name, null, x, 0);
        // Every goal uses the same "Goal" sprite and "Ding" sound. The goal component is added
        // last and returned.
        Tk2d(go, "Goal");
        Sound(go, "Ding");
        return go.AddComponent<T>();
    }

    // Edge triggers of a 1.2 x 1.2 zone: a 1 x 1 load in its middle touches all four.
    static void Edges<T>(CCGoal goal, params ColliderType[] sides) where T : MonoBehaviour
    {
        foreach (ColliderType side in sides)
        {
            // LEFT gives (-0.45, 0) with a 0.2-wide, 1.2-high box, and BOTTOM gives (0, -0.45)
            // with a 1.2-wide, 0.2-high box. The side name also names the child.
            float x = side == ColliderType.LEFT ? -0.45f : side == ColliderType.RIGHT ? 0.45f : 0;
            float y = side == ColliderType.BOTTOM ? -0.45f : side == ColliderType.TOP ? 0.45f : 0;
            GameObject go = Obj(side.ToString(), goal.transform, x, y);
            Box(go, x == 0 ? 1.2f : 0.2f, x == 0 ? 0.2f : 1.2f, true);
            // colliderType is written by reflection, so a private serialized field is reached as
            // well.
            Set(go.AddComponent<T>(), "colliderType", side);
        }
    }

    static void SignalLight(Transform parent)
    {
        // The light stands 1.5 left of its mover; red shows and green starts inactive.
        Signal signal = Obj("Signal", parent, -1.5f, 0).AddComponent<Signal>();
        signal.green = Tk2d(Obj("Green", signal.transform, 0, 0), "Signal_Green");
        signal.red = Tk2d(Obj("Red", signal.transform, 0, 0), "Signal_Red");
        signal.green.gameObject.SetActive(false);
    }

    // A lift, platform or door: the mover and its kinematic body "Lift", travel set by its serialized field.
    static T Mover<T>(string name, float x, string travelField, float travel, bool signal) where T : MonoBehaviour
    {
        // The root stands at y -6. The lift is a 2 by 0.4 kinematic body whose sprite is named
        // after the mover.
        GameObject go = Obj(name, null, x, -6);
        GameObject lift = Obj("Lift", go.transform, 0, 0);
        Tk2d(lift, name);
        Box(lift, 2, 0.4f, false);
        lift.AddComponent<Rigidbody2D>().isKinematic = true;
        if (signal) SignalLight(go.transform);
        T mover = go.AddComponent<T>();
        // Both values are written after AddComponent: "elevator" gets the Lift object, and the
        // named travel field gets the float.
        Set(mover, "elevator", lift);
        Set(mover, travelField, travel);
        return mover;
    }

    static void Button(string name, float x, GameObject target)
    {
        // Buttons sit in the y -10 row, below their targets at y -6.
        GameObject go = Obj(name, null, x, -10);
        Sound(go, "Button");
        CCButton button = go.AddComponent<CCButton>();
        button.target = target;
        button.on = Tk2d(Obj("On", go.transform, 0, 0), "Button_On");
        button.off = Tk2d(Obj("Off", go.transform, 0, 0), "Button_Off");
        // The trigger is 1.5 by 0.5, with its centre 0.25 above the button. Its helper's vehicle
        // field points at the button root.
        GameObject trigger = Obj("Trigger", go.transform, 0, 0.25f);
        Box(trigger, 1.5f, 0.5f, true);
        trigger.AddComponent<CollisionHelperGameObject>().vehicle = go;
    }
}
