/*
 * Relays 2D trigger enter, exit and stay events from this object to the ITrigger component on the
 * assigned object, dropping any event whose other collider is tagged "Anchor".
 */
using UnityEngine;

public class CollisionHelperGameObject : MonoBehaviour {
 	
	public GameObject vehicle;
	
	private ITrigger triggerReceiver;
	
	// Use this for initialization
	void Awake () {
		triggerReceiver = vehicle.GetComponent (typeof(ITrigger)) as ITrigger;
	}

	void OnTriggerEnter2D(Collider2D coll) {
		// The same tag check guards all three relays, so anchor colliders never reach the
		// receiver.
		if (coll.gameObject.tag != "Anchor") {
            triggerReceiver.OnTriggerEnter2D (coll);
        }
    }

    void OnTriggerExit2D(Collider2D coll) {
		if (coll.gameObject.tag != "Anchor") {
            triggerReceiver.OnTriggerExit2D (coll);
		}
	}

	void OnTriggerStay2D(Collider2D coll) {
		if (coll.gameObject.tag != "Anchor") {
			triggerReceiver.OnTriggerStay2D (coll);
		}
	}
}
