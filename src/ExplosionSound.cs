using UnityEngine;

/// <summary>
/// Plays its AudioSource once when spawned, respecting the global sound setting.
/// </summary>
public class ExplosionSound : MonoBehaviour {
    private AudioSource explosionSound2;
	// Use this for initialization
	void Awake () {
        explosionSound2 = GetComponent<AudioSource>();
	}
	
	void Start () {
        if (GameManager.Instance.useSound)
        {
            explosionSound2.Play();
        }
	}
	void Update () {
	    
	}
}
