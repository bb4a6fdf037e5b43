/*
 * One trigger exists per water segment, created by Water2D with its index. A rigidbody entering
 * turns its mass-weighted velocity into a splash on that node. While it stays, each buoyancy node
 * gets at most one upward force per physics step, until its own FixedUpdate resets the flag.
 */
using UnityEngine;

public class Water2DTrigger : MonoBehaviour {

    public int triggerIndex;

    void OnTriggerEnter2D(Collider2D Hit) {
        if (Hit.GetComponent<Rigidbody2D>() != null) {
            // Calculate splash force
            float force = Hit.GetComponent<Rigidbody2D>().velocity.y * Hit.GetComponent<Rigidbody2D>().mass / 300.0f
                + Hit.GetComponent<Rigidbody2D>().velocity.x * Hit.GetComponent<Rigidbody2D>().mass / 300.0f;
            // Both velocity components add with weight mass / 300, so mass 3 falling at -10 with
            // no sideways speed gives -0.1, pushing the node down.
            transform.parent.GetComponent<Water2D>().makeSplash(triggerIndex, force);

			Water2DBuoyancyNode tempNode = Hit.gameObject.GetComponent<Water2DBuoyancyNode> ();
			if(tempNode != null) {
				tempNode.triggerNumber = triggerIndex;
			}

        }
    }

	void OnTriggerStay2D(Collider2D Hit) {
		if (Hit.GetComponent<Rigidbody2D>() != null) {

			Water2DBuoyancyNode tempNode = Hit.gameObject.GetComponent<Water2DBuoyancyNode>();
			if(tempNode != null) {


                // Force grows with how far the object sits below this trigger's origin, which
                // follows the surface node, plus sinkDepth.
                float heightTrigger = this.gameObject.transform.position.y - Hit.gameObject.transform.position.y  + tempNode.sinkDepth;
                Vector3 upVektor = transform.up * tempNode.upForce;
                upVektor *= heightTrigger;

				if(tempNode.canAddForce) {
					tempNode.canAddForce = false;
					Hit.GetComponent<Rigidbody2D>().AddForce( upVektor, ForceMode2D.Force);

				}
			}
		}
	}

	void OnTriggerExit2D(Collider2D Hit) {
        if (Hit.GetComponent<Rigidbody2D>() != null) {
			Water2DBuoyancyNode tempNode = Hit.gameObject.GetComponent<Water2DBuoyancyNode> ();
			if(tempNode != null) {
			}
		}
    }
}
