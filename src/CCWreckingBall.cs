/*
 * A crane-type vehicle with a swinging ball on a distance joint. Drag shortens the rope, and
 * release lengthens it unless the ball is touching something. Left and right move two slider
 * joints together, and up and down turn the boom hinge. The winch sound runs while any of these
 * six inputs is held.
 */
using UnityEngine;

public class CCWreckingBall : CCVehicle
{	
	public HingeJoint2D arm01;
	public SliderJoint2D arm02;
	public SliderJoint2D arm03;
	public DistanceJoint2D anchor;
	
	/// <summary>
	/// CollisionStay sets this and CollisionExit clears it. While it is true the rope cannot be let
	/// out.
	/// </summary>
	private bool touched = false;
	
	private float minDistance = 0.2f;
	private float maxDistance = 3f;
	
	private float should_v;
	private float current_v;
	
	public override void Awake()
	{
		vehicleType = VehicleType.WRECKINGBALL;
		
		torque = 500.0f;
		topSpeed = 750f;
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
		
		// Clamping happens before this step's change, so the rope can end a step slightly out of
		// range. For example, 0.205 minus 0.01 gives 0.195, which is pulled back to 0.2 on the
		// next step.
		if(anchor.distance > maxDistance) anchor.distance = maxDistance;
		if(anchor.distance < minDistance) anchor.distance = minDistance;
		if(isDownDrag) anchor.distance-=Time.deltaTime*0.5f;
		if(isDownRelease && !touched) anchor.distance+=Time.deltaTime*0.5f;
		
		if(isDownLeft) CCHelper.SetMotor(arm02, 500f, -30*factorLeft*(int)vehicleDirection);
		if(isDownRight) CCHelper.SetMotor(arm02, 500f, -30*factorRight*(int)vehicleDirection);
		// With no left or right input, both sliders hold in place with speed 0 and a higher torque
		// of 1000.
		if(!isDownLeft && !isDownRight) CCHelper.SetMotor(arm02, 1000f, 0);

		if(isDownLeft) CCHelper.SetMotor(arm03, 500f, -30*factorLeft*(int)vehicleDirection);
		if(isDownRight) CCHelper.SetMotor(arm03, 500f, -30*factorRight*(int)vehicleDirection);
		if(!isDownLeft && !isDownRight) CCHelper.SetMotor(arm03, 1000f, 0);


		if(isDownUp)
		{
			CCHelper.SetMotor(arm01, 500f, 30*factorUp*(int)vehicleDirection);
		}
		if(isDownDown)
		{
			CCHelper.SetMotor(arm01, 500f, 30*factorDown*(int)vehicleDirection); 
		}
		if(!isDownUp && !isDownDown)
		{
			CCHelper.SetMotor(arm01, 500f, 0); 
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
		
		current_v = Mathf.Lerp (current_v, should_v, Time.deltaTime*10);
		if(!isDownLeft && !isDownRight && !isDownUp && !isDownDown && !isDownDrag && !isDownRelease)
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
	}
	
	public override void CollisionStay(Collision2D collision)
	{
		touched = true;
	}
	
	public override void CollisionExit(Collision2D collision)
	{
		touched = false;
	}
}
