using UnityEngine;

public class AdFree : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        // Checked every frame. Once the object is inactive, Update stops, so it does not come back
        // on its own.
        if (!GameManager.Instance.useAds)
        {
            this.gameObject.SetActive(false);
        }
	}
}
