/*
 * Counts loads: the goal is solved when loadCount equals shouldNumber and the connected load is
 * not grabbed, and the load's highlight follows trigger enter and exit.
 */
using UnityEngine;

public class CCGoalGeneric : CCGoal
{
	[PreFabOverrideAttribute]
	public int shouldNumber = 0;

	public override void Update()
	{
		if(shouldNumber == loadCount && !connectedLoad.isGrabbed)
		{
			solved = true;
		}
		else if(hasToStay)
		{
			solved = false;
		}
	}

	public override void SetCollider(ColliderType pColliderType, bool pTriggered, CCLoad pLoad)
	{
		base.SetCollider(pColliderType, pTriggered, pLoad);

		if(pTriggered == true)
		{
			pLoad.loadHighlightState = LoadHighlightState.GOAL;
		}
		else
		{
			pLoad.loadHighlightState = LoadHighlightState.NONE;
		}
	}
}
