/*
 * Base for every controllable vehicle. It holds the input flags set by the direction methods,
 * eases the wheel speed toward a target each physics step, and drives the engine sounds.
 * Subclasses set torque, topSpeed, acceleration and breakspeed before calling base.Awake. They
 * call base.FixedUpdate first, then read the isDown flags to drive their own joints and call
 * setWheels(bool,bool) to choose the target speed. Reset starts a short grey blink of all child
 * sprites, which Update runs.
 */
using UnityEngine;

public class CCVehicle : MonoBehaviour, ICollision 
{
	public AudioClip motorSound;
	/// <summary>
	/// This source is added at runtime in Awake. A second source, audioSourceSeil, plays the winch
	/// clip and is driven through the Seil setters.
	/// </summary>
	[HideInInspector]
	public AudioSource audioSource;
	
	public AudioClip motorSeilSound;
	[HideInInspector]
	public AudioSource audioSourceSeil;
	
	/// <summary>
	/// These are collected in Awake from this object and its children and are tinted together by
	/// the blink in Update.
	/// </summary>
	private tk2dSprite[] selectSprites;
	private tk2dTiledSprite[] selectSpritesTiled;
	
	public int order = 0;
	
	public Transform followPoint;
	
	public GUIConfiguration guiConfiguration;
	
	public Transform vehicleButtonPosition;
	
	[System.NonSerialized]
	public VehicleType vehicleType;
	
	/// <summary>
	/// Subclasses multiply motor speeds by its integer value, which mirrors arm and flap movement.
	/// </summary>
	public VehicleDirection vehicleDirection = VehicleDirection.LEFT;
	
	[System.NonSerialized]
	public WheelJoint2D[] allWheels;
	
	[System.NonSerialized]
	public bool isDriving = false;
	
	[System.NonSerialized]
	public float torque;
	
	[System.NonSerialized]
	public float currentTorque;
	
	[System.NonSerialized]
	public float topSpeed;
	
	[System.NonSerialized]
	public float targetSpeed = 0.0f;
	
	[System.NonSerialized]
	public float currentSpeed = 0.0f;
	
	[System.NonSerialized]
	public float acceleration;
	
	[System.NonSerialized]
	public float breakspeed;
	
	[System.NonSerialized]
	public bool isDownLeft = false;
	
	[System.NonSerialized]
	public bool isDownRight = false;
	
	[System.NonSerialized]
	public bool isDownUp = false;
	
	[System.NonSerialized]
	public bool isDownDown = false;
	
	/// <summary>
	/// These factors come with Left, Right, Up and Down calls and scale arm motor speeds in
	/// subclasses. A release call overwrites them with its own factor.
	/// </summary>
	[System.NonSerialized]
	public float factorLeft;
	
	[System.NonSerialized]
	public float factorRight;
	
	[System.NonSerialized]
	public float factorUp;
	
	[System.NonSerialized]
	
	public float factorDown;
	[System.NonSerialized]
	public bool isDownForward = false;
	
	[System.NonSerialized]
	public bool isDownBackward = false;
	
	[System.NonSerialized]
	public bool isDownDrag = false;
	
	
	[System.NonSerialized]
	public bool isDownRelease = false;
	
	// CRANE ONLY!!!
	[System.NonSerialized]
	public bool isDownGrab = false;
	
	private float blinkTime = 0f;
	
	private bool shouldBlink = false;
	
	public float cameraDistance = -7.5f;
	
	/// <summary>
	/// Each input method stores its flag and, only on press, points the camera at this vehicle, so
	/// releases never move the camera.
	/// </summary>
	public virtual void Left(bool isDown, float pFactor)
	{
		isDownLeft = isDown;
		factorLeft = pFactor;
		if(isDown) CCCamera.Instance().SetFollowPoint(this);
	}
	
	public virtual void Right(bool isDown, float pFactor)
	{
		isDownRight = isDown;
		factorRight = pFactor;
		if(isDown) CCCamera.Instance().SetFollowPoint(this);
	}
	
	public virtual void Up(bool isDown, float pFactor)
	{
		isDownUp = isDown;
		factorUp = pFactor;
		if(isDown) CCCamera.Instance().SetFollowPoint(this);
	}
	
	public virtual void Down(bool isDown, float pFactor)
	{
		isDownDown = isDown;
		factorDown = pFactor;
		if(isDown) CCCamera.Instance().SetFollowPoint(this);
	}
	
	public virtual void Forward(bool isDown) 
	{
		isDownForward = isDown;
		if(isDown) CCCamera.Instance().SetFollowPoint(this);
	}
	
	public virtual void Backward(bool isDown)
	{
		isDownBackward = isDown;
		if(isDown) CCCamera.Instance().SetFollowPoint(this);
	}
	
	public virtual void Drag(bool isDown)
	{
		isDownDrag = isDown;
		if(isDown) CCCamera.Instance().SetFollowPoint(this);
	}
	
	public virtual void Release(bool isDown)
	{
		isDownRelease = isDown;
		if(isDown) CCCamera.Instance().SetFollowPoint(this);
	}

	// CRANE ONLY!!!
	public virtual void Grab(bool isDown)
	{
		isDownGrab = isDown;
		if(isDown) CCCamera.Instance().SetFollowPoint(this);
	}
	
	// CRANE ONLY!!!
	public virtual void Grab()
	{
	}
	
	/// <summary>
	/// This only chooses targetSpeed, and FixedUpdate eases toward it. Forward maps to -topSpeed,
	/// so topSpeed 500 gives -500. The assignment sits inside the wheel loop, so with no wheel
	/// joints targetSpeed keeps its old value.
	/// </summary>
	public void setWheels(bool pDriving, bool foreward)
	{
		for(int i = 0;i < allWheels.Length;i++)
		{
			if(pDriving)
			{
				targetSpeed = foreward ? -topSpeed : topSpeed;
			}
			else
			{
				targetSpeed = 0;
			}
		}
	}
	
	/// <summary>
	/// Sets the same torque and speed on every wheel joint in allWheels.
	/// </summary>
	public void setWheels(float pTorque, float pSpeed)
	{
		for(int i = 0;i < allWheels.Length;i++)
		{
			CCHelper.SetMotor(allWheels[i],pTorque,pSpeed);
		}
	}
	
	public void setMotor(bool pUseMotor)
	{
		for(int i = 0;i < allWheels.Length;i++)
		{
			allWheels[i].useMotor = pUseMotor;
		}
	}
	
	public void SetPitch(float pitch)
	{
		if(GameManager.Instance.useSound) audioSource.pitch = pitch;
	}
	
	public void SetVolume(float volume)
	{
		if(GameManager.Instance.useSound) audioSource.volume = volume;
	}
	
	public void SetPitchSeil(float pitch)
	{
		// Pitch is offset by 0.75, so an eased winch value of 0 to 1 maps to a pitch of 0.75 to
		// 1.75.
		if(GameManager.Instance.useSound && audioSourceSeil) audioSourceSeil.pitch = pitch + 0.75f;
	}
	
	public void SetVolumeSeil(float volume)
	{
		// Volume is lowered by 0.5, so a winch value of 1 plays at volume 0.5.
		if(GameManager.Instance.useSound && audioSourceSeil) audioSourceSeil.volume = volume - 0.5f;
	}
	
	public virtual void Awake()
	{
		// With sound off, audioSource and audioSourceSeil stay null. Every Set* call checks
		// useSound for this reason; the winch setters also check audioSourceSeil, which stays null
		// without a winch clip.
		if(GameManager.Instance.useSound)
        {
        	audioSource = gameObject.AddComponent<AudioSource>();
	        audioSource.clip = motorSound;
	        audioSource.loop = true;
	        audioSource.maxDistance = 5f;
	        audioSource.minDistance = 5f;
	        audioSource.volume = 0.0f;
	        audioSource.playOnAwake = false;
	        audioSource.pitch = 0.0f;
	        
	        // The engine clip loops from zero volume and pitch, and FixedUpdate raises both.
	        if(motorSound != null) audioSource.Play();
	        
	        
	        if(motorSeilSound != null )
	        {
		        audioSourceSeil = gameObject.AddComponent<AudioSource>();
		        audioSourceSeil.clip = motorSeilSound;
		        audioSourceSeil.loop = true;
		        audioSourceSeil.maxDistance = 5f;
		        audioSourceSeil.minDistance = 5f;
		        audioSourceSeil.volume = 0.0f;
		        audioSourceSeil.playOnAwake = false;
		        audioSourceSeil.pitch = 0.0f;
		        
		        if(motorSeilSound != null ) audioSourceSeil.Play();
      		}  
      	}     
        
		// Only WheelJoint2D components on this same object are collected, not those on children.
		allWheels = GetComponents<WheelJoint2D>();
		
		selectSprites = gameObject.GetComponentsInChildren<tk2dSprite>();
		selectSpritesTiled = gameObject.GetComponentsInChildren<tk2dTiledSprite>();
	}
	
	public virtual void Start()
	{
		
	}
	
	/// <summary>
	/// Restarts the blink from phase 0. SetVehicle calls this when a vehicle becomes current.
	/// </summary>
	public virtual void Reset()
	{
		blinkTime = 0f;
		shouldBlink = true;
	}
	
	public virtual void Update()
	{
		if(shouldBlink)
		{
			// blinkTime rises by 15 per second and the blink stops past 4π, which is about 0.84 s
			// or two sine periods. During that time the grey level swings between 0.5 and 1.
			blinkTime += Time.deltaTime*15;
			if(blinkTime > Mathf.PI*4)
			{
				for(int i = 0;i < selectSprites.Length;i++)
				{
					selectSprites[i].color = Color.white;
				}
				
				for(int i = 0;i < selectSpritesTiled.Length;i++)
				{
					selectSpritesTiled[i].color = Color.white;
				}
				
				shouldBlink = false;
			}
			else{
				float factor = Mathf.Sin(blinkTime)*0.25f;
				
				for(int i = 0;i < selectSprites.Length;i++)
				{
					selectSprites[i].color = new Color (0.75f+factor, 0.75f+factor, 0.75f+factor, 1);
				}
				
				for(int i = 0;i < selectSpritesTiled.Length;i++)
				{
					selectSpritesTiled[i].color = new Color (0.75f+factor, 0.75f+factor, 0.75f+factor, 1);
				}
			}
		}
		
	}
	
	public virtual void FixedUpdate()
	{
		
		// Slowing to zero uses breakspeed, and any other target uses acceleration. In FixedUpdate,
		// Time.deltaTime is the fixed step, so with 0.02 s and acceleration 0.5 each step covers
		// 1% of the gap: going from 0 toward -1000 gives -10.
		if(targetSpeed == 0)
		{			
			currentSpeed = Mathf.Lerp (currentSpeed, targetSpeed, Time.deltaTime * breakspeed);
		}
		else{
			currentSpeed = Mathf.Lerp (currentSpeed, targetSpeed, Time.deltaTime * acceleration);
		}
		// This runs every step, so the wheel motors always carry the eased speed at full torque,
		// also at rest.
		setWheels(torque,currentSpeed);
		
		if(GameManager.Instance.useSound)
        {
	        if(allWheels.Length > 0)
	        {
	        	// A speed of 600 maps to pitch 1. The sum is clamped to 0.3–2, so the pitch never
	        	// drops to silence.
	        	float target_pitch = Mathf.Abs(currentSpeed)/600.0f;
	        	// Reads the spin of the first wheel's connected body. For example, speed 300 with
	        	// no spin gives pitch 0.5 and volume 1.
	        	float wheel_pitch = Mathf.Abs(allWheels[0].connectedBody.angularVelocity)/600.0f;
	        	
	        	float should_pitch = Mathf.Clamp(wheel_pitch+target_pitch,0.3f,2.0f);
	        
	        	SetPitch(should_pitch);
	        	SetVolume(should_pitch+0.5f);
	  		}
  		}
	}
	
	/// <summary>
	/// These are empty hooks for ICollision, and CCWreckingBall overrides two of them.
	/// </summary>
	public virtual void CollisionStay(Collision2D collision)
	{
		
	}
	
	
	public virtual void CollisionEnter(Collision2D collision)
	{
		
	}
	
	public virtual void CollisionExit(Collision2D collision)
	{
		
	}
}
