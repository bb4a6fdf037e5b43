/*
 * Plays the object's AudioSource once when the object starts, and only while the sound setting is
 * on.
 */
using UnityEngine;

public class ExplosionSound : MonoBehaviour {
    private AudioSource explosionSound;
	// Use this for initialization
	void Awake () {
        explosionSound = GetComponent<AudioSource>();
	}
	
	void Start () {
        if (GameManager.Instance.useSound)
        {
            explosionSound.Play();
        }
	}
	void Update () {
	    
	}
}
