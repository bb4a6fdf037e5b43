using UnityEngine;

public class LineRendererHelper : MonoBehaviour {	

	private LineRenderer lineRenderer;
	
	/// <summary>
	/// Needs at least two entries; only the first two are used, as the line's ends, each frame.
	/// </summary>
	public Transform[] positions;
	
	// Use this for initialization
	void Awake () {
		lineRenderer = GetComponent<LineRenderer>();
		lineRenderer.SetVertexCount(2);
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		UpdateLines ();
	}
	
	void UpdateLines() {
		lineRenderer.SetPosition(0, positions[0].position);
		lineRenderer.SetPosition(1, positions[1].position);
	}	
}
