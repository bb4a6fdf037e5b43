/*
 * Solves when a load of the goal's loadType touches all four sides. It then plays the ding, can
 * freeze and snap the load, and drives the load's highlight from the solved state.
 */
using UnityEngine;

public class CCGoalType : CCGoal
{
	// Use this for initialization
	void Start () {
	
	}
	
	public override void Update()
	{
		if(collTop && collRight && collLeft && collBottom && loadType == connectedLoad.loadType)
		{
			// The solve actions run only on the change to solved, not on every frame.
			if(!solved)
			{
				connectedLoad.solved = true;
				solved = true;

				if(GameManager.Instance.useSound){
					ding.Play();
				}
				
				if(getSolid)
					connectedLoad.GetComponent<Rigidbody2D>().isKinematic = true;

				if(snap)
				{
					SnapLoad();
				}
			}
		}
		else if(hasToStay && connectedLoad != null) // Is Load still there?
		{
			connectedLoad.solved = false;
			solved = false;
		}
		
		if(solved)
		{
			if(connectedLoad)
			{
				connectedLoad.loadHighlightState = LoadHighlightState.GOAL;
			}
		}
		else
		{
			if(connectedLoad && connectedLoad.loadHighlightState != LoadHighlightState.GRABBED)
			{
				connectedLoad.loadHighlightState = LoadHighlightState.NONE;
			}
		}
	}
}
