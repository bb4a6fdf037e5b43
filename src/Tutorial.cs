/*
 * Hides a tutorial object after a delay, counted from Start for TIMEREMOVE or from the first GUI
 * use or drag for BUTTONREMOVE; STATIC never hides. It can also keep a fixed offset from a
 * followed transform.
 */
using UnityEngine;
using System.Collections;

public class Tutorial : MonoBehaviour {
	
	public enum TutorialType {
		STATIC,
		BUTTONREMOVE,
		TIMEREMOVE
	}
	
	public TutorialType tutorialType = TutorialType.BUTTONREMOVE;
	
	private Vector3 offset;
	
	public float delay;
	
	public bool includeDrag;
	
	public Transform followPosition;
	
	bool triggered;
	
	// Use this for initialization
	void Awake () {
		if (followPosition) {
			// Offset is captured once so Update keeps the same relative placement.
			offset = transform.position - followPosition.position;
		}
	}
	
	// Use this for initialization
	void Start () {
		if (tutorialType == TutorialType.TIMEREMOVE) {
			StartCoroutine(Remove (delay));		
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (!includeDrag) {
			if ((CCGUI.Instance().GUIButtonUsed || CCGUI.Instance().GUIused)) {
				// triggered stops a new removal coroutine starting on every frame while the GUI
				// stays in use.
				if ((tutorialType == TutorialType.BUTTONREMOVE) && !triggered) {
					StartCoroutine(Remove (delay));			
				}
			}
		} else {
			if ((CCGUI.Instance().GUIDrag)) {
				if ((tutorialType == TutorialType.BUTTONREMOVE) && !triggered) {
					StartCoroutine(Remove (delay));			
				}
			}
		}
		if (followPosition) {
			transform.position = followPosition.position + offset;			
		}
	}
	
	System.Collections.IEnumerator Remove(float pTime) {
		triggered = true;
		// The delay is counted in scaled game time.
		yield return new WaitForSeconds(pTime);
		this.gameObject.SetActive(false);
	}
}
