/*
 * Drives a boat-like vehicle that is moved by forces on its Rigidbody2D instead of wheel motors,
 * with two hinged flaps worked by drag and release. After the base update, each physics step sets
 * the flap motors, adds thrust, and eases the engine and winch sounds toward their targets.
 */
using UnityEngine;

public class CCShip : CCVehicle
{
	public HingeJoint2D flapLeft;
	public HingeJoint2D flapRight;
	
	/// <summary>
	/// This is the maximum motor torque for both flap hinges. The motor speed is 50 times the
	/// integer value of vehicleDirection, with the sign set by the input.
	/// </summary>
	private float hingeTorque = 15f;
	
	private float should_v;
	
	private float current_v;
	
	private float should_v2;
	
	private float current_v2;
	
	public override void Awake()
	{
		vehicleType = VehicleType.TRACTOR;
		
		torque = 5.0f;
		topSpeed = 200f;
		targetSpeed = 0.0f;
		acceleration = 2.0f;
		breakspeed = 5.0f;
		
		
		base.Awake();
		
		if(GameManager.Instance.useSound)
        {
        	audioSource.Play();
        }
	}
	
	public override void FixedUpdate()
	{
		base.FixedUpdate();
		
		// When drag and release are both held, the release call runs last and its speed wins for
		// this step. The right flap below always turns opposite to the left one.
		if(isDownDrag)
		{
			CCHelper.SetMotor(flapLeft, hingeTorque, 50*(int)vehicleDirection);
		}
		if(isDownRelease)
		{
			CCHelper.SetMotor(flapLeft, hingeTorque, -50*(int)vehicleDirection); 
		}
		if(!isDownDrag && !isDownRelease)
		{
			CCHelper.SetMotor(flapLeft, hingeTorque, 0); 
		}
		
		if(isDownDrag)
		{
			CCHelper.SetMotor(flapRight, hingeTorque, -50*(int)vehicleDirection);
		}
		if(isDownRelease)
		{
			CCHelper.SetMotor(flapRight, hingeTorque, 50*(int)vehicleDirection);  
		}
		if(!isDownDrag && !isDownRelease)
		{
			CCHelper.SetMotor(flapRight, hingeTorque, 0); 
		}
		
		// Thrust is 50 along the ship's local x axis. Holding forward and backward together
		// cancels out.
		if(isDownForward)
		{
			GetComponent<Rigidbody2D>().AddRelativeForce(Vector2.right*50f);	
		}
		
		if(isDownBackward)
		{
			GetComponent<Rigidbody2D>().AddRelativeForce(-Vector2.right*50f);	
		}
		
		// current_v moves 10·deltaTime of the way toward the target set in the previous step. For
		// example, with a 0.02 s step from 0.5 toward 1 it reads 0.6, then 0.68. The engine idles
		// at 0.5 volume and pitch.
		current_v = Mathf.Lerp (current_v, should_v, Time.deltaTime*10);
		if(!isDownForward && !isDownBackward && !isDownUp && !isDownDown)
		{
			should_v = 0.5f;
			SetVolume(current_v);
	    	SetPitch(current_v);
		}
		else
		{
			should_v = 1;
			SetVolume(current_v);
	    	SetPitch(current_v);
		}
		
		current_v2 = Mathf.Lerp (current_v2, should_v2, Time.deltaTime*10);
		if(!isDownDrag && !isDownRelease)
		{
			should_v2 = 0f;
			SetVolumeSeil(current_v2);
	    	SetPitchSeil(current_v2);
		}
		else
		{
			should_v2 = 1;
			SetVolumeSeil(current_v2);
	    	SetPitchSeil(current_v2);
		}
	}
}
