/*
 * Forwards one side trigger to the parent CCGoal. Entering and exiting loads raise and lower the
 * parent's loadCount and set that side's flag, and OnTriggerStay2D keeps the flag true on every
 * physics step.
 */
using UnityEngine;

public class CCGoalHelper : MonoBehaviour
{
	public ColliderType colliderType;

	void OnTriggerEnter2D(Collider2D coll) 
	{
		CCLoad temp_load = coll.gameObject.GetComponent<CCLoad>();
		if(temp_load != null)
		{
			CCGoal temp_goal = transform.parent.GetComponent<CCGoal>();
			temp_goal.SetCollider(colliderType, true, temp_load);
			// Example: two loads entering give loadCount 2, and each exit below lowers it by one.
			temp_goal.loadCount++;
		}
    }


	void OnTriggerStay2D(Collider2D coll) 
	{
		CCLoad temp_load = coll.gameObject.GetComponent<CCLoad>();
		if(temp_load != null)
		{
			CCGoal temp_goal = transform.parent.GetComponent<CCGoal>();
			temp_goal.SetCollider(colliderType, true, temp_load);
		}
    }

	void OnTriggerExit2D(Collider2D coll) 
	{
		CCLoad temp_load = coll.gameObject.GetComponent<CCLoad>();
		if(temp_load != null)
		{
			CCGoal temp_goal = transform.parent.GetComponent<CCGoal>();
			temp_goal.SetCollider(colliderType, false, temp_load);
			temp_goal.loadCount--;
		}
    }
}
