/*
 * Keeps this label's text, size, font and spacing copied from its parent's UILabel at a fixed
 * local offset, in edit mode as well as play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LableShadow : MonoBehaviour {
	
	private UILabel thisLable;
	private UILabel parentLable;
	
	public Vector2 offset;
	
	// Use this for initialization
	void Awake () {
		thisLable = this.gameObject.GetComponent<UILabel>();
		// Requires a parent transform that carries a UILabel.
		parentLable = this.transform.parent.gameObject.GetComponent<UILabel>();
	}
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Layout is copied only when the text differs, so a size change on the parent with
		// unchanged text waits for a text change or editor selection.
		if (!thisLable.text.Equals (parentLable.text)) {
			UpdateSize ();
			thisLable.text = parentLable.text;
		}
	}

	void UpdateSize() {
		thisLable.height = parentLable.height;
		
		thisLable.width = parentLable.width;
		
		this.transform.localPosition = offset;
		
		thisLable.fontSize = parentLable.fontSize;
		
		thisLable.alignment = parentLable.alignment;
		
		thisLable.pivot = parentLable.pivot;
		
		thisLable.spacingX = parentLable.spacingX;
		thisLable.spacingY = parentLable.spacingY;
	}
	
	void OnDrawGizmosSelected() {
		// Refreshes layout while the object is selected in the editor, so offset edits show
		// without a text change.
		UpdateSize ();
	}
}
