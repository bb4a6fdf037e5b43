/*
 * Drives a digger vehicle. Awake sets its drive parameters before the base initialisation, and
 * each physics step runs the base update first. The step then maps held inputs onto the motors of
 * three hinge joints and onto the wheels. Finally it eases a 0..1 level toward 1 while any arm
 * input is held and toward 0 otherwise, feeding it to SetVolumeSeil and SetPitchSeil.
 */
using UnityEngine;

public class CCBagger : CCVehicle {

    public HingeJoint2D arm01;
    public HingeJoint2D arm02;
    public HingeJoint2D arm03;
    float should_v;
    float current_v;

    float hingeTorque = 50;

	public override void Awake () {
        vehicleType = VehicleType.BAGGER;

        torque = 15;
        topSpeed = 500;
        targetSpeed = 0;
        acceleration = 1f;
        breakspeed =5;
        // The fields are assigned before base.Awake runs, so that call already sees these values.
        base.Awake();
	}

    public override void Start()
    {
        base.Start();
    }

	public override void FixedUpdate () {

        base.FixedUpdate();      

      
        // sim BAGGER:

        if(isDownUp) { CCHelper.SetMotor(arm01,hingeTorque, 50f * factorUp * (int)vehicleDirection); }
        // If up and down are both held, this later call overrides the first; left/right,
        // drag/release and backward/forward below resolve the same way.
        if(isDownDown) { CCHelper.SetMotor(arm01, hingeTorque, 50f * factorDown * (int)vehicleDirection); }
        if (!isDownUp && !isDownDown) { CCHelper.SetMotor(arm01, hingeTorque, 0); }

        if(isDownLeft) { CCHelper.SetMotor(arm02, hingeTorque, -50f*factorLeft); }
        if(isDownRight) { CCHelper.SetMotor(arm02, hingeTorque, -50f*factorRight); }
        if (!isDownLeft && !isDownRight) { CCHelper.SetMotor(arm02, hingeTorque, 0); }

        // Unlike arm01 and arm02, arm03 has no per-direction speed factor, only the vehicle
        // direction sign.
        if (isDownDrag) { CCHelper.SetMotor(arm03, hingeTorque, 50 * (int)vehicleDirection); }

        if (isDownRelease) { CCHelper.SetMotor(arm03, hingeTorque, -50 * (int)vehicleDirection); }
        if (!isDownDrag && !isDownRelease) { CCHelper.SetMotor(arm03, hingeTorque, 0); }

        if(isDownBackward) { setWheels(true, false); }
        if(isDownForward) { setWheels(true, true); }
        if (!isDownBackward && !isDownForward) { setWheels(false, false); }

        // Inside FixedUpdate, Time.deltaTime is the fixed step, so with a 0.02 s step the factor
        // is 0.2 and current_v closes a fifth of its gap to should_v each step.
        current_v = Mathf.Lerp(current_v, should_v, Time.deltaTime * 10f);
        // should_v is set after the Lerp, so a change of input shapes the easing from the next
        // step on.
        if (!isDownDrag && !isDownRelease && !isDownUp && !isDownDown && !isDownLeft && !isDownRight)
        {
            should_v = 0;
            SetVolumeSeil(current_v);
            SetPitchSeil(current_v);
        }
        else
        {
            should_v = 1f;
            SetVolumeSeil(current_v);
            SetPitchSeil(current_v);
        }
	}
}
