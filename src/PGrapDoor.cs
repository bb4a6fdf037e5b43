/*
 * Slides a door body sideways: it opens toward start x plus width while the button flag from
 * OnButton is true, and closes back to start x otherwise. Each FixedUpdate sets the target from
 * the button and moves the body a fraction Time.deltaTime * speedFactor of the remaining distance,
 * so motion slows near the target.
 */
using UnityEngine;

public class PGrapDoor : MonoBehaviour, IButton
{

    public enum GrapDoorState
    {
        CLOSE = 1,
        OPEN = 2,
        WAIT = 3
    };

    [SerializeField]
    [PreFabOverrideAttribute]
    private float width;


    public GameObject elevator;

    public bool automatic;
    private float closedX;
    private float openX;

    private bool button;
    /// <summary>
    /// Every physics step overwrites this with CLOSE or OPEN from the button flag.
    /// </summary>
    private GrapDoorState grapDoorState = GrapDoorState.WAIT;

    public void OnButton(bool pDown)
    {
        button = pDown;
    }

    public float speedFactor = 1.0f;

    void Awake()
    {
        grapDoorState = GrapDoorState.CLOSE;

        // Closed is the starting x, open is the starting x plus width.
        closedX = elevator.GetComponent<Rigidbody2D>().transform.position.x;
        openX = elevator.GetComponent<Rigidbody2D>().transform.position.x + width;

    }

    // Use this for initialization
    void Start()
    {


    }

    void FixedUpdate()
    {



        if (!button)
        {
            grapDoorState = GrapDoorState.CLOSE;
        }
        else
        {
            grapDoorState = GrapDoorState.OPEN;
        }

        // Starts from the current position so only x changes; y and z stay where they are.
        Vector3 goalPosition = elevator.GetComponent<Rigidbody2D>().transform.position;

        switch (grapDoorState)
        {
            case GrapDoorState.WAIT:
                break;
            case GrapDoorState.CLOSE:

                goalPosition.x = closedX;

                break;
            case GrapDoorState.OPEN:
                
                goalPosition.x = openX;

                break;

            default:

                break;

        }

        Vector3 newPosition = elevator.GetComponent<Rigidbody2D>().transform.position;

        // Example: with speedFactor 1, a 0.02 s step and 2 units to go, it moves 0.04 this step
        // and less on each later step. Lerp clamps t to 1, so a product of 1 or more reaches the
        // target at once.
        newPosition = Vector3.Lerp(newPosition, goalPosition, Time.deltaTime * speedFactor);


        elevator.GetComponent<Rigidbody2D>().MovePosition(newPosition);




    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        // Drawn half a unit above the object to show the width of the open travel.
        Gizmos.DrawLine(transform.position + Vector3.up * 0.5f, transform.position + Vector3.right * width + Vector3.up * 0.5f);
    }

}
