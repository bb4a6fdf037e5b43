using UnityEngine;

public class VehicleSelectFade : MonoBehaviour {

	public tk2dSprite fade;
	
	private float counter;
	
	// Use this for initialization
	void Awake () {
		fade = GetComponent<tk2dSprite>();
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		// counter rises 0.3 per second and wraps after about 3.3 s.
		counter += Time.smoothDeltaTime * 0.3f;
		
		if (counter > 1f) {
			counter = 0f;
		}
		
		fade.color = new Color(fade.color.r,fade.color.g,fade.color.b,1f - counter);
		// Over one cycle alpha drops from 1 to 0 and scale grows from 0.35 to about 1.02.
		fade.scale = new Vector2(0.35f + counter / 1.5f,0.35f + counter/ 1.5f);
		
	}
}
