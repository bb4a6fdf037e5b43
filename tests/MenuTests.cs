/*
 * Starts the game on the menu scene and drives it through clicks, key presses, focus changes and
 * waits, checking the result through the log, saved prefs and the objects found by path. Some
 * tests give TestGame.Start a prefs file path, so a second Start reads what the first saved. Some
 * also give a web root built from temporary directories, which supplies the remote settings and
 * promo files. Each temporary path is unique, so tests never share files.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

// The menu, driven through the player's commands on the player's MenuScene.
public class MenuTests
{
    static GameObject Find(string path) { return GameObject.Find(path); }
    static GameManager Game { get { return GameManager.Instance; } }
    static MainMenu.MenuState State { get { return MainMenu.Instance().menuState; } }
    /// <summary>
    /// Counts only log lines equal to the whole text, not lines that contain it.
    /// </summary>
    static int Count(string line) { return EngineHost.Log.Count(l => l == line); }
    /// <summary>
    /// First throws if no sound source plays a clip named "Song".
    /// </summary>
    static AudioSource Song { get { return SoundManager.Instance().sounds.First(s => s.clip.name == "Song"); } }

    static string TempPath(string name)
    {
        // Each call makes a new directory named with a fresh Guid, so two calls never return the
        // same file.
        string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "menutests-" + Guid.NewGuid().ToString("N"))).FullName;
        return Path.Combine(dir, name);
    }
    /// <summary>
    /// A null settings argument leaves settings.txt out, which some tests use to simulate a missing
    /// remote file. With promo set, the promo files shipped in the test output are copied in.
    /// </summary>
    static string WebRoot(string settings, bool promo)
    {
        string root = TempPath("web");
        Directory.CreateDirectory(Path.Combine(root, "settings.example"));
        if (settings != null) File.WriteAllText(Path.Combine(root, "settings.example", "settings.txt"), settings);
        if (promo) CopyDir(Path.Combine(AppContext.BaseDirectory, "web", "www.studio-promo.example"), Path.Combine(root, "www.studio-promo.example"));
        return root;
    }
    static void CopyDir(string from, string to)
    {
        // Keeps each file's relative path and creates its directories first. File.Copy without
        // overwrite would throw on an existing target, which the fresh root avoids.
        foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string dest = Path.Combine(to, Path.GetRelativePath(from, f));
            Directory.CreateDirectory(Path.GetDirectoryName(dest));
            File.Copy(f, dest);
        }
    }

    [Fact]
    public void StartLoadsSettingsRequestsAdsStartsMusicAndFadesInTheMainMenu()
    {
        TestGame.Start();
        Commands.Wait(0.1f);
        // Read 0.1 s in, while the main panel is expected to be partway through its fade. By 0.5 s
        // it must be fully opaque.
        float halfway = Get<UIPanel>("MainMenu/Main").alpha;
        Commands.Wait(0.4f);

        Assert.Contains("promo: moregamers banner BIG requested", EngineHost.Log);
        Assert.Contains("ads: chartboost interstitial requested", EngineHost.Log);
        Assert.Contains("ads: admob banner requested (Universal_SmartBanner, Top_Right)", EngineHost.Log);
        Assert.Contains("WWWUseChartBoost: True", EngineHost.Log);
        Assert.True(Song.isPlaying);
        // A fresh start expects music, sound and ads on and the bonus locked.
        Assert.True(Game.useMusic && Game.useSound && Game.useAds && !Game.bonus);
        Assert.Equal(15, Game.world1Stars.Length);
        Assert.InRange(halfway, 0.01f, 0.99f);
        Assert.Equal(1f, Get<UIPanel>("MainMenu/Main").alpha);
        Assert.Null(Find("MainMenu/Worlds"));
        // The game link is expected to be a store page link.
        Assert.StartsWith("https://play.google.com/store/apps/details?id=", Game.gameLink);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void NavigationAndTheBackKey()
    {
        TestGame.Start();
        Commands.Click("MainMenu/Main/Play");
        Commands.Wait(0.5f);
        Assert.Equal(MainMenu.MenuState.WORLDMENU, State);
        Assert.Null(Find("MainMenu/Main"));
        Commands.Click("MainMenu/Worlds/3 World");
        Commands.Wait(0.5f);
        Assert.Equal(MainMenu.MenuState.LEVELMENU, State);
        Assert.NotNull(Find("MainMenu/Levels/World3"));
        Assert.Null(Find("MainMenu/Levels/World1"));

        Commands.Click("MainMenu/Levels/Back");
        // Back on the level list returns to the world list, and Escape there goes up to the main
        // menu.
        Assert.Equal(MainMenu.MenuState.WORLDMENU, State);
        Commands.Key("Escape");
        Assert.Equal(MainMenu.MenuState.MAINMENU, State);
        Commands.Wait(0.5f);
        Assert.Null(Find("MainMenu/Worlds"));

        // Escape on the main menu opens the quit popup, and a second Escape closes it.
        Commands.Key("Escape");
        Assert.Equal(PopUpManager.PopUpState.QUIT, PopUpManager.Instance().popUpState);
        Assert.NotNull(Find("PopUpManager/Quit"));
        Commands.Key("Escape");
        Assert.Equal(PopUpManager.PopUpState.NONE, PopUpManager.Instance().popUpState);
        Assert.Null(Find("PopUpManager/Quit"));
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void WorldButtonsShowNumberAndSavedStars()
    {
        TestGame.Start();
        // World indices start at 0 while labels start at 1, so stars set in world index 1 show on
        // "2 World" as 2 of 15.
        Game.SetStars(1, 0, true);
        Game.SetStars(1, 4, true);
        Commands.Click("MainMenu/Main/Play");
        Assert.Equal("2", Get<UILabel>("MainMenu/Worlds/2 World/Number").text);
        Assert.Equal("2/15", Get<UILabel>("MainMenu/Worlds/2 World/Stars").text);
        Assert.Equal("0/15", Get<UILabel>("MainMenu/Worlds/8 World/Stars").text);
        Assert.NotNull(Find("MainMenu/Worlds/2 World/Unlocked"));
        Assert.Null(Find("MainMenu/Worlds/2 World/Locked"));
    }

    [Fact]
    public void LevelButtonsUnlockByStarAndFadeIntoTheLevel()
    {
        TestGame.Start();
        // A star on level index 0 unlocks level 2 but not level 3.
        Game.SetStars(0, 0, true);
        Commands.Click("MainMenu/Main/Play");
        Commands.Click("MainMenu/Worlds/1 World");
        for (int l = 1; l <= 15; l++) Assert.Equal(l.ToString(), Get<UILabel>("MainMenu/Levels/World1/" + l + " Level/Number").text);
        Assert.NotNull(Find("MainMenu/Levels/World1/2 Level/Unlocked"));
        Assert.NotNull(Find("MainMenu/Levels/World1/3 Level/Locked"));
        Assert.False(Get<UIButton>("MainMenu/Levels/World1/3 Level").isEnabled);

        // A locked level's button is disabled, so clicking it keeps the menu scene.
        Commands.Click("MainMenu/Levels/World1/3 Level");
        Commands.Wait(1);
        Assert.Equal("MenuScene", Application.loadedLevelName);

        Commands.Click("MainMenu/Levels/World1/2 Level");
        // The scene changes only after the camera fade. currentLevel is the 1-based label number.
        Assert.True(CameraFade.Fading);
        Assert.Equal("MenuScene", Application.loadedLevelName);
        Commands.Wait(1);
        Assert.Equal("World_1_Level_2", Application.loadedLevelName);
        Assert.Equal(2, Game.currentLevel);
        Assert.Equal(GameManager.GameState.GAME, Game.gameState);
    }

    [Fact]
    public void SettingsSlideMusicSoundAndLanguage()
    {
        TestGame.Start();
        Commands.Wait(0.1f);
        Assert.Null(Find("MainMenu/Main/Settings/Music"));
        // The settings buttons only exist after the panel slides open, which takes up to 0.6 s.
        Commands.Click("MainMenu/Main/Settings");
        Commands.Wait(0.6f);
        Assert.NotNull(Find("MainMenu/Main/Settings/Sound"));

        Commands.Click("MainMenu/Main/Settings/Music");
        Assert.False(Song.isPlaying);
        // Music is saved as the string "True" or "False".
        Assert.Equal("False", PlayerPrefs.GetString("Music"));
        Commands.Click("MainMenu/Main/Settings/Music");
        Assert.True(Song.isPlaying);
        Assert.Equal("True", PlayerPrefs.GetString("Music"));

        Commands.Click("MainMenu/Main/Settings/Sound");
        Assert.Equal("False", PlayerPrefs.GetString("Sound"));
        // With sound off, a later button click must add no click sound.
        int clicks = Count("sound: Click");
        Commands.Click("MainMenu/Main/Info");
        Assert.Equal(clicks, Count("sound: Click"));

        // Each Language click is expected to switch between English and German.
        Commands.Click("MainMenu/Main/Settings/Language");
        Assert.Equal("German", Localization.language);
        Commands.Click("MainMenu/Main/Settings/Language");
        Assert.Equal("English", Localization.language);

        Commands.Click("MainMenu/Main/Settings");
        // When the panel closes, its buttons stay until the slide ends and are gone by 0.6 s.
        Assert.NotNull(Find("MainMenu/Main/Settings/Music"));
        Commands.Wait(0.6f);
        Assert.Null(Find("MainMenu/Main/Settings/Music"));
        Assert.Null(Find("MainMenu/Main/Settings/Sound"));
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void SavedMusicOffKeepsTheSongSilentAndTheToggleChecked()
    {
        string prefs = TempPath("prefs.txt");
        // The same prefs file is used by both starts, so music turned off in the first is read by
        // the second.
        TestGame.Start(prefs);
        Game.SetMusic(false);
        TestGame.Start(prefs);
        Commands.Wait(0.1f);
        Assert.DoesNotContain("sound: Song", EngineHost.Log);
        Commands.Click("MainMenu/Main/Settings");
        // The music toggle is checked when music is off. The sound toggle, with sound still on,
        // reads false.
        Assert.True(Get<UIToggle>("MainMenu/Main/Settings/Music").value);
        Assert.False(Get<UIToggle>("MainMenu/Main/Settings/Sound").value);
    }

    [Fact]
    public void ShareButtonsPassTheGameLinkToTheBridge()
    {
        TestGame.Start();
        Commands.Click("MainMenu/Main/Share");
        Commands.Wait(0.6f);
        Commands.Click("MainMenu/Main/Share/Facebook");
        Commands.Click("MainMenu/Main/Share/Twitter");
        Commands.Click("MainMenu/Main/Share/Mail");
        foreach (string share in new[] { "Facebook", "Twitter", "Mail" })
        {
            Assert.Contains("analytics: Action: Share " + share, EngineHost.Log);
            // Each share button logs an analytics action and a bridge call that carries the game
            // link.
            Assert.Contains(EngineHost.Log, line => line.Contains(".AndroidBridge.Share" + share + "(currentActivity, ") && line.Contains(Game.gameLink));
        }

        Commands.Click("MainMenu/Main/Share");
        Commands.Wait(0.6f);
        Assert.Null(Find("MainMenu/Main/Share/Twitter"));
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void InfoAndQuitPopups()
    {
        TestGame.Start();
        Commands.Click("MainMenu/Main/Info");
        Assert.NotNull(Find("PopUpManager/Info"));
        Commands.Key("Escape");
        Assert.Null(Find("PopUpManager/Info"));

        Commands.Click("MainMenu/Main/Quit");
        // Quit only opens the popup. Only Yes sets the quit request.
        Assert.False(EngineHost.QuitRequested);
        Commands.Click("PopUpManager/Quit/Yes");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void AdsAdFreeAndMoreApps()
    {
        TestGame.Start();
        Commands.Click("MainMenu/Main/AdFree");
        // An unpaid purchase must leave ads on and the AdFree button in place.
        Assert.Contains("billing: purchase adfree -> not paid", EngineHost.Log);
        Assert.True(Game.useAds);
        Assert.NotNull(Find("MainMenu/Main/AdFree"));
        Commands.Click("MainMenu/Main/MoreApps");
        Assert.Contains("ads: chartboost more apps requested", EngineHost.Log);

        // Turning ads off from outside hides the button within 0.1 s.
        Commands.Set("000_GameManager", "GameManager.useAds", "false");
        Commands.Wait(0.1f);
        Assert.Null(Find("MainMenu/Main/AdFree"));
    }

    [Fact]
    public void PaidAdFreeRemovesAdsForGood()
    {
        string prefs = TempPath("prefs.txt");
        TestGame.Start(prefs);
        // paid is static engine state, so it is reset in finally to keep it from leaking into
        // later tests.
        SmartIAP.Instance().paid = true;
        try { Commands.Click("MainMenu/Main/AdFree"); }
        finally { SmartIAP.Instance().paid = false; }
        Commands.Wait(0.1f);
        Assert.Contains("ads: admob banner hidden", EngineHost.Log);
        // A paid purchase is expected to hide the banner and save "False" under this key.
        Assert.Equal("False", PlayerPrefs.GetString("TestSettings"));
        Assert.Null(Find("MainMenu/Main/AdFree"));
        Commands.Click("MainMenu/Main/Play");
        Commands.Wait(1);
        Commands.Click("MainMenu/Worlds/1 World");
        Commands.Wait(1);
        int ads = Count("ads: admob interstitial requested");
        Commands.Click("MainMenu/Levels/World1/1 Level");
        Commands.Wait(1.5f);
        Assert.Equal("World_1_Level_1", Application.loadedLevelName);
        // Entering a level after the purchase must not request an interstitial.
        Assert.Equal(ads, Count("ads: admob interstitial requested"));

        // A restart with the same prefs must request no banner and show no AdFree button.
        TestGame.Start(prefs);
        Commands.Wait(0.1f);
        Assert.Equal(0, Count("ads: admob banner requested (Universal_SmartBanner, Top_Right)"));
        Assert.Null(Find("MainMenu/Main/AdFree"));
    }

    [Fact]
    public void RemoteAdFlagsAreSavedAndKeptWhenTheFileIsMissing()
    {
        string prefs = TempPath("prefs.txt");
        // The remote settings turn one network off. Both flags are saved to prefs as "True" or
        // "False".
        TestGame.Start(prefs, WebRoot("[CHARTBOOST]false\r\n[ADMOB]true\r\n", false));
        Commands.Wait(0.1f);
        Assert.False(Game.WWWUseChartBoost);
        Assert.Equal("False", PlayerPrefs.GetString("WWWUseChartBoost"));
        Assert.Equal("True", PlayerPrefs.GetString("WWWUseAdmob"));

        // Without the settings file, the saved flags are loaded at startup. The failed parse logs
        // a single FormatException and leaves them unchanged.
        TestGame.Start(prefs, WebRoot(null, false));
        Assert.False(Game.WWWUseChartBoost);
        Assert.True(Game.WWWUseAdmob);
        Commands.Wait(0.1f);
        Assert.Single(EngineHost.Log, l => l.StartsWith("exception: FormatException"));
        Assert.False(Game.WWWUseChartBoost);
        Assert.Equal("False", PlayerPrefs.GetString("WWWUseChartBoost"));
    }

    [Fact]
    public void PromoBannerLoadsAndOpensItsLink()
    {
        TestGame.Start();
        Commands.Wait(0.1f);
        Assert.NotNull(Get<UITexture>("MainMenu/Main/EgoAd").mainTexture);
        // Clicking the loaded banner opens the link read from the promo files.
        Commands.Click("MainMenu/Main/EgoAd");
        Assert.Contains("open url: https://www.studio-promo.example/apps", EngineHost.Log);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void PromoBannerHidesWhenImageOrLinkFails()
    {
        string web = WebRoot("[CHARTBOOST]true\n[ADMOB]true\n", true);
        // Without the banner image, the banner is expected to be removed.
        File.Delete(Path.Combine(web, "www.studio-promo.example", "egoads", "egoad-1.png"));
        TestGame.Start(null, web);
        Commands.Wait(0.1f);
        Assert.Null(Find("MainMenu/Main/EgoAd"));

        web = WebRoot("[CHARTBOOST]true\n[ADMOB]true\n", true);
        // A link that is not a web address also removes the banner, and nothing is opened.
        File.WriteAllText(Path.Combine(web, "www.studio-promo.example", "egoads", "egoad-1.txt"), "market://details?id=x");
        TestGame.Start(null, web);
        Commands.Wait(0.1f);
        Assert.Null(Find("MainMenu/Main/EgoAd"));
        Assert.DoesNotContain(EngineHost.Log, l => l.StartsWith("open url"));
    }

    [Fact]
    public void BonusUnlocksAfterThePageAndFocusThenLoads()
    {
        TestGame.Start();
        // Losing and regaining focus without first visiting the page must not unlock the bonus.
        Commands.Focus(false);
        Commands.Focus(true);
        Assert.False(Game.bonus);
        Assert.NotNull(Find("MainMenu/Main/Bonus/Locked"));

        // Clicking the locked bonus opens a page. The unlock comes on the focus return after that
        // and is saved under "b_temp".
        Commands.Click("MainMenu/Main/Bonus");
        Assert.Contains(EngineHost.Log, line => line.StartsWith("open url: https://www.facebook.com/"));
        Assert.False(Game.bonus);
        Commands.Focus(false);
        Commands.Focus(true);
        Assert.True(Game.bonus);
        Assert.Equal("True", PlayerPrefs.GetString("b_temp"));
        Assert.NotNull(Find("MainMenu/Main/Bonus/Unlocked"));
        Assert.Null(Find("MainMenu/Main/Bonus/Locked"));

        // Once unlocked, the same button loads the bonus scene and marks it as a bonus level.
        Commands.Click("MainMenu/Main/Bonus");
        Commands.Wait(1);
        Assert.Equal("Bonus", Application.loadedLevelName);
        Assert.True(Game.isBonusLevel);
    }

    [Fact]
    public void AudioManagerPlaysNamedAndNumberedSounds()
    {
        TestGame.Start();
        Commands.Wait(0.1f);
        int before = EngineHost.Log.Count;
        AudioManager.Instance().PlayOneShot("Success");
        // In this scene, sound number 2 plays "Fail". An unknown name adds nothing to the log.
        AudioManager.Instance().PlayOneShot(2);
        AudioManager.Instance().PlayOneShot("NoSuchSound");
        Assert.Equal(new[] { "sound: Success", "sound: Fail" }, EngineHost.Log.Skip(before));
    }

    [Fact]
    public void StarsPersistAcrossStarts()
    {
        string prefs = TempPath("prefs.txt");
        TestGame.Start(prefs);
        Game.SetStars(0, 0, true);

        // A star saved in the first start shows after restart as 1/15 and unlocks level 2 only.
        TestGame.Start(prefs);
        Commands.Click("MainMenu/Main/Play");
        Assert.Equal("1/15", Get<UILabel>("MainMenu/Worlds/1 World/Stars").text);
        Commands.Click("MainMenu/Worlds/1 World");
        Assert.True(Get<UIButton>("MainMenu/Levels/World1/2 Level").isEnabled);
        Assert.False(Get<UIButton>("MainMenu/Levels/World1/3 Level").isEnabled);
    }

    [Fact]
    public void MenuReloadKeepsOneGameManagerAndGoesBackToTheWorldMenu()
    {
        TestGame.Start();
        Commands.Wait(0.1f);
        GameManager first = Game;
        // The flag is set by hand to check that a menu reload sends the player to the world menu.
        first.backToWorldMenu = true;
        EngineHost.LoadScene("MenuScene");
        Commands.Wait(0.1f);
        // The reload must keep the same single GameManager and consume the flag. The banner must
        // be requested only once across both loads.
        Assert.Same(first, Game);
        Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(GameManager)));
        Assert.False(first.backToWorldMenu);
        Assert.Equal(MainMenu.MenuState.WORLDMENU, State);
        Assert.Equal(1, Count("ads: admob banner requested (Universal_SmartBanner, Top_Right)"));
        Assert.Equal(0, EngineHost.ExceptionCount);
    }
}
