/*
 * A plain wheeled car whose type comes from the inspector field vehicleType2. Forward and backward
 * only choose the wheel target speed, and forward wins when both are held.
 */
using UnityEngine;

public class CCStandardCar : CCVehicle
{
	public VehicleType vehicleType2 = VehicleType.PICKUP;
	
	public override void Awake()
	{
		vehicleType = vehicleType2;
		
		torque = 500f;
		topSpeed = 1000f;
		targetSpeed = 0.0f;
		acceleration = 0.5f;
		breakspeed = 2.0f;
		
		base.Awake();
	}
	
	public override void Start()
	{
		base.Start();
	}
	
	public override void FixedUpdate()
	{
		base.FixedUpdate();
		
		if(isDownBackward)
		{
			setWheels(true,false);
		}
		if(isDownForward)
		{  
			setWheels(true,true);
		}
		
		if(!isDownBackward && !isDownForward)
		{
			setWheels(false,false);
		}
		
		
	}
}
