/*
 * A pressure switch. Any 2D trigger contact marks it on, and each physics step passes that state
 * to the target's IButton and swaps the on and off sprites. If canBeDisabled is set, the step then
 * clears the flag, so the switch stays on only while contacts keep setting it again. The first
 * contact schedules ZoomIn and every exit schedules ZoomOut half a second later. Each one, when
 * enabled, disables the current vehicle and makes the camera follow the target, once only unless
 * alwaysZoom is set.
 */
using UnityEngine;

public class CCButton : MonoBehaviour, ITrigger {

    public GameObject target;
    private AudioSource buttonSound;
    public tk2dSprite on;
    public tk2dSprite off;
    bool isOn;

    [PreFabOverrideAttribute]
    public bool zoomToTarget = true;

    [PreFabOverrideAttribute]
    public bool zoomToTargetOut;

    [PreFabOverrideAttribute]
    public bool alwaysZoom;

    [PreFabOverrideAttribute]
    public bool canBeDisabled = true;

    IButton targetButton;

    bool inSound = true;

    bool alreadyZoomed;
    bool alreadyZoomedOut;

    public void OnTriggerEnter2D(Collider2D coll)
    {

        // After FixedUpdate has cleared isOn, a new contact schedules ZoomIn again; alreadyZoomed
        // then decides whether it has any effect.
        if (!isOn)
        {
            
                Invoke("ZoomIn", 0.5f);
            
            
        }
        isOn = true;     
    }

    void ZoomIn()
    {
        
      
        // With alwaysZoom the flag is never set, so every scheduled ZoomIn takes effect.
        if (zoomToTarget && !alreadyZoomed)
        {
            if(!alwaysZoom) {
                alreadyZoomed = true;
            }
            

            CCVehicleController.Instance().DisableCurrentVehicle();

            CCCamera.Instance().SetFollowPoint(target.transform);
            
        }

        
    }

    void ZoomOut()
    {
       
        if (zoomToTargetOut && !alreadyZoomedOut)
        {
            if(!alwaysZoom) {
                alreadyZoomedOut = true;
            }
            
            CCVehicleController.Instance().DisableCurrentVehicle();
            CCCamera.Instance().SetFollowPoint(target.transform);

        }


    }
	
	public void OnTriggerExit2D(Collider2D coll) {
        // Scheduled on every exit; ZoomOut acts only if zoomToTargetOut is set and, without
        // alwaysZoom, only the first time.
        Invoke("ZoomOut", 0.5f);
        inSound = true;

    }

    public void OnTriggerStay2D(Collider2D coll)
    {
        isOn = true;

    }

    void Awake()
    {
        // The target must implement IButton; otherwise targetButton is null and FixedUpdate throws.
        targetButton = target.GetComponent(typeof(IButton)) as IButton;
        buttonSound = gameObject.GetComponent<AudioSource>();
    }

    void Start()
    {
     
    }

	void FixedUpdate() {
        // The target receives the state every step, so it sees false on any step where no contact
        // has set isOn since the last reset.
        targetButton.OnButton(isOn);

        if (isOn && !on.gameObject.activeSelf)
        {
            on.gameObject.SetActive(true);
        }

        if (isOn && off.gameObject.activeSelf)
        {
            off.gameObject.SetActive(false);
        }

        if (!isOn && on.gameObject.activeSelf)
        {
            on.gameObject.SetActive(false);
        }

        if (!isOn && !off.gameObject.activeSelf)
        {
            off.gameObject.SetActive(true);

        }

        // Without this reset, the switch latches on after its first contact.
        if (canBeDisabled)
        {
            isOn = false;
        }

    }

    void OnDrawGizmos()
    {     
        
        // Editor-only aid that draws a red line from the switch to its target.
        if (target)
        {
            
            Gizmos.color = Color.red;
            Gizmos.DrawLine(transform.position, target.transform.position);
        }
    }
}
