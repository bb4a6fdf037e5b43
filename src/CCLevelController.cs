/*
 * Runs a level's end states and scene changes, and other code reaches it through the static
 * Instance. MakePause switches between paused and running by setting levelState, the popup window,
 * Time.timeScale and GUI visibility. Every navigation method calls MakePause(false) before fading
 * to another scene through CameraFade.LoadLevel. LevelCompleted and LevelFailed stop the vehicles,
 * the camera follow and the GUI at once. They then use Invoke to show the result popup a second
 * later; completion also records stars and may load an ad.
 */
using UnityEngine;

public class CCLevelController : MonoBehaviour
{

    public LevelState levelState;

    /// <summary>
    /// Set in Awake, so Instance returns null until this object has awoken, and the last controller
    /// to wake replaces any earlier one.
    /// </summary>
    private static CCLevelController _instance = null;

    public static CCLevelController Instance()
    {
        return _instance;
    }

    void Awake()
    {
        _instance = this;
    }

    // Use this for initialization
    void Start()
    {
        FlurryAnalytics.Instance().LogPageview();

        if (GameManager.Instance.useAds)
        {
            AdmobAd.Instance().LoadInterstitialAd(true);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void BackToMenu()
    {
        // Restores timeScale to 1 before leaving. Time.timeScale is global and would otherwise
        // stay 0 in the loaded scene when the player leaves from the pause popup.
        MakePause(false);
        GameManager.Instance.gameState = GameManager.GameState.MENU;
        if (GameManager.Instance.useAds)
        {
            ChartboostAd.Instance().LoadInterstitialAd();
        }
        CameraFade.LoadLevel("MenuScene", GameManager.Instance.menuBlendTime, GameManager.Instance.menuBlendTime, Color.black);
        FlurryAnalytics.Instance().LogEvent("World " + GameManager.Instance.currentWorld + "Level " + GameManager.Instance.currentLevel + " Action: Back to Menu");

    }

    public void BackToWorldMenu()
    {
        MakePause(false);
        // The flag is set on GameManager before the menu scene loads.
        GameManager.Instance.backToWorldMenu = true;
        GameManager.Instance.gameState = GameManager.GameState.MENU;
        if (GameManager.Instance.useAds)
        {
            ChartboostAd.Instance().LoadInterstitialAd();
        }
        CameraFade.LoadLevel("MenuScene", GameManager.Instance.menuBlendTime, GameManager.Instance.menuBlendTime, Color.black);

    }
    /// <summary>
    /// Reloads the current scene by its own name.
    /// </summary>
    public void RepeatLevel()
    {
        MakePause(false);

        GameManager.Instance.gameState = GameManager.GameState.GAME;
        CameraFade.LoadLevel(Application.loadedLevelName, GameManager.Instance.menuBlendTime, GameManager.Instance.menuBlendTime, Color.black);
        FlurryAnalytics.Instance().LogEvent("World " + GameManager.Instance.currentWorld + "Level " + GameManager.Instance.currentLevel + " Action: Repeat");

    }

    public void MakePause(bool pPause)
    {
        if (pPause)
        {
            levelState = LevelState.PAUSE;
            CCPopupManager.Instance().SetWindow(PopUpType.PAUSE);
            // Freezes scaled time, which halts physics steps and time-driven motion while the
            // pause popup is shown.
            Time.timeScale = 0;
            CCGUI.Instance().SetGUIVisibilty(false);

        }
        else
        {
            levelState = LevelState.RUNNING;
            CCPopupManager.Instance().SetWindow(PopUpType.NONE);
            Time.timeScale = 1;
            CCGUI.Instance().SetGUIVisibilty(true);


        }
    }

    public void NextLevel()
    {

        if (!GameManager.Instance.isBonusLevel)
        {
            // currentLevel is 1-based, while GetWorldLength takes a 0-based world index. Example:
            // world 2, level 4, world length 5 loads World_2_Level_5. From level 5 the check 6 <=
            // 5 fails, so it returns to the world menu.
            if (GameManager.Instance.currentLevel + 1 <= GameManager.Instance.GetWorldLength(GameManager.Instance.currentWorld - 1))
            {
                // Incremented before the scene name and the analytics event are built, so both use
                // the new level number.
                GameManager.Instance.currentLevel += 1;
                MakePause(false);
                GameManager.Instance.gameState = GameManager.GameState.GAME;
                int currentWorld = GameManager.Instance.currentWorld;
                int currentLevel = GameManager.Instance.currentLevel;
                string nextLevel = "World_" + currentWorld + "_Level_" + currentLevel;
                FlurryAnalytics.Instance().LogEvent("World " + GameManager.Instance.currentWorld + "Level " + GameManager.Instance.currentLevel + " Action: Next Level");
                CameraFade.LoadLevel(nextLevel, GameManager.Instance.menuBlendTime, GameManager.Instance.menuBlendTime, Color.black);
            }
            else
            {

                BackToWorldMenu();
            }


        }
        else
        {
            // A bonus level never advances to a numbered level; the flag is cleared before
            // returning to the world menu.
            GameManager.Instance.isBonusLevel = false;
            BackToWorldMenu();
        }
    }

    public void LevelCompleted()
    {
        levelState = LevelState.COMPLETED;
        CCVehicleController.Instance().DisableAllVehicles();
        CCCamera.Instance().RemoveFollowPoint();
        CCGUI.Instance().RemoveGUI();

        if (!GameManager.Instance.isBonusLevel)
        {
            // SetStars takes 0-based world and level indices, hence the -1 on both; bonus levels
            // record no stars.
            GameManager.Instance.SetStars(GameManager.Instance.currentWorld - 1, GameManager.Instance.currentLevel - 1, true);
        }
        // The ad and result popup follow one second later. Invoke finds the method by this string,
        // so renaming LevelCompletedInvoke without changing the string would stop it from running.
        Invoke("LevelCompletedInvoke", 1.0f);
    }

    private void LevelCompletedInvoke()
    {

        if (GameManager.Instance.useAds)
        {
            // With both networks enabled, each is picked about half the time (Random.Range above
            // 0.5 chooses Admob). With only one enabled, that one loads. With neither, no ad
            // loads.
            if (GameManager.Instance.WWWUseAdmob && GameManager.Instance.WWWUseChartBoost)
            {
                if (Random.Range(0.0f, 1.0f) > 0.5f)
                {
                    AdmobAd.Instance().LoadInterstitialAd();
                }
                else
                {
                    ChartboostAd.Instance().LoadInterstitialAd();
                }
            }
            if (GameManager.Instance.WWWUseAdmob && !GameManager.Instance.WWWUseChartBoost)
            {
                AdmobAd.Instance().LoadInterstitialAd();
            }

            if (!GameManager.Instance.WWWUseAdmob && GameManager.Instance.WWWUseChartBoost)
            {
                ChartboostAd.Instance().LoadInterstitialAd();
            }
        }

        if (GameManager.Instance.useSound)
        {
            SoundManager.Instance().PlayAudio("Success");
        }
        CCPopupManager.Instance().SetWindow(PopUpType.FINISH);
    }

    public void LevelFailed()
    {
        // Same shutdown as completion, but records no stars and loads no ad.
        levelState = LevelState.GAMEOVER;
        CCVehicleController.Instance().DisableAllVehicles();
        CCCamera.Instance().RemoveFollowPoint();
        CCGUI.Instance().RemoveGUI();

        Invoke("LevelFailedInvoke", 1.0f);
    }

    private void LevelFailedInvoke()
    {
        if (GameManager.Instance.useSound)
        {
            SoundManager.Instance().PlayAudio("Fail");
        }
        CCPopupManager.Instance().SetWindow(PopUpType.GAMEOVER);
    }
}
