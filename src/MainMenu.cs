/*
 * Root of the menu scene. Awake initialises GameManager, hides every SubMenu and opens either the
 * world menu, when backToWorldMenu is set, or the main menu. SetMenu compares each SubMenu's
 * myState with a MenuState number, activating and fading in the match and fading out any other
 * active menu. Back steps from the level menu to the world menu to the main menu, and the
 * remaining handlers pass work to the purchase, ad and popup managers.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {

    public static MainMenu _instance;
    public static MainMenu Instance()
    {
        return _instance;
    }

    [SerializeField]
    public SubMenu[] allSubMenus;

    public MenuState menuState;

    void Awake()
    {
        _instance = this;

        // Runs before any submenu is deactivated or shown.
        GameManager.Instance.Init();

        for (int i = 0; i < allSubMenus.Length; i++)
        {
            allSubMenus[i].gameObject.SetActive(false);
        }

        if (GameManager.Instance.backToWorldMenu)
        {
            // Cleared at once, so the flag redirects a single menu load only.
            GameManager.Instance.backToWorldMenu = false;

            SetWorldMenu();
        }
        else
        {
            SetMainMenu();
        }

    }

    public void QuitGame()
    {
        Application.Quit(); 
    }

    public void BuyAdFree()
    {
        SmartIAP.Instance().Purchase("adfree");
    }

    public void ShowMoreApps()
    {
        ChartboostAd.Instance().LoadMoreAppsAd(true);
    }

    public void ShowInfoPopUp()
    {
        PopUpManager.Instance().SetPopUp(PopUpManager.PopUpTypes.INFO);
    }

    public void ShowQuitPopUp()
    {
        PopUpManager.Instance().SetPopUp(PopUpManager.PopUpTypes.QUIT);
    }

    /// <summary>
    /// SetMenu compares these integer values with SubMenu.myState: MAINMENU 0, WORLDMENU 1,
    /// LEVELMENU 2, SETTINGS 3, INFO 4, so reordering them breaks the match.
    /// </summary>
    public enum MenuState
    {
        MAINMENU,
        WORLDMENU,
        LEVELMENU,
        SETTINGS,
        INFO
    }


    public void SetMainMenu()
    {
        menuState = MenuState.MAINMENU;
        SetMenu((int)MenuState.MAINMENU);


    }

    public void SetWorldMenu()
    {
        menuState = MenuState.WORLDMENU;
        SetMenu((int)MenuState.WORLDMENU);
    }

    public void SetLevelMenu()
    {
        menuState = MenuState.LEVELMENU;
        SetMenu((int)MenuState.LEVELMENU);
    }

    public void SetMenu(int pState)
    {
        for (int i = 0; i < allSubMenus.Length; i++)
        {
            if (pState == allSubMenus[i].myState)
            {
                // An already active match is left alone, so its fade is not restarted.
                if (!allSubMenus[i].gameObject.activeSelf)
                {
                    allSubMenus[i].gameObject.SetActive(true);
                    // Activating the object already ran SubMenu.OnEnable, which starts a fade-in;
                    // this call stops that tween and starts it again.
                    allSubMenus[i].FadeIn();
                    
                }
            }
            else
            {
                // The object stays active during the fade-out and is deactivated when the tween
                // completes.
                if (allSubMenus[i].gameObject.activeSelf)
                {
                    allSubMenus[i].FadeOut();
                    
                }
            }

        }
    }

    public void Back()
    {
        // In MAINMENU, SETTINGS or INFO, Back does nothing.
        switch (MainMenu.Instance().menuState)
        {
            case MainMenu.MenuState.WORLDMENU:
                MainMenu.Instance().SetMainMenu();
                break;
            case MainMenu.MenuState.LEVELMENU:
                MainMenu.Instance().SetWorldMenu();
                break;

        }
    }
}
