/*
 * Static helpers for 2D joints: each SetMotor overload edits the joint's JointMotor2D torque and
 * speed, writes it back and enables the motor, and SetDistance sets a distance joint's length.
 */
using UnityEngine;

public class CCHelper
{
	public static void SetMotor (HingeJoint2D pHingeJoint2D, float pTorque, float pSpeed)
	{
		// The motor is only rewritten when the new speed differs by 0.1 or more, so a call that
		// only changes torque does nothing while the speed stays within that tolerance.
		if(!NearlyEqual(pHingeJoint2D.motor.motorSpeed, pSpeed))
		{
		// JointMotor2D is a struct, so it is edited on a copy and then assigned back.
		JointMotor2D temp_motor = pHingeJoint2D.motor;
		temp_motor.maxMotorTorque = pTorque;
		temp_motor.motorSpeed = pSpeed;
		pHingeJoint2D.motor = temp_motor;
		pHingeJoint2D.useMotor = true;
		}
	}

	public static void SetMotor (WheelJoint2D pWheelJoint2D, float pTorque, float pSpeed)
	{
		if(!NearlyEqual(pWheelJoint2D.motor.motorSpeed, pSpeed))
		{
		JointMotor2D temp_motor = pWheelJoint2D.motor;
		temp_motor.maxMotorTorque = pTorque;
		temp_motor.motorSpeed = pSpeed;
		pWheelJoint2D.motor = temp_motor;
		pWheelJoint2D.useMotor = true;
		}
	}
	public static void SetMotor (SliderJoint2D pSliderJoint2D, float pTorque, float pSpeed)
	{
		if(!NearlyEqual(pSliderJoint2D.motor.motorSpeed, pSpeed))
		{
		JointMotor2D temp_motor = pSliderJoint2D.motor;
		temp_motor.maxMotorTorque = pTorque;
		temp_motor.motorSpeed = pSpeed;
		pSliderJoint2D.motor = temp_motor;
		pSliderJoint2D.useMotor = true;
		}
	}

	public static void SetDistance (DistanceJoint2D pDistanceJoint2D, float pDistance)
	{
		pDistanceJoint2D.distance = pDistance;
	}

	/// <summary>
	/// Absolute tolerance of 0.1: 5.0 and 5.09 count as equal, 5.0 and 5.1 do not.
	/// </summary>
	public static bool NearlyEqual(float a, float b) {
		if(a == b)
			return true;
		if(Mathf.Abs(a - b) < 0.1f)
			return true;
		
		return false;
	}
}
