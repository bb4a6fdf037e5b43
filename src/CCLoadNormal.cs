/*
 * A plain load that adds nothing to CCLoad and only forwards Awake and Start.
 */
using UnityEngine;

public class CCLoadNormal : CCLoad
{
	public override void Awake()
	{
		base.Awake();
	}
	
	public override void Start()
	{
		base.Start();
	}
}
