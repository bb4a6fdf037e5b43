/*
 * A brick goal that wrecking-ball hits break down. Each hit lowers damage, a health value starting
 * at 1, by the impact speed divided by 5. Update shows one of three crack frames from that value.
 * Once it drops below zero the brick becomes a trigger, turns invisible, marks the goal solved and
 * shows the explosion.
 */
using UnityEngine;

public class PBrickDestroy : CCGoal
{

    public GameObject explosion;
    private tk2dSprite brick;
    private AudioSource expl;

    /// <summary>
    /// Remaining health: 1 is whole. Exactly 0 still shows the last crack frame, and only a value
    /// below 0 destroys the brick.
    /// </summary>
    private float damage = 1.0f;

    private bool isActive = true;

    public bool isBig = true;



    void Awake()
    {
        expl = this.gameObject.GetComponent<AudioSource>();
        brick = this.gameObject.GetComponent<tk2dSprite>();
    }

    void Update()
    {
        if (isActive)
        {

            if (damage >= 0.66f)
            {
                if (isBig)
                {
                    brick.SetSprite("Bricks_Big/0");
                }
                else
                {
                    brick.SetSprite("Bricks_Small/0");
                }

            }

            if (damage >= 0.33f && damage < 0.66f)
            {
                if (isBig)
                {
                    brick.SetSprite("Bricks_Big/1");
                }
                else
                {
                    brick.SetSprite("Bricks_Small/1");
                }
            }

            if (damage >= 0.0f && damage < 0.33f)
            {
                if (isBig)
                {
                    brick.SetSprite("Bricks_Big/2");
                }
                else
                {
                    brick.SetSprite("Bricks_Small/2");
                }
            }

            if (damage < 0.0f)
            {
                // Making the collider a trigger lets bodies pass through the wreck. Clearing
                // isActive stops both these checks and further damage.
                this.GetComponent<Collider2D>().isTrigger = true;
                brick.color = Color.clear;
                isActive = false;
                solved = true;
                explosion.SetActive(true);
                if (GameManager.Instance.useSound)
                {
                    expl.Play();
                }
            }

        }
    }


    void OnCollisionEnter2D(Collision2D collision)
    {
        // Tests the tag of the collider at the first contact point, and only while the brick is
        // intact.
        if (collision.contacts[0].collider.gameObject.tag == "WreckingBall" && isActive)
        {
            // Example: a relative speed of 4 takes 0.8, leaving 0.2 and showing frame 2. A later
            // hit at speed 2 takes 0.4, leaving -0.2, and the brick breaks.
            float damageValue = collision.relativeVelocity.magnitude / 5.0f;
            damage -= damageValue;
            if (GameManager.Instance.useSound)
            {
                // Slam volume grows with hit strength, at 1.5 times the damage dealt.
                SoundManager.Instance().setVolume("Slam", damageValue * 1.5f);
                SoundManager.Instance().PlayAudio("Slam");
            }
        }
    }

}
