/*
 * Gives this object's renderer its own copy of the shared material with the chosen render queue,
 * and destroys that copy on destroy.
 */
using UnityEngine;

public class SetRenderQueue : MonoBehaviour {
	
	public int renderQueue = 5000;

	private Material mMat;

	// Use this for initialization
	void Start () {
		Renderer ren = GetComponent<Renderer>();
		
		if (ren == null){
			ParticleSystem ps = GetComponent<ParticleSystem>();
			
			if (ps != null) ren = ps.GetComponent<Renderer>();
		}
		
		if (ren != null){
			// Copying leaves other objects that share the material unaffected.
			mMat = new Material(ren.sharedMaterial);
			mMat.renderQueue = renderQueue;
			ren.material = mMat;
		}
	}

	void OnDestroy()
	{
		if (mMat != null) Destroy(mMat);
	}
}
