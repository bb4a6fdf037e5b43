using UnityEngine;

public class ClickSound : MonoBehaviour {

	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    void OnClick()
    {

        // Click sounds obey the sound setting; music is handled separately.
        if (GameManager.Instance.useSound)
        {
            SoundManager.Instance().PlayAudio("Click");
        }
    }

}
