/*
 * Attached to each on-screen button and to the drag surface, this script routes press, click and
 * drag events, by its GameObject's name, to the vehicle, level and camera controllers. Pressing a
 * button sets the shared GUIButtonUsed flag; releasing it only sets toggleUsed, and LateUpdate
 * clears the flag afterwards. Drags on DragScreen move the camera only when neither joystick nor
 * button is in use, no task message is showing, and the level is running.
 */
using UnityEngine;

public class CCGUIButton : MonoBehaviour {

	private static Vector2 startPosition;
    private bool toggleUsed;
    private int toggleUsedCounter;

	// Use this for initialization
	void Awake () {

	}
	
	// Use this for initialization
	void Start () {

	}

    void LateUpdate()
    {

        // Clearing here, in the frame after the release, means a drag in the same frame as a
        // button release is still blocked.
        if (toggleUsed)
        {
            CCGUI.Instance().GUIButtonUsed = false;
            toggleUsed = false;
        }

    }

	void OnDrag (Vector2 delta) {      
		// Requires this object's name to be DragScreen, so drags on other buttons never move the
		// camera.
		if( CCGUI.Instance().GUIused == false && CCGUI.Instance().GUIButtonUsed == false && this.name.Equals("DragScreen")  && CCTaskManager.Instance().isShowingMessage == false && CCLevelController.Instance().levelState == LevelState.RUNNING) {	
            CCCamera.Instance().DeltaFollowPoint(delta);
            CCGUI.Instance().GUIDrag = true;
        }
	}

	private void OnClick(){      
		// Clicks are ignored while a task message is showing or the level is not running; other
		// names fall through to do nothing.
		if( CCTaskManager.Instance().isShowingMessage == false && CCLevelController.Instance().levelState == LevelState.RUNNING) {	
			switch (this.name) {
                case "Pause":
                    CCLevelController.Instance().MakePause(true);
                break;
                case "Grab":
                    CCVehicleController.Instance().Grab ();
                    break;
                case "Remove":
                    CCVehicleController.Instance().RemoveCurrentVehicle ();
                    break;
                case "Next":
                    CCVehicleController.Instance().NextVehicle ();                    
                break;
                default:
                    break;
            }           
        }
	}

	private void OnPress (bool isDown) {

		// DragScreen never sets GUIButtonUsed; pressing or releasing it clears the flag and copies
		// its state into GUIDrag.
		if(this.name != "DragScreen"){
            if (isDown)
            {
                CCGUI.Instance().GUIButtonUsed = true;
            }
            else
            {
                toggleUsed = true;
            }
			
		}else{
            CCGUI.Instance().GUIDrag = isDown;
            CCGUI.Instance().GUIButtonUsed = false;            
		}

		// Press and release both go through here with no level-state check, so each held control
		// gets true on press and false on release; Left and Right map to Backward and Forward.
		switch (this.name) {
			case "Left":
				CCVehicleController.Instance().Backward(isDown);							
			break;
			case "Right":
				CCVehicleController.Instance().Forward(isDown);				
			break;
			case "Drag":
				CCVehicleController.Instance().Drag(isDown);				
			break;
			case "Release":
				CCVehicleController.Instance().Release(isDown);				
			break;
            case "Grab":
                // Grab receives both this press/release call and the click call from OnClick.
                CCVehicleController.Instance().Grab(isDown);
                break;
			default:
			break;
		}
	}
}
