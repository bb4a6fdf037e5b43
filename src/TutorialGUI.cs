using UnityEngine;

public class TutorialGUI : MonoBehaviour {

	[PreFabOverride]
	public bool isVisible;
	
	UIWidget widget;
	
	// Use this for initialization
	void Awake () {
		widget = this.GetComponent<UIWidget>();
		// Applied once in Awake; later changes to isVisible are not shown.
		widget.alpha = isVisible ? 1.0f : 0.0f;
	}
	
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {	
	}
}
