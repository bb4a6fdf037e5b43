/*
 * Controls a mobile crane that has three arm joints, a rope and drive wheels, and uses the same
 * grab cycle as the fixed crane. Each FixedUpdate clamps the DistanceJoint2D rope to between 0.2
 * and 3 and changes it with drag/release. It also runs the hinge arm01 from up/down, runs the
 * sliders arm02 and arm03 from left/right, and maps forward/backward onto setWheels. Grab() either
 * releases the held load or arms triggerGrab, and CollisionStay completes an armed grab by hinging
 * a non-kinematic Load to the anchor at the contact point. The GUI grab button state and the rope
 * sound are refreshed every step.
 */
using UnityEngine;

public class CCCraneMove : CCVehicle {

    public HingeJoint2D arm01;
    public SliderJoint2D arm02;
    public SliderJoint2D arm03;

    public DistanceJoint2D anchor;

    //custom volume
    float should_v;
    float current_v;

    bool touched;
    public bool loadTouched;

    public CCLoad grabbedLoad;

    float minDistance = 0.2f;
    /// <summary>
    /// Fixed rope limits here, unlike the crane's editable maxDistance.
    /// </summary>
    float maxDistance = 3f;
    HingeJoint2D grabHinge;

    bool triggerGrab;

    public override void Awake()
    {
        vehicleType = VehicleType.CRANEMOVE;
        // Drive tuning set before base.Awake, so the base vehicle starts with these values.
        torque = 500;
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

        //tutorial ("is  grabbed load destroyed or destroyed")
        if (grabbedLoad != null && grabbedLoad.gameObject.activeSelf == false)
        {
            // Releases a load whose object went inactive, so the hinge is not left joined to it.
            grabbedLoad.isGrabbed = false;
            Destroy(grabHinge);
            grabbedLoad = null;
            loadTouched = false;
        }

        //Check
        if (anchor.distance > maxDistance)
        {
            anchor.distance = maxDistance;
        }
        if (anchor.distance < minDistance)
        {
            anchor.distance = minDistance;
        }

        if (isDownDrag)
        {
            // Drag and release change the rope at a fixed 0.5 units per second with no input
            // factor; for example, 1 s of drag takes 3 down to 2.5.
            anchor.distance -= Time.deltaTime * 0.5f;
        }
        if (isDownRelease)
        {
            anchor.distance += Time.deltaTime * 0.5f;
        }
        //------------

        if (isDownLeft)
        {
            // arm02 gets -20 for left and -30 for right, each times the factor and times
            // vehicleDirection cast to int, so that sign reverses the slide.
            CCHelper.SetMotor(arm02, 1000f, -20 * factorLeft*(int)vehicleDirection);
        }
        if (isDownRight)
        {
            CCHelper.SetMotor(arm02, 1000f, -30 * factorRight*(int)vehicleDirection);
        }
        if (!isDownLeft && !isDownRight)
        {
            // With no horizontal input the motor is held at speed 0, with 10000 passed instead of
            // the 1000 used while moving.
            CCHelper.SetMotor(arm02, 10000f, 0);
        }

        if (isDownLeft)
        {
            // arm03 uses -20 in both directions and is not multiplied by vehicleDirection.
            CCHelper.SetMotor(arm03, 1000f, -20 * factorLeft);
        }
        if (isDownRight)
        {
            CCHelper.SetMotor(arm03, 1000f, -20 * factorRight);
        }
        if (!isDownLeft && !isDownRight)
        {
            CCHelper.SetMotor(arm03, 10000f, 0);
        }

        if (isDownUp)
        {
            // The hinge arm01 turns at 20 times the factor and vehicleDirection; with neither up
            // nor down held it is set to 0.
            CCHelper.SetMotor(arm01, 1000f, 20 * factorUp*(int)vehicleDirection);
        }
        if (isDownDown)
        {
            CCHelper.SetMotor(arm01, 1000f, 20 * factorDown *(int)vehicleDirection);
        }
        if (!isDownUp && !isDownDown)
        {
            CCHelper.SetMotor(arm01, 10000f, 0);
        }

        //Check if the Crane Toddler is Driving
        if (isDownBackward)
        {
            // If both are held, forward is applied last and wins; with neither held, the wheels
            // get (false, false).
            setWheels(true, false);
        }
        if (isDownForward)
        {
            setWheels(true, true);
        }
        if (!isDownBackward && !isDownForward)
        {
            setWheels(false, false);
        }

        if(grabbedLoad && grabbedLoad.GetComponent<Rigidbody2D>().isKinematic)
        {
            // Releases a held load that has become kinematic, through the release branch of
            // Grab().
            Grab();
        }

        // GUI calls are made only while this crane is the current vehicle, so other vehicles do
        // not change the shared grab button.
        if ((loadTouched || grabbedLoad != null) && CCVehicleController.Instance().IsCurrentVehicle(this))
        {
            CCGUI.Instance().setGrabVisible(true);
        }
        else if (CCVehicleController.Instance().IsCurrentVehicle(this))
        {
            CCGUI.Instance().setGrabVisible(false);
        }
        if (grabbedLoad != null && CCVehicleController.Instance().IsCurrentVehicle(this))
        {
            CCGUI.Instance().setGrabColor(true);
        }
        else if (CCVehicleController.Instance().IsCurrentVehicle(this))
        {
            CCGUI.Instance().setGrabColor(false);
        }

        // The rope sound target rises to 1 for any of the six arm and rope inputs; driving alone
        // leaves it at 0.
        current_v = Mathf.Lerp(current_v, should_v, Time.deltaTime * 10);
        if (!isDownLeft && !isDownRight && !isDownUp && !isDownDown && !isDownDrag && !isDownRelease)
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
    public override void Grab(bool isDown)
    {
        base.Grab(isDown);

        // Releasing the button cancels an armed grab that has not found a load yet.
        if (!isDown)
            triggerGrab = false;
    }
    public override void Grab()
    {
        if (grabbedLoad)
        {
            grabbedLoad.isGrabbed = false;
            Destroy(grabHinge);
            grabbedLoad = null;
            loadTouched = false;
        }
        else
        {
            triggerGrab = true;
        }
    }
    public override void CollisionStay(Collision2D collision)
    {
        touched = true;
        if (collision.gameObject.tag.Equals("Load"))
        {
            if (!collision.gameObject.GetComponent<Rigidbody2D>().isKinematic)
            {
                loadTouched = true;
            }
            if (triggerGrab && !collision.gameObject.GetComponent<Rigidbody2D>().isKinematic)
            {
                // Cleared before checking the hinge, so one press tries only one contact.
                triggerGrab = false;
                // Without a free hinge or a grabbable load, nothing is held and no joint is made.
                if (grabHinge == null && collision.gameObject.GetComponent<CCLoad>().canBeGrabbed)
                {
                    grabbedLoad = collision.gameObject.GetComponent<CCLoad>();
                    grabbedLoad.canBeGrabbed = false;
                    grabbedLoad.isGrabbed = true;
                    grabHinge = anchor.gameObject.AddComponent<HingeJoint2D>();
                    grabHinge.connectedBody = collision.gameObject.GetComponent<Rigidbody2D>();
                    // The first contact point is converted into each body's local space, so the
                    // joint holds the load where it touched the anchor.
                    grabHinge.anchor = anchor.gameObject.transform.InverseTransformPoint(collision.contacts[0].point);
                    grabHinge.connectedAnchor = collision.gameObject.transform.InverseTransformPoint(collision.contacts[0].point);
                    grabHinge.enableCollision = true;
                }
            }
        }
    }

    public override void CollisionEnter(Collision2D collision)
    {

    }

    public override void CollisionExit(Collision2D collision)
    {
        // Ending any collision clears both flags, even if another Load is still touching.
        loadTouched = false;
        touched = false;
    }
}
