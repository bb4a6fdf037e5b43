/*
 * Drives a forklift. Up/down run the gabel slider motor at -30 times the input factor, and with no
 * vertical input the motor speed is set to 0 and the sound target drops. Forward/backward map onto
 * setWheels.
 */
using UnityEngine;

public class CCForkLift : CCVehicle {

    public SliderJoint2D gabel;
    //custom volume
    float should_v;
    float current_v;

    public override void Awake()
    {
        vehicleType = VehicleType.FORKLIFT;
        // Drive tuning set before base.Awake, so the base vehicle starts with it.
        torque = 6;
        topSpeed = 500;
        targetSpeed = 0;
        acceleration = 1f;
        breakspeed = 2f;
        base.Awake();
    }

    // Use this for initialization
    public override void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    public override void FixedUpdate()
    {
        base.FixedUpdate();

        //Check

        if (isDownUp)
        {
            CCHelper.SetMotor(gabel, 50f, -30f * factorUp);
        }
        if (isDownDown)
        {
            CCHelper.SetMotor(gabel, 50f, -30f * factorDown);
        }

        // current_v eases toward should_v, which is 0 or 1, by deltaTime*10 and sets the volume
        // and pitch.
        current_v = Mathf.Lerp(current_v, should_v, Time.deltaTime * 10);
        if (!isDownUp && !isDownDown)
        {
            should_v = 0f;
            CCHelper.SetMotor(gabel, 50f, 0);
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
            setWheels(true, false);
        }
        if(isDownForward)
        {
            setWheels(true, true);
        }
        // With neither held the wheels get (false, false); if both are held, forward applied last
        // wins.
        if(!isDownBackward && !isDownForward)
        {
            setWheels(false, false);
        }
    }
}
