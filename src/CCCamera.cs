/*
 * Moves the camera every LateUpdate toward one of two targets: the followed transform while
 * snappedToVehicle is true, or a free point the player drags when it is false.
 * SetFollowPoint(CCVehicle) sets the snap. DeltaFollowPoint first calls RemoveFollowPoint, which
 * copies the followed position into the free point, drops the snap, clears the GUI and disables
 * the current vehicle. Both modes ease in with a lerp factor of smoothDeltaTime*3, then keep the
 * view inside the rectangle read in Awake from the ScreenBounds object.
 */
using UnityEngine;

public class CCCamera : MonoBehaviour
{
    private ScreenBounds screenBounds;

    public Transform followPoint;
    public Vector3 followFreePoint;
    /// <summary>
    /// Holds the most recently awakened camera; Instance() returns it, and it is null until some
    /// Awake has run.
    /// </summary>
    public static CCCamera _instance = null;

    /// <summary>
    /// When true, LateUpdate follows followPoint at the vehicle's cameraDistance depth and clamps
    /// the camera itself. When false, it eases toward followFreePoint at z -10 and clamps that
    /// point instead.
    /// </summary>
    public bool snappedToVehicle;

	public static CCCamera Instance(){
		return _instance;		
	}


    // Use this for initialization
    void Awake()
    {
        _instance = this;
        Camera.main.transparencySortMode = TransparencySortMode.Orthographic;
        // The bounds object is looked up by its GameObject name; if no object has that name, Find
        // returns null and this line throws.
        screenBounds = GameObject.Find("02_ScreenBounds").GetComponent<ScreenBounds>();
    }

    // Use this for initialization
    void Start()
    {

    }

    public void DeltaFollowPoint(Vector2 delta)
    {
        // Any drag first detaches the camera from a snapped vehicle, so the free point starts
        // where the vehicle's follow point was.
        RemoveFollowPoint();

		// Subtracting moves the view against the finger. The IOS store halves the step: a delta of
		// (20,0) at smoothDeltaTime 0.02 moves the point by -0.2 in x, instead of -0.4.
		if(GameManager.Instance.store==STORE.IOS){			
		    followFreePoint -= (Vector3)delta * Time.smoothDeltaTime * 0.5f;
		}else{
			followFreePoint -= (Vector3)delta * Time.smoothDeltaTime * 1f;
		}
	}

    public void RemoveFollowPoint()
    {
        // Does nothing unless snapped, so a run of drags clears the GUI and disables the vehicle
        // only once.
        if (snappedToVehicle)
        {
            followFreePoint = followPoint.position;
            snappedToVehicle = false;
            CCGUI.Instance().RemoveGUI();
            CCVehicleController.Instance().DisableCurrentVehicle();
        }
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (snappedToVehicle)
        {
            // At smoothDeltaTime 0.02 the factor is 0.06, so the camera closes about 6% of the gap
            // each frame. Depth comes from the current vehicle, so GetCurrentVehicle must return a
            // vehicle while snapped.
            transform.position = Vector3.Lerp(transform.position, new Vector3(followPoint.position.x, followPoint.position.y, CCVehicleController.Instance().GetCurrentVehicle().cameraDistance), Time.smoothDeltaTime * 3f);
            CheckScreenBounds();
        }
        else
        {
            transform.position = Vector3.Lerp(transform.position, new Vector3(followFreePoint.x, followFreePoint.y, -10), Time.smoothDeltaTime * 3f);
            CheckScreenBoundsFree();
        }
    }

    public void SetFollowPointLastVehicle()
    {
        //set the followpoint to the last Vehicle.
        SetFollowPoint(CCVehicleController.Instance().GetCurrentVehicle());
    }

    public void SetFollowPoint(CCVehicle pVehicle)
    {
        snappedToVehicle = true;

        followPoint = pVehicle.followPoint;
    }

    /// <summary>
    /// This overload, and the goal and Transform overloads, change only followPoint and leave
    /// snappedToVehicle as it is.
    /// </summary>
    public void SetFollowPoint(CCLoad pLoad)
    {
        followPoint = pLoad.transform;
    }

    public void SetFollowPoint(CCGoal pGoal)
    {
        followPoint = pGoal.transform;
    }
  	public void SetFollowPoint(Transform pTransform)
    {
		// If the transform carries a TransformHelper with myTransform set, that transform is
		// followed instead of the one passed in.
		TransformHelper helper = pTransform.gameObject.GetComponent<TransformHelper>();
		if(helper!=null && helper.myTransform !=null){
			followPoint = helper.myTransform;		
		}else{
			followPoint = pTransform;
		}
    }
    /// <summary>
    /// realleftTop holds the minimum x and maximum y, and realrightBottom the maximum x and minimum
    /// y; a point lying on an edge counts as inside.
    /// </summary>
    bool IsInBound(Vector3 pPosition)
    {
        bool isInBound = true;

        if (pPosition.x < screenBounds.realleftTop.x)
        {
            isInBound = false;
        }
        if (pPosition.x > screenBounds.realrightBottom.x)
        {
            isInBound = false;
        }
        if (pPosition.y < screenBounds.realrightBottom.y)
        {
            isInBound = false;
        }
        if (pPosition.y > screenBounds.realleftTop.y)
        {
            isInBound = false;
        }
        return isInBound;
    }

    /// <summary>
    /// Each axis is clamped on its own. With bounds x from -5 to 5, a camera at x 7 moves to x 5
    /// and keeps its y.
    /// </summary>
    private void CheckScreenBounds()
    {
        Vector3 pos = transform.position;
        if (transform.position.x < screenBounds.realleftTop.x)
        {
            pos.x = screenBounds.realleftTop.x;
        }
        if (transform.position.x > screenBounds.realrightBottom.x)
        {
            pos.x = screenBounds.realrightBottom.x;
        }
        if (transform.position.y < screenBounds.realrightBottom.y)
        {
            pos.y = screenBounds.realrightBottom.y;
        }
        if (transform.position.y > screenBounds.realleftTop.y)
        {
            pos.y = screenBounds.realleftTop.y;
        }

        transform.position = pos;
    }

    private void CheckScreenBoundsFree()
    {
        // Tests the camera's current position but writes the bound into the free point. Once the
        // camera passes an edge, its target is set onto that edge and the next lerp brings the
        // camera back in.
        Vector3 pos = followFreePoint;
        if (transform.position.x < screenBounds.realleftTop.x)
        {
            pos.x = screenBounds.realleftTop.x;
        }
        if (transform.position.x > screenBounds.realrightBottom.x)
        {
            pos.x = screenBounds.realrightBottom.x;
        }
        if (transform.position.y < screenBounds.realrightBottom.y)
        {
            pos.y = screenBounds.realrightBottom.y;
        }
        if (transform.position.y > screenBounds.realleftTop.y)
        {
            pos.y = screenBounds.realleftTop.y;
        }
        followFreePoint = pos;
    }
}
