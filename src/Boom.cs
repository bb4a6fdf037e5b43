using UnityEngine;

public class Boom : MonoBehaviour {

    public float RelativeVelocityRequired;
    public GameObject Spawn;

    private AudioSource explosionSound;

	// Use this for initialization
	void Start () {
        explosionSound = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.relativeVelocity.magnitude > RelativeVelocityRequired) makeBoom();
    }

    public void makeBoom()
    {
        // Without a Spawn the object just disappears silently.
        if (Spawn != null)
        {
            Spawn.transform.position = gameObject.transform.position;
            Spawn.SetActive(true);
            if (GameManager.Instance.useSound)
            {
                explosionSound.Play();
            }
        }
        // Deactivated last, as an inactive object's audio source cannot play; the object still
        // vanishes in the frame the explosion appears in its place.
        gameObject.SetActive(false);
    }
}
