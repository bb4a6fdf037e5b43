/*
 * Forwards this object's 2D collision enter, stay and exit callbacks to the ICollision component
 * on the assigned vehicle.
 */
using UnityEngine;

public class CollisionHelper : MonoBehaviour {

	public CCVehicle vehicle;

	private ICollision collisionReceiver;
	
	// Use this for initialization
	void Awake () {
		// Looked up once in Awake, so the vehicle field must already be set when this object
		// wakes.
		collisionReceiver = vehicle.GetComponent (typeof(ICollision)) as ICollision;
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
