using UnityEngine;

public class StarCount : MonoBehaviour {

    public UILabel starNumber;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
