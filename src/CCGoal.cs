/*
 * Tracks a goal zone. Helper trigger objects report through SetCollider which of its four sides
 * (bottom, left, right, top) a load or vehicle is touching. Subclasses read those flags, loadCount
 * and connectedLoad or connectedVehicle in Update to set solved. The base class only gathers this
 * shared state, tints the sprite and can snap a load onto the goal's position and rotation.
 */
using UnityEngine;

public class CCGoal : MonoBehaviour
{
	[HideInInspector]
	public AudioSource ding;
	[System.NonSerialized]
	public CCLoad connectedLoad;
	[System.NonSerialized]
	public CCVehicle connectedVehicle;
	tk2dSprite sprite;
	[System.NonSerialized]
	public bool collLeft, collRight, collTop, collBottom;
	public bool solved;

	[PreFabOverrideAttribute]
	public LoadType loadType;
	[PreFabOverrideAttribute]
	public bool getSolid = true;
	[PreFabOverrideAttribute]
	public bool snap = true;
	[PreFabOverrideAttribute]
	public bool hasToStay = true;
	[HideInInspector]
	public int loadCount = 0;

	public virtual void Awake()
	{
		ding = gameObject.GetComponent<AudioSource>();
		sprite = gameObject.GetComponent<tk2dSprite>();
	}

	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
	}

	/// <summary>
	/// Alpha is always forced to 0.4 whatever the passed color holds, and nothing happens when
	/// there is no tk2dSprite.
	/// </summary>
	public void SetSpriteColor(Color pColor)
	{
		pColor.a = 0.4f;
		if(sprite != null)
			sprite.color = pColor;
	}

	public void SnapLoad()
	{
		connectedLoad.gameObject.GetComponent<Rigidbody2D>().transform.position = transform.position;
		connectedLoad.gameObject.GetComponent<Rigidbody2D>().transform.rotation = transform.rotation;
	}

	/// <summary>
	/// The load reference is replaced on every call, exits included, so it names the last load that
	/// touched any side; only the given side's flag changes.
	/// </summary>
	public virtual void SetCollider(ColliderType pColliderType, bool pTriggered, CCLoad pLoad)
	{
		connectedLoad = pLoad;

		switch(pColliderType)
		{
		case(ColliderType.BOTTOM):
			collBottom = pTriggered;
			break;

		case(ColliderType.LEFT):
			collLeft = pTriggered;
			break;

		case(ColliderType.RIGHT):
			collRight = pTriggered;
			break;

		case(ColliderType.TOP):
			collTop = pTriggered;
			break;

		default:
			break;
		}
	}

	public virtual void SetCollider(ColliderType pColliderType, bool pTriggered, CCVehicle pVehicle)
	{
		connectedVehicle = pVehicle;
		
		switch(pColliderType)
		{
		case(ColliderType.BOTTOM):
			collBottom = pTriggered;
			break;
			
		case(ColliderType.LEFT):
			collLeft = pTriggered;
			break;
			
		case(ColliderType.RIGHT):
			collRight = pTriggered;
			break;
			
		case(ColliderType.TOP):
			collTop = pTriggered;
			break;
			
		default:
			break;
		}
	}
}
