using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

// The level's flow: start and tasks, vehicle choice, camera, completion, pause and the exits.
public class LevelFlowTests
{
    /// <summary>
    /// Fetched again on each use, so a test reads the controller of the scene that is loaded now.
    /// </summary>
    static CCVehicleController Vehicles { get { return CCVehicleController.Instance(); } }
    static CCLevelController Level { get { return CCLevelController.Instance(); } }
    /// <summary>
    /// Alpha 0 means the task message window is hidden, and 1 means it has fully faded in.
    /// </summary>
    static float WindowAlpha { get { return GameObject.Find("01_MessageWindow").GetComponent<UIPanel>().alpha; } }

    /// <summary>
    /// Builds the slash-separated path that Commands and GameObject.Find take by climbing the
    /// parents. For example, a child "Select" under "Car" under root "Level" gives
    /// "Level/Car/Select", and a root gives just its own name.
    /// </summary>
    static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    /// <summary>
    /// The tap target is the first child of the vehicle's VehicleSelect object, not that object
    /// itself.
    /// </summary>
    static string SelectButton(CCVehicle v)
    {
        return PathOf(v.GetComponentInChildren<VehicleSelect>().transform.GetChild(0));
    }

    [Fact]
    public void StartShowsTheTasksInOrderAndCloseGivesControlBack()
    {
        // Before Start, the level waits, the window stays hidden and the first goal marker is
        // inactive, even after a second.
        EnterLevel();
        CCTask[] tasks = CCTaskManager.Instance().tasks;
        Commands.Wait(1);
        Assert.Equal(LevelState.WAITFORSTART, Level.levelState);
        Assert.Equal(0f, WindowAlpha);
        Assert.False(tasks[0].taskGoals[0].gameObject.activeSelf);

        Commands.Click("CCLevelController/Start");
        Assert.Equal(LevelState.RUNNING, Level.levelState);
        // Start is expected to remove its own button.
        Assert.Null(GameObject.Find("CCLevelController/Start"));
        Commands.Wait(0.3f);
        Assert.Equal(0f, WindowAlpha);
        Commands.Wait(0.3f);
        // The window is still hidden 0.3 s after Start and fully shown by 0.6 s, so the fade-in is
        // expected to happen between those times.
        Assert.Equal(1f, WindowAlpha);
        Assert.Equal("Task 1", GameObject.Find("01_MessageWindow/Head").GetComponent<UILabel>().text);
        Assert.Contains("sound: Message", EngineHost.Log);
        Assert.True(tasks[0].taskGoals[0].gameObject.activeSelf);
        Assert.True(tasks[0].Tutorials[0].activeSelf);
        Assert.False(tasks[1].Tutorials[0].activeSelf);
        Assert.Same(tasks[0].focusVehicle, Vehicles.GetCurrentVehicle());

        // While a task message is open, Next must not switch away from the task's focus vehicle.
        Commands.Click("CCGUI/Next");
        Assert.Same(tasks[0].focusVehicle, Vehicles.GetCurrentVehicle());
        Commands.Click("01_MessageWindow/Close");
        Commands.Wait(0.5f);
        Assert.Equal(0f, WindowAlpha);
        Assert.False(CCTaskManager.Instance().isShowingMessage);
        // Closing the first message must not yet show the second task's message.
        Assert.False(tasks[1].messageShown);
        Commands.Click("CCGUI/Next");
        Assert.NotSame(tasks[0].focusVehicle, Vehicles.GetCurrentVehicle());
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void VehiclesAreChosenByTapBeforeStartByNextAndRemoveParksOne()
    {
        EnterLevel();
        // Index 3 requires the level to have at least four vehicles.
        CCVehicle picked = Vehicles.allVehicles[3];
        string select = SelectButton(picked);
        // Before Start, tapping a vehicle's select button makes it current, and the button is gone
        // by the next check.
        Commands.Click(select);
        Commands.Wait(0.1f);
        Assert.Same(picked, Vehicles.GetCurrentVehicle());
        Assert.Null(GameObject.Find(select));

        StartLevel();
        int current = Vehicles.currentVehicle;
        Commands.Click("CCGUI/Next");
        // Next moves to the following index and wraps. With five vehicles, for example, index 4
        // would go to 0.
        Assert.Equal((current + 1) % Vehicles.allVehicles.Length, Vehicles.currentVehicle);

        CCVehicle parked = Vehicles.GetCurrentVehicle();
        // Remove parks the current vehicle. It deactivates the vehicle, leaves no current vehicle
        // and puts a clone button at the vehicle's button position.
        Commands.Click("CCGUI/Remove");
        Assert.False(parked.gameObject.activeSelf);
        Assert.Null(Vehicles.GetCurrentVehicle());
        GameObject button = GameObject.Find("CCVehicleButton(Clone)");
        Assert.Equal(parked.vehicleButtonPosition.position, button.transform.position);

        // Tapping that clone brings the same vehicle back as current and removes the button.
        Commands.Click("CCVehicleButton(Clone)");
        Commands.Wait(0.1f);
        Assert.True(parked.gameObject.activeSelf);
        Assert.Same(parked, Vehicles.GetCurrentVehicle());
        Assert.Null(GameObject.Find("CCVehicleButton(Clone)"));
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void VehicleTapAfterStartIsIgnored()
    {
        EnterLevel();
        StartLevel();
        CCVehicle current = Vehicles.GetCurrentVehicle();
        // First needs a second vehicle to exist. A tap on it after Start must leave the current
        // vehicle unchanged.
        CCVehicle other = Vehicles.allVehicles.First(v => v != current);
        Commands.Click(SelectButton(other));
        Assert.Same(current, Vehicles.GetCurrentVehicle());
    }

    [Fact]
    public void CameraFollowsWithinBoundsDragScreenPansAndAPressedButtonZoomsToItsTarget()
    {
        EnterLevel();
        StartLevel();
        Transform cam = Camera.main.transform;
        CCVehicle v = Vehicles.GetCurrentVehicle();
        Commands.Wait(3);
        // The last argument is the decimal precision, so after 3 s the camera's x must match the
        // follow point to one decimal place.
        Assert.Equal(v.followPoint.position.x, cam.position.x, 1);

        // A 600-pixel drag unsnaps the camera, and it is expected to settle 10 units left of the
        // follow point.
        Commands.Drag("CCGUI/DragScreen", 600, 0);
        Assert.False(CCCamera.Instance().snappedToVehicle);
        Commands.Wait(3);
        Assert.Equal(v.followPoint.position.x - 10, cam.position.x, 1);

        // Next snaps the camera to a vehicle again.
        Commands.Click("CCGUI/Next");
        Assert.True(CCCamera.Instance().snappedToVehicle);
        Commands.Move(PathOf(Vehicles.GetCurrentVehicle().transform), 500, 0);
        Commands.Wait(3);
        // When the vehicle is pushed 500 units right, the camera stops at the screen bounds' right
        // edge instead of following.
        Assert.Equal(GameObject.Find("02_ScreenBounds").GetComponent<ScreenBounds>().realrightBottom.x, cam.position.x, 3);

        // Moving the crate to (60, -9.5) is expected to make the door the camera's follow point
        // within 0.6 s and to centre the camera on x 60.
        Commands.Move("Crate", 60, -9.5f);
        Commands.Wait(0.6f);
        Assert.Same(GameObject.Find("Door").transform, CCCamera.Instance().followPoint);
        Commands.Wait(3);
        Assert.Equal(60f, cam.position.x, 1);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void SolvedTaskGoalsCompleteTheLevelSaveTheStarAndShowTheFinishPopup()
    {
        EnterLevel();
        StartLevel();
        CCTask[] tasks = CCTaskManager.Instance().tasks;
        // Putting the load at x 52 solves the first task's goal. Within 1.2 s the second task's
        // message shows, its goal activates and its focus vehicle becomes current.
        Commands.Move("Load", 52, 0);
        Commands.Wait(1.2f);
        Assert.True(tasks[0].taskGoals[0].solved);
        Assert.Equal("Task 2", GameObject.Find("01_MessageWindow/Head").GetComponent<UILabel>().text);
        Assert.True(tasks[1].taskGoals[0].gameObject.activeSelf);
        Assert.Same(tasks[1].focusVehicle, Vehicles.GetCurrentVehicle());
        Commands.Click("01_MessageWindow/Close");
        Commands.Wait(0.5f);
        Assert.Equal(LevelState.RUNNING, Level.levelState);

        // The bomb at x 56 solves the last goal, and the level completes within 0.1 s.
        Commands.Move("Bomb", 56, 0);
        Commands.Wait(0.1f);
        Assert.Equal(LevelState.COMPLETED, Level.levelState);
        Assert.Null(GameObject.Find("CCGUI/Remove"));
        // The star for world 1 level 1 is saved at index 0 of a 15-entry bool array under a
        // per-world key.
        Assert.True(PlayerPrefsX.GetBoolArray("World1Stars", false, 15)[0]);
        // Requests are counted before the popup appears, so exactly one more must come with the
        // Finish popup about a second later.
        int ads = EngineHost.Log.Count(l => l.Contains("interstitial requested"));
        Assert.Null(GameObject.Find("CCPopupManager/Finish"));
        Commands.Wait(1);
        Assert.NotNull(GameObject.Find("CCPopupManager/Finish"));
        Assert.Contains("sound: Success", EngineHost.Log);
        Assert.Equal(ads + 1, EngineHost.Log.Count(l => l.Contains("interstitial requested")));
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Theory]
    [InlineData(true, false, "chartboost")]
    [InlineData(false, true, "admob")]
    [InlineData(false, false, null)]
    public void CompletionInterstitialFollowsTheRemoteFlags(bool chartboost, bool admob, string network)
    {
        EnterLevel();
        StartLevel();
        // The remote ad flags are set after Start. The log is cleared so that only the completion
        // request is counted.
        GameManager.Instance.WWWUseChartBoost = chartboost;
        GameManager.Instance.WWWUseAdmob = admob;
        EngineHost.Log.Clear();
        Level.LevelCompleted();
        Commands.Wait(1.1f);
        string[] asked = EngineHost.Log.Where(l => l.Contains("interstitial requested")).ToArray();
        // Exactly one request comes from the enabled network, and none comes when both flags are
        // off.
        Assert.Equal(network == null ? 0 : 1, asked.Length);
        if (network != null) Assert.Contains(network, asked[0]);
    }

    [Fact]
    public void PauseAndBackKeyStopTimeAndAfterResumeMessagesTapsAndPadWork()
    {
        EnterLevel();
        // Escape before Start must not pause.
        Commands.Key("Escape");
        Assert.Equal(LevelState.WAITFORSTART, Level.levelState);
        Commands.Click("CCLevelController/Start");
        Commands.Key("Escape");
        Assert.Equal(LevelState.PAUSE, Level.levelState);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(GameObject.Find("CCPopupManager/Pause") != null);
        // While paused, the pending task message must stay hidden even after a second.
        Commands.Wait(1);
        Assert.Equal(0f, WindowAlpha);

        Commands.Click("CCPopupManager/Pause/Resume");
        Assert.Equal(LevelState.RUNNING, Level.levelState);
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("CCPopupManager/Pause"));
        // After Resume, the message fades in within 0.6 s.
        Commands.Wait(0.6f);
        Assert.Equal(1f, WindowAlpha);
        // The pause button is ignored while a message is open.
        Commands.Click("CCGUI/Pause");
        Assert.Equal(LevelState.RUNNING, Level.levelState);
        Commands.Click("01_MessageWindow/Close");
        Commands.Wait(0.5f);

        Commands.Click("CCGUI/Pause");
        Assert.Equal(LevelState.PAUSE, Level.levelState);
        // Escape on the pause popup resumes, like the Resume button.
        Commands.Key("Escape");
        Assert.Equal(LevelState.RUNNING, Level.levelState);
        CCVehicle v = Vehicles.GetCurrentVehicle();
        // The arrow key drives the current vehicle: down sets isDownRight and up clears it.
        Commands.Key("RightArrow", "down");
        Assert.True(v.isDownRight);
        Commands.Key("RightArrow", "up");
        Assert.False(v.isDownRight);
        Commands.Click("CCGUI/Next");
        Assert.NotSame(v, Vehicles.GetCurrentVehicle());
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Theory]
    [InlineData("Pause", "Menu", "MenuScene", 1)]
    [InlineData("Pause", "Repeat", "World_1_Level_1", 1)]
    [InlineData("Finish", "Next", "World_1_Level_2", 1)]
    [InlineData("Finish", "Next", "MenuScene", 15)]
    [InlineData("GameOver", "Repeat", "World_1_Level_15", 15)]
    public void PopupButtonsLeaveTheLevel(string popup, string button, string scene, int level)
    {
        // Each case leaves through a popup button. Finish's Next on the last level, 15, goes back
        // to the menu instead of level 16.
        EnterLevel("World_1_Level_" + level, 1, level);
        StartLevel();
        if (popup == "Pause") Commands.Click("CCGUI/Pause");
        if (popup == "Finish") Level.LevelCompleted();
        if (popup == "GameOver") Level.LevelFailed();
        // 1.1 s gives the Finish and GameOver popups time to appear after completion or failure.
        Commands.Wait(1.1f);
        Commands.Click("CCPopupManager/" + popup + "/" + button);
        Commands.Wait(1);
        Assert.Equal(scene, Application.loadedLevelName);
        // Leaving from the paused state must restore normal time.
        Assert.Equal(1f, Time.timeScale);
        if (scene == "MenuScene")
            Assert.Equal(level == 15 ? MainMenu.MenuState.WORLDMENU : MainMenu.MenuState.MAINMENU, MainMenu.Instance().menuState);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    // The level started and finished, then Next on the Finish popup; whether world 1 level 1's star was saved.
    static bool StartFinishAndNext()
    {
        StartLevel();
        Level.LevelCompleted();
        Commands.Wait(1.1f);
        // The star is read after completion and before Next loads the next scene.
        bool star = GameManager.Instance.GetStars(0, 0);
        Commands.Click("CCPopupManager/Finish/Next");
        Commands.Wait(1);
        return star;
    }

    [Fact]
    public void BonusNextReturnsToTheWorldMenuWithoutAStar()
    {
        EnterLevel("Bonus", 1, 1);
        // The bonus flag is set by hand because the level is entered directly, not through the
        // menu.
        GameManager.Instance.isBonusLevel = true;
        Assert.False(StartFinishAndNext());
        Assert.Equal("MenuScene", Application.loadedLevelName);
        Assert.Equal(MainMenu.MenuState.WORLDMENU, MainMenu.Instance().menuState);
        // Leaving the bonus level is expected to clear the flag and give no star.
        Assert.False(GameManager.Instance.isBonusLevel);
    }

    /// <summary>
    /// Leaves the bonus level by the pause menu, then plays world 1 level 1 from the menu. The
    /// level must save its star and Next must load level 2, so the bonus flag must not carry over.
    /// </summary>
    [Fact]
    public void ALevelPlayedAfterLeavingBonusByTheMenuSavesItsStarAndGoesOn()
    {
        Start();
        GameManager.Instance.bonus = true;
        Commands.Wait(0.1f);
        Commands.Click("MainMenu/Main/Bonus");
        Commands.Wait(1);
        Commands.Click("CCLevelController/Start");
        Commands.Key("Escape");
        Commands.Click("CCPopupManager/Pause/Menu");
        Commands.Wait(1);
        foreach (string button in new[] { "MainMenu/Main/Play", "MainMenu/Worlds/1 World", "MainMenu/Levels/World1/1 Level" })
        {
            Commands.Click(button);
            Commands.Wait(1);
        }
        Assert.True(StartFinishAndNext());
        Assert.Equal("World_1_Level_2", Application.loadedLevelName);
    }
}
