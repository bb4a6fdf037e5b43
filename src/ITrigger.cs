using UnityEngine;

/// <summary>
/// Receives the 2D trigger calls that a CollisionHelperGameObject forwards from a child collider.
/// </summary>
public interface ITrigger
{
	void OnTriggerEnter2D(Collider2D coll);
	void OnTriggerExit2D(Collider2D coll);
	void OnTriggerStay2D(Collider2D coll);
}
