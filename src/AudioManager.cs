/*
 * Plays short clips from a table of named sounds, filled in the inspector, through the AudioSource
 * on the same object. A sound is picked by its array index or by the first exact name match, and
 * the most recently woken instance is exposed statically.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(AudioSource))]
public class AudioManager : MonoBehaviour
{
    public static AudioManager _instance;
    public static AudioManager Instance()
    {
        return _instance;
    }

    void Awake()
    {
        _instance = this;
    }

    [SerializeField]
    public MySounds[] mySounds;

    [System.Serializable]
    public class MySounds
    {
        public string name;
        public AudioClip clip;

        public float volume = 1;
        public float pitch = 1;
    }

    public void PlayOneShot(int pSoundID)
    {
        // The index goes straight into mySounds, so it must lie in 0..Length-1.
        GetComponent<AudioSource>().PlayOneShot(mySounds[pSoundID].clip, mySounds[pSoundID].volume);
    }

    public void PlayOneShot(string pSoundName)
    {
        MySounds s = getSoundByName(pSoundName);

        // An unknown name plays nothing and reports nothing.
        if (s != null)
        {
            GetComponent<AudioSource>().PlayOneShot(s.clip, s.volume);
        }
        
    }

    MySounds getSoundByName(string pName)
    {
        MySounds s = Array.Find(mySounds, (sound => sound.name.Equals(pName)));
        return s;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
