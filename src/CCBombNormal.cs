/*
 * A carried load that explodes once its damage reaches 1. Each Update first sets a highlight state
 * (none, grabbed or goal) and then shows and colours the highlight sprite to match. With damage
 * enabled, it also shows the damage bar until the load is solved. At full damage it releases the
 * grab, greys the sprite and calls Boom, which moves Spawn here, activates it, plays a sound if
 * sound is on and deactivates this object.
 */
using UnityEngine;

public class CCBombNormal : CCLoad {

    public GameObject Spawn;
    private AudioSource explosionSound2;

	// Use this for initialization
	public override void Awake ()
    {
        base.Awake();
	}
	
    public override void Start()
    {
        base.Start();
        explosionSound2 = GetComponent<AudioSource>();
    }

    public void Boom()
    {

        if (Spawn != null)
        {
            Spawn.transform.position = gameObject.transform.position;
            Spawn.SetActive(true);
            if (GameManager.Instance.useSound)
            {
                explosionSound.Play();
            }
        }
        // Deactivated after the sound, which an inactive object cannot play.
        gameObject.SetActive(false);
    }

	// Update is called once per frame
	public override void Update ()
    {


        // Here highlight uses Unity's object truth test, which is false for null or destroyed
        // objects; once GOAL is set, neither branch changes it.
        if (highlight)
        {

            if (isGrabbed)
            {
                if (loadHighlightState != LoadHighlightState.GOAL)
                {
                    loadHighlightState = LoadHighlightState.GRABBED;
                }
            }
            else
            {
                if (loadHighlightState != LoadHighlightState.GOAL)
                {

                    loadHighlightState = LoadHighlightState.NONE;
                }
            }

        }

        if (useDamage)
        {

            if (loadActive)
            {
                // loadActive is cleared in the same branch, so this block and Boom run only once
                // per load.
                if (damage >= 1)
                {
                    isGrabbed = false;
                    if (highlight) highlight.gameObject.SetActive(false);
                    loadActive = false;
                    // The sprite is set to a fixed grey at full alpha as the destroyed look.
                    loadSprite.color = new Color(0.35f, 0.35f, 0.35f, 1);
                    Boom();

                }

                if (solved)
                {
                    // The activeSelf checks keep SetActive from being called every frame.
                    if (damageBar.gameObject.activeSelf)
                    {
                        damageBar.gameObject.SetActive(false);
                    }
                }
                if (!solved)
                {
                    if (!damageBar.gameObject.activeSelf)
                    {
                        damageBar.gameObject.SetActive(true);
                    }
                }


            }
        }

        // A solved load that is not being held switches to the goal highlight, overriding GRABBED
        // or NONE from above.
        if (solved && !isGrabbed)
        {
            loadHighlightState = LoadHighlightState.GOAL;
        }

        // Each case checks for null because the highlight sprite can be unassigned.
        switch (loadHighlightState)
        {
            case LoadHighlightState.GRABBED:
                if (highlight != null)
                {
                    highlight.color = grabbedColor;
                }
                if (highlight != null)
                {
                    highlight.gameObject.SetActive(true);
                }

                break;
            case LoadHighlightState.NONE:
                if (highlight != null)
                {
                    highlight.gameObject.SetActive(false);
                }
                break;
            case LoadHighlightState.GOAL:
                if (highlight != null)
                {
                    highlight.gameObject.SetActive(true);
                }
                if (highlight != null)
                {
                    highlight.color = goalColor;
                }
                break;
        }
    }
}
