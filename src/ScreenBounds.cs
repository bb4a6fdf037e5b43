/*
 * Defines a rectangle by two corner offsets, stores their world positions at Awake, pins its own
 * transform to the origin every frame and draws the rectangle as a green gizmo.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScreenBounds : MonoBehaviour {

	public Vector2 leftTop;
	public Vector2 rightBottom;
	
	[HideInInspector]
	public Vector2 realleftTop;
	[HideInInspector]
	public Vector2 realrightBottom;
	
	// Use this for initialization
	void Awake () {
		// Update keeps the position at zero, so these normally equal the raw offsets.
		realleftTop = leftTop + (Vector2)transform.position;
		realrightBottom = rightBottom + (Vector2)transform.position;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(transform.position != Vector3.zero){
			transform.position = Vector3.zero;
		}	
	}
	
	void OnDrawGizmos() {
		Gizmos.color = Color.green;			
		
		Vector2 sLeftTop = leftTop + (Vector2)transform.position;
		Vector2 sRightBottom = rightBottom + (Vector2)transform.position;
		
	    float sWith = (sRightBottom.x - sLeftTop.x);
 		float sHeight = (sRightBottom.y - sLeftTop.y);
		
 	    // Center is right-bottom minus half the size: corners (-5,3) and (5,-3) give width 10,
 	    // height -6 and center (0,0).
 	    Vector2 sCenter = sRightBottom - new Vector2(sWith/2, sHeight/2);
 		
		Gizmos.DrawWireCube(sCenter, new Vector2(sWith , sHeight));
 	}
}
