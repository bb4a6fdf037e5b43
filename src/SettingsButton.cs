/*
 * Settings flyout with music and sound toggles. ToggleSettings plays each button's slide animation
 * forward to show it, or backward from its end to hide it, and ignores presses while any of the
 * three animations runs. Update deactivates a button once its backward run has stopped. Awake
 * seeds the toggles from GameManager, MusicChange and SoundChange write the inverted toggle state
 * back, and ToggleLanguage cycles through the known localization languages.
 */
using UnityEngine;

public class SettingsButton : MonoBehaviour {

    public Animation soundButton;
    public Animation musicButton;
    public Animation languageButton;

    bool musicGone;
    bool soundGone;
    bool languageGone;

    void Awake()
    {
        // The toggle means muted, so it starts checked when the setting is off.
        musicButton.gameObject.GetComponent<UIToggle>().startsActive = !GameManager.Instance.useMusic;
        soundButton.gameObject.GetComponent<UIToggle>().startsActive = !GameManager.Instance.useSound;
    }

	// Use this for initialization
	void Start () {

        musicGone = false;
        soundGone = false;
        languageGone = false;

        // Both buttons start hidden without playing their animations, so the first toggle slides
        // them in.
        musicButton.gameObject.SetActive(false);
        soundButton.gameObject.SetActive(false);

	}
	
	// Update is called once per frame
	void Update () {

        // musicGone marks a running hide animation, and the object is deactivated only once that
        // animation has stopped.
        if (!musicButton.isPlaying && musicGone)
        {
            musicGone = false;
            musicButton.gameObject.SetActive(false);
        }
        if (!soundButton.isPlaying && soundGone)
        {
            soundGone = false;
            soundButton.gameObject.SetActive(false);
        }
		
	}

    /// <summary>
    /// pMuted is the toggle state, true meaning music off.
    /// </summary>
    public void MusicChange(bool pMuted)
    {
        GameManager.Instance.SetMusic(!pMuted);

        if (!pMuted)
        {
            SoundManager.Instance().PlayAudioLoop("Song");
        }
        else {
            
            SoundManager.Instance().StopAudio("Song");
        }
        
    }

    public void SoundChange(bool pMuted)
    {
        GameManager.Instance.SetSound(!pMuted);
    }

    public void ToggleLanguage()
    {
        int i = 0;
        string[] AllLanguages = Localization.knownLanguages;

        // The loop has no break, so if a language is listed twice, the last match decides the next
        // index.
        for (int j = 0; j < AllLanguages.Length; j++)
        {
            if (Localization.language.Equals(AllLanguages[j]))
            {
                i = j + 1;
            }
        }


        // Wraps around: with three languages, current index 2 gives 3, which resets to 0; an
        // unknown current language also gives 0.
        if (i > AllLanguages.Length - 1)
        {
            i = 0;
        }

        Localization.language = AllLanguages[i];
    }

    public void ToggleSettings()
    {
        // languageButton only blocks input here; nothing in this class plays it.
        if (!musicButton.isPlaying && !soundButton.isPlaying && !languageButton.isPlaying)
        {
            if (!musicButton.gameObject.activeSelf)
            {
                musicButton.gameObject.SetActive(true);
                musicButton["MusicButton"].speed = 1;
                musicButton.Play("MusicButton");
            }
            else
            {
                // Starting at the clip's end with speed -1 plays it backward, reversing the
                // slide-in.
                musicButton["MusicButton"].time = musicButton["MusicButton"].length;
                musicButton["MusicButton"].speed = -1;
                musicButton.Play("MusicButton");
                musicGone = true;
            }

            if (!soundButton.gameObject.activeSelf)
            {
                soundButton.gameObject.SetActive(true);
                soundButton["SoundButton"].speed = 1;
                soundButton.Play("SoundButton");
            }
            else
            {
                soundButton["SoundButton"].time = soundButton["SoundButton"].length;
                soundButton["SoundButton"].speed = -1;
                soundButton.Play("SoundButton");
                soundGone = true;
            }
        }
    }
}
