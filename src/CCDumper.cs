/*
 * Runs a dumper vehicle. Up/down drive the klappe hinge motor at 50 times the input factor and
 * vehicleDirection; when neither is held the motor speed is 0 and the sound target drops to 0.
 * Forward/backward set the wheels.
 */
using UnityEngine;

public class CCDumper : CCVehicle
{
    public HingeJoint2D klappe;

    //custom volume
    float should_v;
    float current_v;

    public override void Awake()
    {
        vehicleType = VehicleType.DUMPER;
        // Drive values set before base.Awake, so the base setup starts with them.
        torque = 3;
        topSpeed = 750;
        targetSpeed = 0;
        acceleration = 0.5f;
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

        if (isDownUp)
        {
            CCHelper.SetMotor(klappe, 10000f, 50 * factorUp*(int)vehicleDirection);
        }
        if (isDownDown)
        {
            CCHelper.SetMotor(klappe, 10000f, 50 * factorDown*(int)vehicleDirection);
        }

        // current_v eases toward should_v by deltaTime*10 each step and feeds both volume and
        // pitch.
        current_v = Mathf.Lerp(current_v, should_v, Time.deltaTime * 10);
        if (!isDownUp && !isDownDown)
        {
            should_v = 0f;
            CCHelper.SetMotor(klappe, 10000f, 0);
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
        // If both directions are held, forward is applied last and wins; with neither held, the
        // wheels get (false, false).
        if(!isDownBackward && !isDownForward)
        {
            setWheels(false, false);
        }
    }
}
