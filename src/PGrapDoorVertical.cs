/*
 * Slides a door body vertically: it rises to start y plus width while the button flag from
 * OnButton is true, and returns to start y otherwise. Each FixedUpdate also sets a child Signal
 * from the button. It then moves the body a fraction Time.deltaTime * speedFactor of the remaining
 * distance, so motion slows near the target.
 */
using UnityEngine;

public class PGrapDoorVertical : MonoBehaviour, IButton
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
    /// <summary>
    /// The body's y at Awake is the closed height; endHeight adds width, which may be negative to
    /// open downward.
    /// </summary>
    private float startHeight;
    private float endHeight;

    private bool button;
    private GrapDoorState grapDoorState = GrapDoorState.WAIT;
    private Signal signal;

    public void OnButton(bool pDown)
    {
        button = pDown;
    }

    public float speedFactor = 1.0f;

    void Awake()
    {
        grapDoorState = GrapDoorState.CLOSE;

        startHeight = elevator.GetComponent<Rigidbody2D>().transform.position.y;
        endHeight = elevator.GetComponent<Rigidbody2D>().transform.position.y + width;
        // FixedUpdate calls SetSignal on every step, so a Signal must exist on this object or a
        // child.
        signal = this.gameObject.GetComponentInChildren<Signal>();
    }

    // Use this for initialization
    void Start()
    {


    }

    void FixedUpdate()
    {



        // The signal follows the button directly, even while the door is still moving.
        if (!button)
        {
            signal.SetSignal(false);
            grapDoorState = GrapDoorState.CLOSE;
        }
        else
        {
            signal.SetSignal(true);
            grapDoorState = GrapDoorState.OPEN;
        }

        Vector3 goalPosition = elevator.GetComponent<Rigidbody2D>().transform.position;

        switch (grapDoorState)
        {
            case GrapDoorState.WAIT:
                break;
            case GrapDoorState.CLOSE:

                goalPosition.y = startHeight;

                break;
            case GrapDoorState.OPEN:

                goalPosition.y = endHeight;

                break;

            default:

                break;

        }

        Vector3 newPosition = elevator.GetComponent<Rigidbody2D>().transform.position;

        // Lerp clamps t to 1, so when speedFactor * deltaTime reaches 1 the door jumps straight to
        // its target.
        newPosition = Vector3.Lerp(newPosition, goalPosition, Time.deltaTime * speedFactor);


        elevator.GetComponent<Rigidbody2D>().MovePosition(newPosition);




    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawLine(transform.position, transform.position + Vector3.up * width);
    }

}
