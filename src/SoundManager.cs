using UnityEngine;
using System;

/// <summary>
/// The scene's named sounds; each AudioSource in sounds is found by its clip's name.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public static SoundManager _instance;
	public static SoundManager Instance()
	{
		return _instance;
	}

	void Awake()
	{
		_instance = this;
	}

	public AudioSource[] sounds;

	/// <summary>
	/// Unknown names are silently ignored.
	/// </summary>
	public void PlayAudio(string pName)
	{
		AudioSource s = getSoundByName(pName);
		if (s != null)
		{
			s.loop = false;
			s.Play();
		}
	}

	public void PlayAudioLoop(string pName)
	{
		AudioSource s = getSoundByName(pName);
		if (s != null)
		{
			s.loop = true;
			s.Play();
		}
	}

	public void StopAudio(string pName)
	{
		AudioSource s = getSoundByName(pName);
		if (s != null)
		{
			s.Stop();
		}
	}

	public void setVolume(string pName, float pVolume)
	{
		AudioSource s = getSoundByName(pName);
		if (s != null)
		{
			s.volume = pVolume;
		}
	}

	AudioSource getSoundByName(string pName)
	{
		return Array.Find(sounds, (s => s.clip != null && s.clip.name.Equals(pName)));
	}
}
