/*
 * Drives a monster truck. Awake sets its tuning before base.Awake runs. FixedUpdate eases
 * currentSpeed, sets engine pitch and volume from speed and the first wheel's spin, and eases
 * drive torque according to input.
 */
using UnityEngine;

public class CCMonsterTruck : CCVehicle
{
	public VehicleType vehicleType2 = VehicleType.MONSTERTRUCK;

	public override void Awake()
	{
		vehicleType = vehicleType2;

		torque = 500f;
		topSpeed = 1250f;
		targetSpeed = 0f;
		acceleration = 1f;
		breakspeed = 2f;

		base.Awake();
	}

	public override void Start()
	{
		base.Start();
	}

	float temp_torque = 0;
	public override void FixedUpdate()
	{
		currentSpeed = targetSpeed == 0? Mathf.Lerp(currentSpeed, targetSpeed, Time.deltaTime*breakspeed) : Mathf.Lerp(currentSpeed, targetSpeed, Time.deltaTime*acceleration);
		
		if(GameManager.Instance.useSound && allWheels.Length > 0)
		{
			// Example: currentSpeed 600 with a still wheel gives pitch 1 and volume 1.5; pitch is
			// kept within 0.3 to 2.
			float target_pitch = Mathf.Abs(currentSpeed)/600; 
			float wheel_pitch = Mathf.Abs(allWheels[0].connectedBody.angularVelocity)/600;
			
			float should_pitch = Mathf.Clamp(wheel_pitch + target_pitch, 0.3f, 2f);
			
			SetPitch(should_pitch);
			
			SetVolume(should_pitch + 0.5f);
		}
		
		
		setWheels(temp_torque, currentSpeed);
		
		if(isDownBackward)
		{
			torque = 30f;
			temp_torque = Mathf.Lerp(temp_torque, torque, Time.deltaTime*0.25f);
			setWheels(true, false);
		}
		if(isDownForward)
		{
			torque = 30f;
			temp_torque = Mathf.Lerp(temp_torque, torque, Time.deltaTime*0.25f);
			setWheels(true, true);
		}
		if(!isDownBackward && !isDownForward)
		{
			// torque is zeroed after this lerp, so the first idle tick eases toward the last
			// torque and later ticks ease toward 0.
			temp_torque = Mathf.Lerp(temp_torque, torque, Time.deltaTime*5f);
			setWheels(false, false);
			torque = 0;
		}
	}
}
