/*
 * Runs in the editor outside play mode. Ticking updateNow applies the interpolate, continuos and
 * neverSleep flags to every Rigidbody2D that FindObjectsOfType returns, once, and then clears the
 * tick.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CCEditorTools : MonoBehaviour {

    public bool neverSleep;
    public bool updateNow;
    public bool interpolate = true;
    public bool continuos = true;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
        // The isPlaying check keeps this bulk change out of play mode; resetting updateNow first
        // makes it run only once.
        if (updateNow && !Application.isPlaying)
        {
            updateNow = false;

            SetRigidBody(interpolate, continuos, neverSleep);
        }
	}

    void SetRigidBody(bool pInterpolate, bool pContinuos, bool pSleep)
    {
        // FindObjectsOfType returns components on active objects only, so rigidbodies on inactive
        // objects keep their settings.
        Rigidbody2D[] listRigidbody = FindObjectsOfType<Rigidbody2D>();

        for (int i = 0; i < listRigidbody.Length; i++)
        {
            if (pInterpolate == true)
            {
                listRigidbody[i].interpolation = RigidbodyInterpolation2D.Interpolate;
            }
            else
            {
                listRigidbody[i].interpolation = RigidbodyInterpolation2D.None;
            }
            if (pContinuos == true)
            {
                listRigidbody[i].collisionDetectionMode = CollisionDetectionMode2D.Continuous;
            }
            else
            {
                listRigidbody[i].collisionDetectionMode = CollisionDetectionMode2D.Discrete;
            }
            // neverSleep true gives NeverSleep; false gives StartAwake.
            if (pSleep)
            {
                listRigidbody[i].sleepMode = RigidbodySleepMode2D.NeverSleep;
            }
            else
            {
                listRigidbody[i].sleepMode = RigidbodySleepMode2D.StartAwake;
            }
        }
    }
}
