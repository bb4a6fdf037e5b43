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
        // Deactivated first so the object vanishes as the explosion appears in its place.
        gameObject.SetActive(false);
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
    }
}
