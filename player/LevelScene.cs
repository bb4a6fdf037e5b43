// The level scenes World_<w>_Level_<l>, Bonus and the prefab CCVehicleButton, built in code with the values a saved level holds.
using UnityEngine;
using static SceneParts;

public static class LevelScene
{
    public static void Register()
    {
        // Eight worlds of fifteen levels give 120 scene names, plus Bonus, and all of them use the
        // same Build, so every level scene holds the same objects.
        for (int w = 1; w <= 8; w++)
            for (int l = 1; l <= 15; l++)
                EngineHost.RegisterScene("World_" + w + "_Level_" + l, Build);
        EngineHost.RegisterScene("Bonus", Build);
        EngineHost.RegisterPrefab("CCVehicleButton", VehicleButton);
    }

    static GameObject VehicleButton()
    {
        GameObject go = new GameObject("CCVehicleButton");
        CCVehicleButton button = go.AddComponent<CCVehicleButton>();
        // The icon is a tk2d child showing the crane button sprite. Wire connects the root to the
        // button's EnableVehicle.
        button.icon = Obj("Icon", go.transform, 0, 0).AddComponent<tk2dSprite>();
        button.icon.SetSprite("VehicleButton_Crane");
        Wire(go, button, "EnableVehicle");
        return go;
    }

    static void Build()
    {
        GameObject bounds = Obj("02_ScreenBounds", null, 0, 0);
        ScreenBounds screenBounds = bounds.AddComponent<ScreenBounds>();
        // The bounds, from (-10, 10) to (90, -12), take in the vehicles from x -6, the props up to
        // the water at x 84, and the button row at y -10.
        screenBounds.leftTop = new Vector2(-10, 10);
        screenBounds.rightBottom = new Vector2(90, -12);

        GameObject cam = Obj("Main Camera", null, 0, 0);
        cam.tag = "MainCamera";
        // The camera sits at z -10, in front of the objects at z 0.
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>();
        cam.AddComponent<CCCamera>();

        NamedSounds("Click", "Message", "Success", "Fail", "Slam");

        GameObject level = Obj("CCLevelController", null, 0, 0);
        level.AddComponent<CCLevelController>().levelState = LevelState.WAITFORSTART;
        GameObject popupRoot = Obj("CCPopupManager", null, 0, 0);
        CCPopupManager popups = popupRoot.AddComponent<CCPopupManager>();
        // The Start label is a child of the level controller at y -3, wired to UnPause, and its
        // UIButtonActivate targets the label itself with state false.
        GameObject start = Wire(Label(Obj("Start", level.transform, 0, -3), "Start").gameObject, popups, "UnPause");
        UIButtonActivate hideStart = start.AddComponent<UIButtonActivate>();
        hideStart.target = start;
        hideStart.state = false;
        // The order is Pause, Finish, GameOver. Each is a label plus buttons given as pairs of
        // caption and message.
        popups.popUps = new GameObject[] {
            Popup(popups, "Pause", "Resume", "UnPause", "Menu", "BackToMenu", "Repeat", "RepeatLevel"),
            Popup(popups, "Finish", "Next", "NextLevel", "Repeat", "RepeatLevel", "Menu", "BackToMenu"),
            Popup(popups, "GameOver", "Repeat", "RepeatLevel", "Menu", "BackToMenu") };

        GameObject guiRoot = Obj("CCGUI", null, 0, 0);
        CCGUI gui = guiRoot.AddComponent<CCGUI>();
        gui.controls = guiRoot.AddComponent<UIWidget>();
        gui.backwards = Control("Left", guiRoot.transform);
        gui.forewards = Control("Right", guiRoot.transform);
        gui.drag = Control("Drag", guiRoot.transform);
        gui.release = Control("Release", guiRoot.transform);
        gui.grab = Control("Grab", guiRoot.transform);
        gui.remove = Control("Remove", guiRoot.transform);
        Control("Next", guiRoot.transform);
        Control("Pause", guiRoot.transform);
        // The drag-screen control stays in the hierarchy with alpha 0.
        Control("DragScreen", guiRoot.transform).GetComponent<UISprite>().alpha = 0;
        gui.joystickDigital = Obj("JoystickDigital", guiRoot.transform, 0, 0);
        gui.vdc = gui.joystickDigital.AddComponent<VCDPadWithButtons>();
        gui.jsLeftGO = Sprite(Obj("LeftArrow", gui.joystickDigital.transform, -1, 0), "ArrowLeft");
        gui.jsRightGO = Sprite(Obj("RightArrow", gui.joystickDigital.transform, 1, 0), "ArrowRight");
        gui.jsUpGO = Sprite(Obj("UpArrow", gui.joystickDigital.transform, 0, 1), "ArrowUp");
        gui.jsDownGO = Sprite(Obj("DownArrow", gui.joystickDigital.transform, 0, -1), "ArrowDown");
        Obj("bla", guiRoot.transform, 0, 0).AddComponent<VCAnalogJoystickBase>();
        // Called only once every control field above has been assigned.
        gui.RemoveGUI();

        GameObject window = Obj("01_MessageWindow", null, 0, 0);
        window.AddComponent<UIPanel>();
        CCMessageWindow messages = window.AddComponent<CCMessageWindow>();
        messages.head = Label(Obj("Head", window.transform, 0, 1), "");
        messages.text = Label(Obj("Text", window.transform, 0, 0), "");
        // The OK label is wired to the message window's CloseWindow.
        Wire(Label(Obj("Close", window.transform, 0, -1), "OK").gameObject, messages, "CloseWindow");

        // The vehicles are built first because LevelProps.Build takes them.
        CCVehicle[] vehicles = LevelVehicles.Build();
        CCGoal[] goals = LevelProps.Build(vehicles);

        GameObject tasks = Obj("Tasks", null, 0, 0);
        // LevelVehicles returns the bagger at index 0 and the truck at index 1, and LevelProps the
        // type goal at 0 and the generic goal at 1. So Task1 focuses the bagger and needs the type
        // goal with no conditions, and Task2 needs the type goal first, then focuses the truck and
        // needs the generic goal.
        Task(tasks, "Task1", 0, 0.5f, "Task 1", "Bring the load into the goal.", new CCGoal[0], At(vehicles, 0), Goal(goals, 0),
            MakeTutorial("TutorialButton", Tutorial.TutorialType.BUTTONREMOVE, false, 0.5f));
        Task(tasks, "Task2", 1, 1f, "Task 2", "Now fill the second goal.", Goal(goals, 0), At(vehicles, 1), Goal(goals, 1),
            MakeTutorial("TutorialDrag", Tutorial.TutorialType.BUTTONREMOVE, true, 0.5f),
            MakeTutorial("TutorialTime", Tutorial.TutorialType.TIMEREMOVE, false, 2f));

        Obj("CCVehicleController", null, 0, 0).AddComponent<CCVehicleController>();
        Obj("CCTaskManager", null, 0, 0).AddComponent<CCTaskManager>();
    }

    /// <summary>
    /// Past the end it gives null, so a shorter vehicle array leaves the focus empty.
    /// </summary>
    static CCVehicle At(CCVehicle[] vehicles, int i) { return i < vehicles.Length ? vehicles[i] : null; }

    /// <summary>
    /// Wraps one goal in an array, or gives an empty one past the end.
    /// </summary>
    static CCGoal[] Goal(CCGoal[] goals, int i) { return i < goals.Length ? new CCGoal[] { goals[i] } : new CCGoal[0]; }

    static void Task(GameObject parent, string name, int order, float delay, string head, string message, CCGoal[] conditions,
        CCVehicle focus, CCGoal[] goals, params GameObject[] tutorials)
    {
        GameObject go = Obj(name, parent.transform, 0, 0);
        CCTask task = go.AddComponent<CCTask>();
        task.order = order;
        task.delay = delay;
        task.head = head;
        task.message = message;
        task.conditions = conditions;
        task.focusVehicle = focus;
        task.taskGoals = goals;
        task.Tutorials = tutorials;
        // Each tutorial is built at the scene root and moved under its task here.
        foreach (GameObject t in tutorials) t.transform.parent = go.transform;
    }

    static GameObject MakeTutorial(string name, Tutorial.TutorialType type, bool includeDrag, float delay)
    {
        // The tutorial stands two units up, with a sprite named after it.
        GameObject go = Sprite(Obj(name, null, 0, 2), name);
        Tutorial tutorial = go.AddComponent<Tutorial>();
        tutorial.tutorialType = type;
        tutorial.includeDrag = includeDrag;
        tutorial.delay = delay;
        go.AddComponent<TutorialGUI>().isVisible = true;
        return go;
    }

    static GameObject Popup(CCPopupManager popups, string name, params string[] buttons)
    {
        GameObject go = Obj(name, popups.transform, 0, 0);
        Label(go, name);
        // Buttons come in pairs of caption and message, placed at x = i - 2, so three pairs land
        // at -2, 0 and 2. An odd count reads past the end.
        for (int i = 0; i < buttons.Length; i += 2)
            Wire(Label(Obj(buttons[i], go.transform, i - 2, -2), buttons[i]).gameObject, popups, buttons[i + 1]);
        return go;
    }

    static GameObject Control(string name, Transform parent)
    {
        // Every control is a sprite named after itself with a CCGUIButton.
        GameObject go = Sprite(Obj(name, parent, 0, 0), name);
        go.AddComponent<CCGUIButton>();
        return go;
    }
}
