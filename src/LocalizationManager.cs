/*
 * Exposes its latest instance statically. On Start it sets the localization language from the
 * system language, then starts the looping song if music is enabled.
 */
using UnityEngine;

public class LocalizationManager : MonoBehaviour
{

    public static LocalizationManager _instance;
    public static LocalizationManager Instance()
    {
        return _instance;
    }

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {

        SystemLanguage language = Application.systemLanguage;

        // Both branches choose English, so every system language ends up with English.
        switch (language)
        {
            case SystemLanguage.English:
                Localization.language = "English";
                break;


            default:
                Localization.language = "English";
                break;
        }

        if (GameManager.Instance.useMusic)
        {
            SoundManager.Instance().PlayAudioLoop("Song");
        }
    }


    // Update is called once per frame
    void Update()
    {

    }
}
