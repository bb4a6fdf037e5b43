using UnityEngine;

public class Water2DBuoyancyNode : MonoBehaviour {

	// Base drag of rigidbody
	[HideInInspector]
	public float drag;

    public float sinkDepth;
	[HideInInspector]
	public int triggerNumber = -1;

	public int buoyancyDragAdd = 10;

	public float upForce = 15.0f;
	[HideInInspector]
	public bool canAddForce = true;

	// Use this for initialization
	void Awake () {
		// The base drag is read once here. Any later change to the rigidbody's drag is overwritten
		// when it leaves the water.
		drag = GetComponent<Rigidbody2D> ().drag;
	}

	void FixedUpdate () {
		// Re-armed every physics step, so only the first overlapping trigger applies up-force per
		// step.
		canAddForce = true;
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}
}
