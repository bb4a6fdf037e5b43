// The menu scene, built in code with the values the saved scene holds (missing art: sprite names only).
using System.Linq;
using UnityEngine;
using static SceneParts;

public static class MenuScene
{
    /// <summary>
    /// Builds the whole menu in one call: MainMenu and its three sub-menus, the manager objects,
    /// the popups, then each sub-menu's buttons. Buttons set up through Wire call their method by
    /// name through EventDelegate, which logs a warning and does nothing when that method is
    /// missing.
    /// </summary>
    public static void Build()
    {
        // Creation order is the scene's: MainMenu's Awake runs first and reaches the GameManager before
        // that one's own Awake, so it is kept.
        MainMenu menu = new GameObject("MainMenu").AddComponent<MainMenu>();
        // Each SubMenu's myState is its index here, so Main is 0, Worlds 1 and Levels 2; the order
        // of these names fixes that mapping.
        menu.allSubMenus = new[] { "Main", "Worlds", "Levels" }.Select((name, i) =>
        {
            SubMenu sub = Obj(name, menu.transform).AddComponent<SubMenu>();
            sub.gameObject.AddComponent<UIPanel>();
            sub.myState = i;
            return sub;
        }).ToArray();
        // These indexes follow the name order above, so reordering it would put the play, world
        // and level buttons on other sub-menus.
        GameObject main = menu.allSubMenus[0].gameObject, worlds = menu.allSubMenus[1].gameObject, levels = menu.allSubMenus[2].gameObject;

        // The name is looked up at runtime: when SmartIAP answers a paid adfree purchase, it finds
        // 000_GameManager by name and sends it RemoveAds.
        GameManager game = new GameObject("000_GameManager").AddComponent<GameManager>();
        game.store = STORE.PLAY;
        game.DEBUGMODE = false;
        game.url = "http://settings.example/settings.txt";

        // Creates one root SoundManager with an AudioSource per name, none playing on awake;
        // SoundManager.PlayAudio finds a source by its clip's name.
        NamedSounds("Click", "Song", "Message", "Success", "Fail", "Slam");

        AudioManager audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        // AudioManager holds its own three clips, new objects apart from the SoundManager sources
        // of the same names.
        audio.mySounds = new[] { "Click", "Success", "Fail" }.Select(name => new AudioManager.MySounds { name = name, clip = new AudioClip(name) }).ToArray();

        new GameObject("LocalizationManager").AddComponent<LocalizationManager>();

        PopUpManager popUps = new GameObject("PopUpManager").AddComponent<PopUpManager>();
        GameObject quit = Obj("Quit", popUps.transform), info = Obj("Info", popUps.transform);
        // Order matters: PopUpManager shows popUps[type − 1], so QUIT (1) opens quit at index 0
        // and INFO (2) opens info at index 1.
        popUps.popUps = new[] { quit, info };
        Label(Obj("Text", quit.transform), "Quit the game?");
        Button("Yes", quit, "button_yes", menu, "QuitGame");
        Label(Obj("Text", info.transform), "Info");

        new GameObject("AndroidBridgeManager").AddComponent<AndroidBridgeManager>();

        // The main menu.
        Button("Play", main, "button_play", menu, "SetWorldMenu");

        // The settings sprite takes its own tap (ToggleSettings) and is the parent of the music,
        // sound and language buttons, whose Animations are stored in SettingsButton's fields.
        GameObject settingsObject = Sprite(Obj("Settings", main.transform), "button_settings");
        SettingsButton settings = settingsObject.AddComponent<SettingsButton>();
        Tap(settingsObject, settings, "ToggleSettings");
        // Toggle adds no UIButton: the UIToggle sends MusicChange with its flipped bool to the
        // settings object by SendMessage.
        settings.musicButton = Toggle("Music", settingsObject, settings, "MusicChange");
        settings.soundButton = Toggle("Sound", settingsObject, settings, "SoundChange");
        settings.languageButton = Button("Language", settingsObject, "button_language", settings, "ToggleLanguage").AddComponent<Animation>();

        GameObject shareObject = Sprite(Obj("Share", main.transform), "button_share");
        ShareButton share = shareObject.AddComponent<ShareButton>();
        Tap(shareObject, share, "ToggleShare");
        share.facebookButton = Button("Facebook", shareObject, "button_facebook", share, "PressFacebook").AddComponent<Animation>();
        share.twitterButton = Button("Twitter", shareObject, "button_twitter", share, "PressTwitter").AddComponent<Animation>();
        share.mailButton = Button("Mail", shareObject, "button_mail", share, "PressMail").AddComponent<Animation>();

        Button("AdFree", main, "button_adfree", menu, "BuyAdFree").AddComponent<AdFree>();
        Button("MoreApps", main, "button_moreapps", menu, "ShowMoreApps");
        Button("Info", main, "button_info", menu, "ShowInfoPopUp");
        Button("Quit", main, "button_quit", menu, "ShowQuitPopUp");

        // Bonus has no sprite of its own; only its Locked and Unlocked children carry one, and
        // BonusLevel gets both.
        GameObject bonusObject = Obj("Bonus", main.transform);
        BonusLevel bonus = bonusObject.AddComponent<BonusLevel>();
        Tap(bonusObject, bonus, "GotoFB");
        bonus.locked = Sprite(Obj("Locked", bonusObject.transform), "bonus_locked");
        bonus.unlocked = Sprite(Obj("Unlocked", bonusObject.transform), "bonus_unlocked");

        GameObject promo = Obj("EgoAd", main.transform);
        promo.AddComponent<UITexture>();
        promo.AddComponent<UIButton>();
        promo.AddComponent<EgoAds>().index = 1;
        promo.AddComponent<ClickSound>();

        // The world menu: eight world buttons (their Update writes the labels and the name "n World").
        worlds.AddComponent<WorldSelection>();
        // Worlds 1 to 8, one button each, are created in order, so "1 World" is the first child of
        // the world menu.
        for (int w = 1; w <= 8; w++)
        {
            GameObject buttonObject = Obj(w + " World", worlds.transform);
            WorldButton button = buttonObject.AddComponent<WorldButton>();
            Tap(buttonObject, button, "PlayWorld");
            button.worldNumber = w;
            button.update = true;
            button.worldNumberText = Label(Obj("Number", buttonObject.transform), "");
            button.starNumberText = Label(Obj("Stars", buttonObject.transform), "");
            button.lockedObjects = Sprite(Obj("Locked", buttonObject.transform), "world_locked");
            button.unlockedObjects = Sprite(Obj("Unlocked", buttonObject.transform), "world_unlocked");
        }
        Button("Back", worlds, "button_back", menu, "Back");

        // The level menu: one group of 15 level buttons per world, the current world's shown.
        LevelSelection selection = levels.AddComponent<LevelSelection>();
        // Slot w − 1 holds world w's group, so World1 sits at index 0 and World8 at index 7.
        selection.levelWorlds = new GameObject[8];
        for (int w = 1; w <= 8; w++)
        {
            GameObject group = selection.levelWorlds[w - 1] = Obj("World" + w, levels.transform);
            // levelNumber restarts at 1 in every group, so a LevelButton carries only its place
            // within its world: 8 groups × 15 gives 120 buttons.
            for (int l = 1; l <= 15; l++)
            {
                GameObject buttonObject = Obj(l + " Level", group.transform);
                LevelButton button = buttonObject.AddComponent<LevelButton>();
                Tap(buttonObject, button, "PlayLevel");
                button.levelNumber = l;
                button.levelNumberText = Label(Obj("Number", buttonObject.transform), "");
                button.lockedObjects = Sprite(Obj("Locked", buttonObject.transform), "level_locked");
                button.unlockedObjects = Sprite(Obj("Unlocked", buttonObject.transform), "level_unlocked");
            }
        }
        Button("Back", levels, "button_back", menu, "Back");
    }

    // A tappable sprite whose UIButton calls target.method.
    static GameObject Button(string name, GameObject parent, string spriteName, MonoBehaviour target, string method)
    {
        // Builds from the inside out: a new child named name, its UISprite, then the UIButton
        // wiring and ClickSound.
        return Tap(Sprite(Obj(name, parent.transform), spriteName), target, method);
    }

    // The object's UIButton calls target.method; the click sound plays with it.
    static GameObject Tap(GameObject go, MonoBehaviour target, string method)
    {
        // Wire adds the UIButton and its one delegate; ClickSound goes on the same object as that
        // button.
        Wire(go, target, method).AddComponent<ClickSound>();
        return go;
    }

    // The music and sound buttons: an Animation that slides them, a toggle that reports to SettingsButton.
    static Animation Toggle(string name, GameObject parent, SettingsButton settings, string method)
    {
        // The sprite name comes from the lowercased name: "Music" gives "button_music".
        GameObject go = Sprite(Obj(name, parent.transform), "button_" + name.ToLower());
        UIToggle toggle = go.AddComponent<UIToggle>();
        // SendMessage passes the toggle's new bool to a matching method on any behaviour of the
        // settings object, and a missing method is ignored without a warning, unlike the
        // EventDelegate path.
        toggle.eventReceiver = settings.gameObject;
        toggle.functionName = method;
        go.AddComponent<ClickSound>();
        return go.AddComponent<Animation>();
    }
}
