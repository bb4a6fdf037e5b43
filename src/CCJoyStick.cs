using UnityEngine;

public class CCJoyStick : MonoBehaviour {

	public UISprite button;
	private UISprite thisSprite;

	void Awake(){
		thisSprite = GetComponent<UISprite>();
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnPress(bool isDown){
		Debug.Log(isDown);
	}
}
