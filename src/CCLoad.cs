/*
 * Holds a load's state: grab flags, solved, optional damage and the highlight. Goals and vehicles
 * write isGrabbed, canBeGrabbed, solved and loadHighlightState. Update turns these into highlight
 * visuals and shows the damage bar only while the load is unsolved. When damage reaches 1, it
 * disables the load, shows the explosion and fails the level once.
 */
using UnityEngine;

public class CCLoad : MonoBehaviour, ICollision
{	
	public GameObject explosion;

	[System.NonSerialized]
	public tk2dSprite loadSprite;
	[System.NonSerialized]
	public bool isGrabbed;
	[System.NonSerialized]
	public float damage;
	[System.NonSerialized]
	public CCDamageBar damageBar;
	[System.NonSerialized]
	public bool useDamage;

	[System.NonSerialized]
	public bool solved;
	public float damageOffset = 0.2f;
	public float damageMultiplicator = 0.5f;

	[System.NonSerialized]
	public bool canBeGrabbed = true;

	[System.NonSerialized]
	public Color grabbedColor;
	[System.NonSerialized]
	public Color goalColor;

	[System.NonSerialized]
	public LoadHighlightState loadHighlightState;

	public LoadType loadType;

	public tk2dSprite highlight;

	[System.NonSerialized]
	public AudioSource explosionSound;

	[System.NonSerialized]
	public bool loadActive = true;

	public virtual void Awake()
	{
		grabbedColor = Color.white;
		grabbedColor.a = 0.5f;
		
		goalColor = Color.green;
		goalColor.a = 0.5f;

		// The tag is set here; the helicopter only grabs objects tagged Load.
		gameObject.tag = "Load";
		damageBar = gameObject.GetComponentInChildren<CCDamageBar>();
		// Damage is used only when a CCDamageBar child exists; otherwise collisions never add
		// damage and explosionSound stays unset.
		if(damageBar != null)
		{
			useDamage = true;
		}
		else
		{
			useDamage = false;
		}
		
		if(useDamage)
		{
			damageBar.setDamage(damage);
		}

		loadSprite = gameObject.GetComponent<tk2dSprite>();

		if(useDamage)
			explosionSound = GetComponent<AudioSource>();
	}

	public virtual void Start()
	{
		
	}

	public virtual void Update()
	{
		if(highlight)
		{
			if(isGrabbed)
			{
				// GOAL is sticky here, because Update never turns GOAL into GRABBED or NONE; the
				// goal classes reset it.
				if(loadHighlightState != LoadHighlightState.GOAL)
				{
					loadHighlightState = LoadHighlightState.GRABBED;
				}
			}
			else
			{
				if(loadHighlightState != LoadHighlightState.GOAL)
				{
					loadHighlightState = LoadHighlightState.NONE;
				}
			}
		}

		if(useDamage && loadActive==true)
		{
			// Setting loadActive to false makes this block, damage bar toggling included, run for
			// the last time.
			if(damage >=1)
			{
				isGrabbed = false;

				if(highlight) highlight.gameObject.SetActive(false);
				
				loadActive = false;

				loadSprite.color = new Color(0.35f, 0.35f, 0.35f, 1);

				explosion.SetActive(true);
				
				CCLevelController.Instance().LevelFailed();
				
				if(GameManager.Instance.useSound)
				{
					explosionSound.Play();
				}
			}
			if(solved && damageBar.gameObject.activeSelf)
			{
				damageBar.gameObject.SetActive(false);
			}
			if(!solved && !damageBar.gameObject.activeSelf)
			{
				damageBar.gameObject.SetActive(true);
			}
		}

		// A solved load that is not held is always shown as GOAL.
		if(solved && !isGrabbed)
		{
			loadHighlightState = LoadHighlightState.GOAL;
		}

		switch (loadHighlightState)
		{
		case LoadHighlightState.GRABBED:
			if(highlight != null)
			{
				highlight.color = grabbedColor;
			}
			if(highlight != null)
			{
				highlight.gameObject.SetActive(true);
			}
			break;
		case LoadHighlightState.NONE:
			if(highlight != null)
			{
				highlight.gameObject.SetActive(false);
			}
			break;
		case LoadHighlightState.GOAL:
			if(highlight != null)
			{
				highlight.gameObject.SetActive(true);
			}
			if(highlight != null)
			{
				highlight.color = goalColor;
			}
			break;
		default:
			break;
		}
	}

	public virtual void CollisionStay(Collision2D collision)
	{

	}
	
	void CheckCollision(Collision2D collision)
	{
		if (useDamage && solved==false)
		{
			// Example: a relative speed of 3 gives 0.6, so with the default offset 0.2 and
			// multiplicator 0.5 damage rises by 0.2. Speeds of 1 or less add nothing, damage is
			// capped at 1, and solved loads take no damage.
			float tempForce = collision.relativeVelocity.magnitude / 5.0f;
			if (tempForce > this.damageOffset)
			{
				damage +=  (tempForce - damageOffset) * damageMultiplicator;

				if (damage>1)
				{	
					damage = 1;
				}
				damageBar.setDamage(damage);
			}
		}
	}
	
	public virtual void CollisionEnter(Collision2D collision)
	{
		CheckCollision(collision);
	}
	
	public virtual void CollisionExit(Collision2D collision)
	{
	}


	public virtual void OnTriggerStay2D(Collider2D collider)
	{
		// canBeGrabbed, which the helicopter clears when it grabs, becomes true again only while
		// the load is not held and touches a trigger or any collider not tagged Anchor.
		if(!isGrabbed)
		{
			canBeGrabbed = true;
		}
	}

	public virtual void OnCollisionStay2D(Collision2D collision)
	{
		if(collision.gameObject.tag != "Anchor" && !isGrabbed)
		{
			canBeGrabbed = true;
		}
	}

	public virtual void OnCollisionEnter2D(Collision2D collision)
	{
		CheckCollision(collision);
	}

	public virtual void OnCollisionExit2D(Collision2D collision)
	{
	}
}
