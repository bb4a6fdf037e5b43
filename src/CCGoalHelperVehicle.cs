/*
 * Vehicle counterpart of the load side trigger: enter only raises the parent's loadCount, the side
 * flag is first set true in OnTriggerStay2D, and exit clears the flag and lowers the count.
 */
using UnityEngine;

public class CCGoalHelperVehicle : MonoBehaviour
{
	public ColliderType colliderType;

	void OnTriggerEnter2D(Collider2D coll) 
	{
		CCVehicle temp_vehicle = coll.gameObject.GetComponent<CCVehicle>();
		if(temp_vehicle != null)
		{
			CCGoal temp_goal = transform.parent.GetComponent<CCGoal>();
			temp_goal.loadCount++;
		}
    }


	void OnTriggerStay2D(Collider2D coll) 
	{
		CCVehicle temp_vehicle = coll.gameObject.GetComponent<CCVehicle>();
		if(temp_vehicle != null)
		{
			CCGoal temp_goal = transform.parent.GetComponent<CCGoal>();
			// connectedVehicle is only set here or on exit, so the goal sees no vehicle until the
			// first stay callback.
			temp_goal.SetCollider(colliderType, true, temp_vehicle);
		}
    }

	void OnTriggerExit2D(Collider2D coll) 
	{
		CCVehicle temp_vehicle = coll.gameObject.GetComponent<CCVehicle>();
		if(temp_vehicle != null)
		{
			CCGoal temp_goal = transform.parent.GetComponent<CCGoal>();
			temp_goal.SetCollider(colliderType, false, temp_vehicle);
			temp_goal.loadCount--;
		}
    }
}
