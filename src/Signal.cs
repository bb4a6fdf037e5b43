using UnityEngine;

/// <summary>
/// Shows either the green or the red sprite object to reflect an on or off state.
/// </summary>
public class Signal : MonoBehaviour {
	
	public tk2dSprite green;
	public tk2dSprite red;
	
	public bool isActive = false;

	// Use this for initialization
	void Awake () {
	}
	
	void Start () {
		
	}
	
	void Update () {
		
	}

	public void SetSignal(bool pActive) {
		// Acts only on a change, so the sprites' starting states must already match isActive.
		if (pActive != isActive) {
			if (pActive) {
				green.gameObject.SetActive (true);
				red.gameObject.SetActive (false);
			} else {
				green.gameObject.SetActive (false);
				red.gameObject.SetActive (true);
			}
			isActive = pActive;
		}
	}
}
