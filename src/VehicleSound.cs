using UnityEngine;

public class VehicleSound : MonoBehaviour {
	
	public AudioClip motorSound;
	
	AudioSource audioSource;

	// Use this for initialization
	void Awake () {
		// A new AudioSource is added on every Awake.
		audioSource = gameObject.AddComponent<AudioSource>();	
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
