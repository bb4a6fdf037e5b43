/*
 * Shows its first child button only while its vehicle is not the current one, and on click makes
 * that vehicle current unless GUI use, a message or the level state blocks it.
 */
using UnityEngine;

public class VehicleSelect : MonoBehaviour {
	
	public CCVehicle vehicle;
	
	GameObject vehicleButton;
	
	// Use this for initialization
	void Awake () {
		// The button must be the first child.
		vehicleButton = transform.GetChild (0).gameObject;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
		// The activeSelf checks avoid calling SetActive every frame.
		if (CCVehicleController.Instance().GetCurrentVehicle() == vehicle && vehicleButton.activeSelf) {
			vehicleButton.SetActive (false);	
		}
	
		if (CCVehicleController.Instance().GetCurrentVehicle() != vehicle && !vehicleButton.activeSelf) {
			vehicleButton.SetActive (true);	
		}
	}
	
	public void VehicleClick() {
		// Selection is allowed only while the level waits for start.
		if (!CCGUI.Instance().GUIused && !CCGUI.Instance().GUIButtonUsed && !CCTaskManager.Instance().isShowingMessage && CCLevelController.Instance().levelState == LevelState.WAITFORSTART) {
			CCVehicleController.Instance().SetVehicle(vehicle);
		}
	}
	
}
