/*
 * Flies a helicopter with a winch rope and a grab hook. Each FixedUpdate clamps and winches the
 * rope, animates the rotors, adds lift plus steering force, caps speed, updates the grab button
 * for the controlled vehicle and eases two looped sounds. Grabbing takes two steps: Grab arms
 * triggerGrab, then CollisionStay attaches the first grabbable non-kinematic Load it touches with
 * a hinge on the anchor's object, and Grab(false) disarms it.
 */
using UnityEngine;

public class CCHelicopter : CCVehicle {

	public tk2dSprite propeller_small, propeller_big, propeller_big2;
	public DistanceJoint2D anchor;
	private Vector2 heliVel = Vector2.zero;
	
	public float maxDistance = 3f;
	private float minDistance = .25f;

	private bool triggerGrab = false;
	public CCLoad grabbedLoad;
	private HingeJoint2D grabHinge;
	
	public bool loadTouched;
	
	public float flightFactor = 2f;
	bool touched = false;

	// Loopsounds
	float should_v = 0;
	float current_v = 0;
	float should_v2 = 0;
	float current_v2 = 0;

	// Boostsystem
	public bool morePower = false;

	public override void Awake()
	{
		vehicleType = VehicleType.HELOCOPTER;

		base.Awake ();
		if(GameManager.Instance.useSound)
		{
			audioSource.Play();
		}
	}

	public override void Start () {
		base.Start();
	}

	public override void FixedUpdate()
	{
		base.FixedUpdate();

		// A load deactivated elsewhere is let go here, so the hinge and flags do not keep pointing
		// at it.
		if(grabbedLoad != null && !grabbedLoad.gameObject.activeSelf)
		{
			grabbedLoad.isGrabbed = false;
			Destroy(grabHinge);
			grabbedLoad = null;
			loadTouched = false;
		}

		// The clamp to 0.25..maxDistance runs before the winch step, so the distance may sit one
		// step outside that range until the next tick clamps it.
		if(anchor.distance > maxDistance)
			anchor.distance = maxDistance;
		if(anchor.distance < minDistance)
			anchor.distance = minDistance;
		if(isDownDrag)
		{
			anchor.distance -= Time.deltaTime*1f;
		}
		if(isDownRelease)
		{
			anchor.distance += Time.deltaTime*1f;
		}


		Vector3 temp_scale = propeller_big.scale;
		temp_scale.x = Mathf.Sin(Time.time*10f)*0.65f;
		propeller_big.scale = temp_scale;

		temp_scale = propeller_big2.scale;
		temp_scale.x = Mathf.Cos(Time.time*10f)*0.65f;
		propeller_big2.scale = temp_scale;

		propeller_small.transform.Rotate(new Vector3(0, 0, -Time.deltaTime*1000f));

		Vector2 temp_velocity = GetComponent<Rigidbody2D>().velocity;
		// Base lift is always added: with flightFactor 2 and a 0.02 s step it is 0.02*2*200 = 8
		// upward. Direction terms use the base class factors; morePower raises the right, left and
		// up multipliers, while down stays at 700.
		Vector2 temp_force = Vector2.up*Time.deltaTime*flightFactor*200;
		if(!morePower)
		{
			if(isDownRight)
			{
				temp_force += Vector2.right*factorRight*Time.deltaTime*700;
			}
			if(isDownLeft)
			{
				temp_force += Vector2.right*factorLeft*Time.deltaTime*700;
			}
			if(isDownUp)
			{
				temp_force += Vector2.up*factorUp*Time.deltaTime*1200;
			}
			if(isDownDown)
			{
				temp_force += Vector2.up*factorDown*Time.deltaTime*700;
			}
		}
		else
		{
			if(isDownRight)
			{
				temp_force += Vector2.right*factorRight*Time.deltaTime*1500;
			}
			if(isDownLeft)
			{
				temp_force += Vector2.right*factorLeft*Time.deltaTime*1500;
			}
			if(isDownUp)
			{
				temp_force += Vector2.up*factorUp*Time.deltaTime*2000;
			}
			if(isDownDown)
			{
				temp_force += Vector2.up*factorDown*Time.deltaTime*700;
			}
		}
		GetComponent<Rigidbody2D>().AddForce(temp_force);

		// Speed is capped at 3 by rescaling the velocity, which keeps its direction.
		if(GetComponent<Rigidbody2D>().velocity.magnitude > 3)
		{
			GetComponent<Rigidbody2D>().velocity = GetComponent<Rigidbody2D>().velocity.normalized*3f;
		}

		// A held load that became kinematic, such as one frozen by a goal, is released through the
		// toggling Grab().
		if(grabbedLoad && grabbedLoad.GetComponent<Rigidbody2D>().isKinematic == true)
			Grab ();


		if((loadTouched || grabbedLoad) && CCVehicleController.Instance().IsCurrentVehicle(this))
		{
			CCGUI.Instance().setGrabVisible(true);
		}
		else
		{
			// Only the controlled vehicle may show or hide the grab button, so an inactive
			// helicopter cannot change another vehicle's button.
			if(CCVehicleController.Instance().IsCurrentVehicle(this))
			{
				CCGUI.Instance().setGrabVisible(false);
			}
		}

		// Color for Grab Button
		if(grabbedLoad != null && CCVehicleController.Instance().IsCurrentVehicle(this))
		{
			CCGUI.Instance().setGrabColor(true);
		}
		else if(CCVehicleController.Instance().IsCurrentVehicle(this))
		{
			CCGUI.Instance().setGrabColor(false);
		}

		// The rope sound eases toward 1 while winching and toward 0 otherwise; the rotor sound
		// eases toward 1 when idle and toward 2 while steering.
		current_v = Mathf.Lerp(current_v, should_v, Time.deltaTime*10f);
		if(!isDownDrag && !isDownRelease)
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

		current_v2 = Mathf.Lerp(current_v2, should_v2, Time.deltaTime*5f);
		if(!isDownRight && !isDownUp && !isDownLeft && !isDownDown)
		{
			should_v2 = 1f;
			SetVolume(current_v2);
			SetPitch(current_v2);
		}
		else
		{
			should_v2 = 2;
			SetVolume(current_v2);
			SetPitch(current_v2);
		}
	}

	
	public override void Grab(bool isDown)
	{
		base.Grab(isDown);

		// Releasing the button disarms a pending grab, so a load is only picked up while the
		// button is held.
		if(!isDown)
		{
			triggerGrab = false;
		}
	}

	/// <summary>
	/// Toggles the grab: a held load is dropped and its hinge destroyed; otherwise the next
	/// qualifying contact in CollisionStay grabs a load.
	/// </summary>
	public override void Grab()
	{
		if(grabbedLoad)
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
		if(collision.gameObject.tag.Equals("Load"))
		{
			if(!collision.gameObject.GetComponent<Rigidbody2D>().isKinematic)
				loadTouched = true;

			if(triggerGrab && !collision.gameObject.GetComponent<Rigidbody2D>().isKinematic)
			{
				triggerGrab = false;
				// Without a free hinge or a grabbable load, nothing is held and no hinge is made.
				if(grabHinge == null && collision.gameObject.GetComponent<CCLoad>().canBeGrabbed)
				{
					grabbedLoad = collision.gameObject.GetComponent<CCLoad>();
					grabbedLoad.canBeGrabbed = false;
					grabbedLoad.isGrabbed = true;

					grabHinge = anchor.gameObject.AddComponent<HingeJoint2D>();
					grabHinge.connectedBody = collision.gameObject.GetComponent<Rigidbody2D>();
					
					// Both anchors are the first contact point in each body's local space, so the
					// load hangs from the spot where it was touched.
					grabHinge.anchor = anchor.gameObject.transform.InverseTransformPoint(collision.contacts[0].point);
					grabHinge.connectedAnchor = collision.gameObject.transform.InverseTransformPoint(collision.contacts[0].point);
					grabHinge.enableCollision = true;
				}
			}
		}
	}
	
	public override void CollisionEnter(Collision2D collision){	}
	
	public override void CollisionExit(Collision2D collision)
	{
		// Any contact ending clears both flags, and CollisionStay sets them again on the next
		// contact callback.
		loadTouched = false;
		touched = false;
	}
}
