/*
 * A truck with a hinged flap worked by drag and release and wheels driven by forward and backward.
 * Its winch sound follows the flap inputs only.
 */
using UnityEngine;

public class CCTruck : CCVehicle
{
	public HingeJoint2D klappe;
	
	private float should_v;
	private float current_v;
	
	public override void Awake()
	{
		vehicleType = VehicleType.TRUCK;
		
		torque = 3f;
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
		
		if(isDownDrag)
		{
			CCHelper.SetMotor(klappe, 10f, -50*(int)vehicleDirection);
		}
		if(isDownRelease)
		{
			CCHelper.SetMotor(klappe, 10f, 50*(int)vehicleDirection);
		}
		if(!isDownDrag && !isDownRelease)
		{
			// At rest the flap motor runs at speed 0 with torque 10000 instead of 10, so the flap
			// is held in place against its load.
			CCHelper.SetMotor(klappe, 10000f, 0);
		}
		
		if(isDownBackward)
		{
			setWheels(true,false);
		}
		// Forward wins over backward when both are held, because setWheels(true,true) runs last.
		if(isDownForward)
		{  
			setWheels(true,true);
		}
		
		if(!isDownBackward && !isDownForward)
		{
			setWheels(false,false);
		}
		
		current_v = Mathf.Lerp (current_v, should_v, Time.deltaTime*10);
		if(!isDownDrag && !isDownRelease)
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
}
