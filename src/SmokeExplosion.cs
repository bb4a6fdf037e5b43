using UnityEngine;

public class SmokeExplosion : MonoBehaviour {

	private tk2dSpriteAnimator anim;
	
	// Use this for initialization
	void Awake () {
		anim = GetComponent<tk2dSpriteAnimator>();
	}
	
	private void HitCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) {
		this.gameObject.SetActive(false);
	}
	
	// Use this for initialization
	void Start () {
		anim.Play("SmokeExplosion");
		// Assignment replaces other completion listeners; the object is deactivated, not
		// destroyed.
		anim.AnimationCompleted = HitCompleteDelegate;	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
