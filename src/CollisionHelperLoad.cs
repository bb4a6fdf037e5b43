/*
 * Forwards this object's 2D collision enter, stay and exit callbacks to the ICollision component
 * on the assigned load.
 */
using UnityEngine;

public class CollisionHelperLoad : MonoBehaviour {
 	
	public CCLoad load;
	
	private ICollision collisionReceiver;
	
	// Use this for initialization
	void Awake () {
		// Resolved once, so the load must be assigned before Awake runs.
		collisionReceiver = load.GetComponent (typeof(ICollision)) as ICollision;
	}

	void OnCollisionStay2D(Collision2D coll) {
		collisionReceiver.CollisionStay (coll);
	}
	
	void OnCollisionExit2D(Collision2D coll) {
		collisionReceiver.CollisionExit (coll);
	}
	
	void OnCollisionEnter2D(Collision2D coll) {
		collisionReceiver.CollisionEnter (coll);
	}
}
