using UnityEngine;

/// <summary>
/// Receives the 2D collisions that a CollisionHelper or CollisionHelperLoad forwards from a child collider.
/// </summary>
public interface ICollision
{
	void CollisionStay(Collision2D collision);
	void CollisionEnter(Collision2D collision);
	void CollisionExit(Collision2D collision);
}
