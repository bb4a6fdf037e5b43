/*
 * Drives a crane vehicle on every physics step. The rope length of a DistanceJoint2D is clamped
 * and then changed by the up/down inputs, and a SliderJoint2D motor moves the trolley with
 * left/right. Grab() arms triggerGrab when nothing is held, and the next CollisionStay with a
 * non-kinematic object tagged Load adds a HingeJoint2D at the contact point and records
 * grabbedLoad. A second Grab(), the load turning kinematic, or its GameObject going inactive
 * destroys the hinge and clears the hold. The GUI grab button follows loadTouched and grabbedLoad,
 * but only while this crane is the current vehicle.
 */
using UnityEngine;

public class CCCrane : CCVehicle
{

    public DistanceJoint2D anchor;
    public SliderJoint2D slider;

    /// <summary>
    /// Upper limit for anchor.distance; minDistance, 0.5, is the lower limit.
    /// </summary>
    [PreFabOverride]
    public float maxDistance;

    bool touched;
    public bool loadTouched;

    public CCLoad grabbedLoad;

    float minDistance = 0.5f;
    HingeJoint2D grabHinge;

    /// <summary>
    /// Set by Grab() when nothing is held. It is cleared by the first qualifying load contact or
    /// when the grab button is released through Grab(false).
    /// </summary>
    bool triggerGrab;

    //custom volume
    float should_v;
    /// <summary>
    /// should_v is the rope sound target, 0 or 1; current_v eases toward it and drives both volume
    /// and pitch.
    /// </summary>
    float current_v;

    public override void Awake()
    {
        // Set before base.Awake, so the base Awake runs with the type already in place.
        vehicleType = VehicleType.CRANE;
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
            // Releases a load whose object was deactivated, so the hinge does not stay joined to
            // it.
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

        if (isDownDown)
        {
            // Changes the rope by 1.25 units per second times the input factor. Both branches
            // subtract, so the sign of the factor decides the direction.
            anchor.distance -= Time.deltaTime * 1.25f * factorDown;
        }
        if (isDownUp)
        {
            anchor.distance -= Time.deltaTime * 1.25f * factorUp;
        }

        if (isDownLeft)
        {
            // The trolley motor gets -75 times the input factor; with no horizontal input it is
            // set to 0.
            CCHelper.SetMotor(slider, 10f, -75 * factorLeft);
        }
        if (isDownRight)
        {
            CCHelper.SetMotor(slider, 10f, -75 * factorRight);
        }
        if (!isDownLeft && !isDownRight)
        {
            CCHelper.SetMotor(slider, 10f, 0);
        }

        // Drops a held load that has become kinematic; Grab() releases here because grabbedLoad is
        // set.
        if (grabbedLoad && grabbedLoad.GetComponent<Rigidbody2D>().isKinematic)
        {
            Grab();
        }

        if ((loadTouched || grabbedLoad!=null) && CCVehicleController.Instance().IsCurrentVehicle(this))
        {
            CCGUI.Instance().setGrabVisible(true);
        }
        else if(CCVehicleController.Instance().IsCurrentVehicle(this))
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

        // At deltaTime 0.02 the factor is 0.2, so current_v covers a fifth of the gap to should_v
        // each step.
        current_v = Mathf.Lerp(current_v, should_v, Time.deltaTime * 10);
        if (!isDownLeft && !isDownRight && !isDownUp && !isDownDown)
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

        // Letting go of the button cancels an armed grab that has not yet found a load.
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
            // Kinematic loads are never marked as touched and never grabbed.
            if (!collision.gameObject.GetComponent<Rigidbody2D>().isKinematic)
            {
                loadTouched = true;
            }

            if (triggerGrab && !collision.gameObject.GetComponent<Rigidbody2D>().isKinematic)
            {

                // Cleared before the hinge check, so one press tries only one contact, even if
                // that load cannot be grabbed.
                triggerGrab = false;
                // Without a free hinge or a grabbable load, nothing is held and no joint is made.
                if (grabHinge == null && collision.gameObject.GetComponent<CCLoad>().canBeGrabbed)
                {
                    grabbedLoad = collision.gameObject.GetComponent<CCLoad>();
                    // This class never sets canBeGrabbed back to true, so a released load cannot
                    // be grabbed again from here.
                    grabbedLoad.canBeGrabbed = false;
                    grabbedLoad.isGrabbed = true;
                    grabHinge = anchor.gameObject.AddComponent<HingeJoint2D>();
                    grabHinge.connectedBody = collision.gameObject.GetComponent<Rigidbody2D>();
                    // Both anchors use the first contact point, converted into each body's local
                    // space, so the hinge joins the two bodies where they touched.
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
        // Any collision ending clears both flags, even when another Load is still in contact.
        loadTouched = false;
        touched = false;
    }
}
