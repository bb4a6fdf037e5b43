/*
 * A tractor whose two-joint arm is driven from the input flags. Up and down turn arm01, scaled by
 * the factor and by vehicleDirection; left and right turn arm02, scaled by the factor only. The
 * winch sound eases in while any arm input is held, and forward and backward choose the wheel
 * target speed.
 */
using UnityEngine;

public class CCTractor : CCVehicle 
{
	public HingeJoint2D arm01;
	public HingeJoint2D arm02;
	
	private float hingeTorque = 50f;
	
	private float should_v;
	
	private float current_v;
	
	public override void Awake()
	{
		vehicleType = VehicleType.TRACTOR;
		
		torque = 15f;
		topSpeed = 500f;
		targetSpeed = 0.0f;
		acceleration = 1f;
		breakspeed = 5.0f;
		
		
		base.Awake();
	}
	
	public override void Start()
	{
		base.Start();
	}
	
	public override void FixedUpdate()
	{	
		base.FixedUpdate();
		
		if(isDownUp)
		{
			CCHelper.SetMotor(arm01, hingeTorque, 50*factorUp*(int)vehicleDirection);
		}
		if(isDownDown)
		{
			CCHelper.SetMotor(arm01, hingeTorque, 50*factorDown*(int)vehicleDirection); 
		}
		// Each arm hinge is stopped at speed 0 with its usual torque when neither of its inputs is
		// held. When both are held, the second call wins.
		if(!isDownUp && !isDownDown)
		{
			CCHelper.SetMotor(arm01, hingeTorque, 0); 
		}
		
		if(isDownLeft)
		{
			CCHelper.SetMotor(arm02, hingeTorque, 50*factorLeft);
		}
		if(isDownRight)
		{
			CCHelper.SetMotor(arm02, hingeTorque, 50*factorRight);  
		}
		if(!isDownLeft && !isDownRight)
		{
			CCHelper.SetMotor(arm02, hingeTorque, 0); 
		}
		
		current_v = Mathf.Lerp (current_v, should_v, Time.deltaTime*10);
		if(!isDownLeft && !isDownRight && !isDownUp && !isDownDown)
		{
			should_v = 0f;
			SetVolumeSeil(current_v);
	    	SetPitchSeil(current_v);
		}
		else
		{
			should_v = 1;
			SetVolumeSeil(current_v);
	    	SetPitchSeil(current_v);
		}
		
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
