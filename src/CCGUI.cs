/*
 * Holds the on-screen vehicle controls, switches them to match a GUIConfiguration, and each frame
 * forwards the digital joystick to the current vehicle. SetGUI switches every control object and
 * the D-pad axes; RemoveGUI hides only the buttons and leaves the arrows and axis settings as they
 * were. setGrabVisible acts only when the current vehicle's configuration allows grab and the
 * camera is snapped, and setGrabColor swaps the grab sprite between two images. GUIused, GUIDrag
 * and GUIButtonUsed are flags read by the button script to keep camera drags apart from control
 * input.
 */
using System;
using UnityEngine;

/// <summary>
/// One flag per control group; SetGUI shows each group whose flag is true and hides the rest.
/// </summary>
[Serializable]
public class GUIConfiguration{
	
	public bool drag;
	public bool release;
	public bool backwards;
	public bool forewards;
	public bool joystickDigital;
	public bool jsLeftRight;
	public bool jsUpDown;
	public bool grab;
	public bool remove;
}


public class CCGUI : MonoBehaviour {

    /// <summary>
    /// Set in Awake to the latest instance; Instance() returns null before that.
    /// </summary>
    public static CCGUI _instance = null;
	
	

	public UIWidget controls;
	
	public GameObject drag;
	public GameObject release;
	
	public GameObject backwards;
	public GameObject forewards;
	
	public GameObject joystickDigital;
	public GameObject jsLeftGO;
	public GameObject jsRightGO;
	public GameObject jsDownGO;
	public GameObject jsUpGO;
	
	public GameObject remove;

	public VCDPadWithButtons vdc;
	
	public GameObject grab;

	public bool GUIused;
    public bool GUIDrag;
    public bool GUIButtonUsed;


    private UISprite grabSprite;


	public static CCGUI Instance(){
		return _instance;
	}

	// Use this for initialization
	void Awake () {
        _instance = this;
		// The sprite is looked up once here, and setGrabColor relies on it.
		grabSprite = grab.GetComponent<UISprite>();
	}
	
	public void SetGUI(GUIConfiguration guiConfig) {

		if (guiConfig.backwards) {
			backwards.SetActive (true);			
		} else {
			backwards.SetActive(false);
		}
		
		if (guiConfig.forewards ) {
			forewards.SetActive (true);			
		} else {
			forewards.SetActive(false);
		}
		
		if (guiConfig.drag ) {
			drag.SetActive (true);
		} else {
			drag.SetActive(false);
		}
		
		if (guiConfig.release ) {
			release.SetActive (true);		
		} else {
			release.SetActive(false);
		}
		
		if (guiConfig.joystickDigital ) {
			joystickDigital.SetActive (true);			
		} else {
			joystickDigital.SetActive(false);
		}

		if (guiConfig.grab) {
			grab.SetActive (true);			
		} else {
			grab.SetActive(false);
		}

		if (guiConfig.remove ) {
			remove.SetActive (true);		
		} else {
			remove.SetActive(false);
		}

		
		// The left and right arrows and the D-pad's X axis are switched together; the Y axis
		// follows jsUpDown the same way.
		if (guiConfig.jsLeftRight == true) {
			jsLeftGO.SetActive(true);
			jsRightGO.SetActive(true);
			vdc.XAxisEnabled=true;
		} else {
			jsLeftGO.SetActive(false);
			jsRightGO.SetActive(false);			
			vdc.XAxisEnabled=false;
		}

		if (guiConfig.jsUpDown == true) {
			jsUpGO.SetActive(true);
			jsDownGO.SetActive(true);		
			vdc.YAxisEnabled=true;
		} else {
			jsUpGO.SetActive(false);
			jsDownGO.SetActive(false);		
			vdc.YAxisEnabled=false;
		}

	}

	public void SetGUIVisibilty(bool pActive) {
		if (pActive == true) {
			// Changes only the widget's alpha, so the controls stay active while they are
			// invisible.
			controls.alpha = 1.0f;
		}
		else {
			controls.alpha = 0.0f;			
		}
	}

	public void RemoveGUI(){
		// The joystick arrow objects and vdc axis flags are not touched here.
		backwards.SetActive (false);
		forewards.SetActive(false);
		drag.SetActive (false);
		release.SetActive(false);
		joystickDigital.SetActive(false);
		grab.SetActive(false);
		remove.SetActive(false);		
	}

	public void setGrabVisible(bool pVisible){
		if(CCVehicleController.Instance().getCurrentGUIConfiguration().grab && CCCamera.Instance().snappedToVehicle){
			// The activeSelf checks skip SetActive when the state already matches, since both
			// crane vehicles call this on every FixedUpdate.
			if(pVisible && !grab.activeSelf){
				grab.SetActive (true);
			}
			if(!pVisible && grab.activeSelf){
				grab.SetActive (false);				
			}
		}
	}

	public void setGrabColor(bool pRelease){
		if(pRelease){
			// True shows the release image while a load is held; false shows the plain grab image.
			grabSprite.spriteName="Grab_Release";
		}
        else
        {
            grabSprite.spriteName = "Grab";
        }
	}

	// Update is called once per frame
	void Update () {
		//input joytick digital
		VCAnalogJoystickBase joystick = VCAnalogJoystickBase.GetInstance("bla");
		// The D-pad decides which directions are held, while the analog joystick's AxisX or AxisY
		// is passed along as the amount.
		VCDPadBase dPad = VCDPadBase.GetInstance("JoystickDigital");
        // Input is forwarded only while the level is running; otherwise GUIused and the last
        // direction states stay as they were.
        if (dPad && CCLevelController.Instance().levelState == LevelState.RUNNING)
        {
		    bool inputUsed = false;
		    if(dPad.Left)
            {
                CCVehicleController.Instance().Left(true, joystick.AxisX);
                inputUsed = true;
            }
		    else
            {
                // Every direction not held is sent as false with amount 0, so letting go of the
                // pad stops that input on the next frame.
                CCVehicleController.Instance().Left(false,0f);
            }
		    if(dPad.Right)
            {
                CCVehicleController.Instance().Right(true, joystick.AxisX);
                inputUsed = true;
            }
		    else
            {
                CCVehicleController.Instance().Right(false,0f);
            }
		    if(dPad.Up)
            {
                CCVehicleController.Instance().Up(true,joystick.AxisY);
                inputUsed = true;
            }
		    else
            {
                CCVehicleController.Instance().Up(false,0f);
            }
		    if(dPad.Down)
            {
                CCVehicleController.Instance().Down(true,joystick.AxisY);
                inputUsed = true;
            }
		    else
            {
                CCVehicleController.Instance().Down(false,0f);
            }

		    // True while any direction is held; OnDrag in CCGUIButton checks it so the camera does
		    // not move during joystick use.
		    GUIused=inputUsed;
        }
	}
}
