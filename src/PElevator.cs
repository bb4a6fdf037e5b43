/*
 * Moves a separate elevator body vertically between two heights through its Rigidbody2D in
 * FixedUpdate. Awake turns the signed height into a lower bound startHeight and an upper bound
 * endHeight around the body's placed y, and picks the first direction. AUTOMATIC shuttles with a
 * pause at each end. UPNDOWN shuttles only while the button flag set by OnButton is true.
 * ONEDIRECTION moves away from the placed position while the button is held and back when it is
 * released. WaitUp and WaitDown flip the direction after waitingTime, and a child Signal shows
 * whether the elevator is active.
 */
using UnityEngine;
using System.Collections;

public class PElevator : MonoBehaviour, IButton {

    public enum ElevatorType
    {
        AUTOMATIC = 0,
        ONEDIRECTION = 1,
        UPNDOWN = 2
    };


    public enum ElevatorState
    {
        UP = 1,
        DOWN = 2,
        WAIT = 3
    };

    [PreFabOverrideAttribute]
    public ElevatorType elevatorType = ElevatorType.AUTOMATIC;

    [PreFabOverrideAttribute]
    [SerializeField]
    private float height;


    public GameObject elevator;

    public bool automatic;
    private float startHeight;
    private float endHeight;

    private bool button;
    private Signal signal;

    /// <summary>
    /// Current direction; WAIT means stopped until a coroutine sets the next direction.
    /// </summary>
    private ElevatorState elevatorState = ElevatorState.UP;

    /// <summary>
    /// Only stores the flag; FixedUpdate reads it on the next physics step.
    /// </summary>
    public void OnButton(bool pDown)
    {
        button = pDown;
    }

    /// <summary>
    /// Seconds spent stopped at each end before reversing, in AUTOMATIC and UPNDOWN.
    /// </summary>
    public float waitingTime = 2.0f;
    /// <summary>
    /// Travel in units per second, because each step multiplies it by Time.deltaTime. Example: 1.0
    /// with a 0.02 s physics step moves 0.02 units per step.
    /// </summary>
    public float speedFactor = 1.0f;

    void Awake()
    {
        // Example: with y = 2 and height 3, start is 2, end is 5, and the first move is up. With
        // height -3, start is -1, end is 2, and the first move is down. startHeight is therefore
        // always the lower bound; a height of 0 makes both bounds equal.
        if (height > 0)
        {
            elevatorState = ElevatorState.UP;
            startHeight = elevator.GetComponent<Rigidbody2D>().transform.position.y;
            endHeight = elevator.GetComponent<Rigidbody2D>().transform.position.y + height;


        }
        if (height <= 0)
        {
            elevatorState = ElevatorState.DOWN;
            endHeight = elevator.GetComponent<Rigidbody2D>().transform.position.y;
            startHeight = elevator.GetComponent<Rigidbody2D>().transform.position.y + height;
        }
        // Each of the three types calls SetSignal in FixedUpdate, so a Signal must exist on this
        // object or a child.
        signal = this.gameObject.GetComponentInChildren<Signal>();

    }

    public void OnPlatform(int pPlatformID, bool pActive)
    {
    }

    // Use this for initialization
    void Start () {


	}
	
	void FixedUpdate () {
        switch (elevatorType)
        {
            case ElevatorType.AUTOMATIC:

                // An automatic elevator reports active on every step, whether it is moving or
                // waiting.
                signal.SetSignal(true);
                
			switch(elevatorState)
			{
			case ElevatorState.UP:

                     // The next position is computed before moving, so an overshoot can be clamped
                     // to endHeight instead of passing it.
                     Vector3 upPosition = elevator.GetComponent<Rigidbody2D>().transform.position + Vector3.up * Time.deltaTime * speedFactor;
                    if (upPosition.y > endHeight)
				{
                    Vector3 endPosition = elevator.GetComponent<Rigidbody2D>().transform.position;
                    
                    endPosition.y = endHeight;
                    elevator.GetComponent<Rigidbody2D>().MovePosition(endPosition);
                    // Setting WAIT before starting the coroutine stops further movement and keeps
                    // this branch from starting a second coroutine on the next step.
                    elevatorState = ElevatorState.WAIT;

					StartCoroutine(WaitUp());

				}
				else
				{
					elevator.GetComponent<Rigidbody2D>().MovePosition(upPosition);
				}
				break;
			case ElevatorState.DOWN:
                Vector3 downPosition = elevator.GetComponent<Rigidbody2D>().transform.position - Vector3.up * Time.deltaTime * speedFactor;
                if (downPosition.y < startHeight)
				{

                    Vector3 startPosition = elevator.GetComponent<Rigidbody2D>().transform.position;
                    
                    startPosition.y = startHeight;

                    elevator.GetComponent<Rigidbody2D>().MovePosition(startPosition);
                    elevatorState = ElevatorState.WAIT;

					StartCoroutine(WaitDown());

				}
				else
				{
					elevator.GetComponent<Rigidbody2D>().MovePosition(downPosition);

				}

				break;	

				// WAIT lands here: the body stays where it is until WaitUp or WaitDown changes the
				// state.
				default:

				break;
			}
    	
                break;

            case ElevatorType.UPNDOWN:

                // Motion and signal follow the button, but a wait coroutine already running still
                // flips the direction after release. The elevator then resumes the other way when
                // pressed again.
                if (button)
                {
                    signal.SetSignal(true);
                    switch (elevatorState)
                    {
                        case ElevatorState.UP:
                            // This mode moves first and then checks the body's position against
                            // endHeight. Past the limit, a second MovePosition requests endHeight
                            // and the wait starts.
                            elevator.GetComponent<Rigidbody2D>().MovePosition(elevator.GetComponent<Rigidbody2D>().transform.position + Vector3.up * Time.deltaTime * speedFactor);

                            if (elevator.GetComponent<Rigidbody2D>().transform.position.y > endHeight)
                            {
                                Vector3 endPosition = elevator.GetComponent<Rigidbody2D>().transform.position;

                                endPosition.y = endHeight;
                                elevator.GetComponent<Rigidbody2D>().MovePosition(endPosition);
                                elevatorState = ElevatorState.WAIT;

                                StartCoroutine(WaitUp());

                            }
                            break;
                        case ElevatorState.DOWN:
                            elevator.GetComponent<Rigidbody2D>().MovePosition(elevator.GetComponent<Rigidbody2D>().transform.position - Vector3.up * Time.deltaTime * speedFactor);

                            if (elevator.GetComponent<Rigidbody2D>().transform.position.y < startHeight)
                            {

                                Vector3 startPosition = elevator.GetComponent<Rigidbody2D>().transform.position;

                                startPosition.y = startHeight;

                                elevator.GetComponent<Rigidbody2D>().MovePosition(startPosition);
                                elevatorState = ElevatorState.WAIT;

                                StartCoroutine(WaitDown());

                            }
                            break;

                        default:

                            break;
                    }
                }
                else
                {
                    signal.SetSignal(false);
                }


                break;

            case ElevatorType.ONEDIRECTION:

                // The direction comes from the button and the sign of height, so pressing moves
                // away from the placed position and releasing moves back. With height 3, pressing
                // goes up to endHeight; with height -3, pressing goes down to startHeight.
                if (height > 0)
                {
                    if (button)
                    {
                        elevatorState = ElevatorState.UP;
                    }
                    else
                    {
                        elevatorState = ElevatorState.DOWN;
                    }
                }
                else
                {
                    if (button)
                    {
                        elevatorState = ElevatorState.DOWN;
                    }
                    else
                    {
                        elevatorState = ElevatorState.UP;
                    }
                }

                switch (elevatorState)
                {
                    case ElevatorState.UP:
                        Vector3 upPosition = elevator.GetComponent<Rigidbody2D>().transform.position + Vector3.up * Time.deltaTime * speedFactor;
                        // This mode has no WAIT or coroutine. At the limit the body is placed at
                        // endHeight on each step and the signal reads false until the direction
                        // changes.
                        if (upPosition.y < endHeight)
                        {
                            signal.SetSignal(true);
                            elevator.GetComponent<Rigidbody2D>().MovePosition(upPosition);
                        }
                        else
                        {

                            Vector3 endPosition = elevator.GetComponent<Rigidbody2D>().transform.position;

                            endPosition.y = endHeight;
                            elevator.GetComponent<Rigidbody2D>().MovePosition(endPosition);

                            signal.SetSignal(false);

                        }
                        break;
                    case ElevatorState.DOWN:
                        Vector3 downPosition = elevator.GetComponent<Rigidbody2D>().transform.position - Vector3.up * Time.deltaTime * speedFactor;
                        // Mirrors the upward case: it moves while above startHeight, and otherwise
                        // holds at startHeight with the signal off.
                        if (downPosition.y > startHeight)
                        {
                            signal.SetSignal(true);
                            elevator.GetComponent<Rigidbody2D>().MovePosition(downPosition);

                        }
                        else
                        {
                            Vector3 startPosition = elevator.GetComponent<Rigidbody2D>().transform.position;

                            startPosition.y = startHeight;

                            elevator.GetComponent<Rigidbody2D>().MovePosition(startPosition);
                            signal.SetSignal(false);

                        }

                        break;

                    default:

                        break;
                }

                break;

            default:
                break;
        }
	
	}

    /// <summary>
    /// Draws the travel from this object's position by the signed height; the real bounds come from
    /// the elevator body's position in Awake.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawLine(transform.position, transform.position + Vector3.up * height);
    }

	/// <summary>
	/// Started only on reaching endHeight; after waitingTime it turns the elevator downward.
	/// </summary>
	IEnumerator WaitUp()
	{
		yield return new WaitForSeconds(waitingTime);
		elevatorState	= ElevatorState.DOWN;
	}

	/// <summary>
	/// Started only on reaching startHeight; after waitingTime it turns the elevator upward.
	/// </summary>
	IEnumerator WaitDown()
	{
		yield return new WaitForSeconds(waitingTime);
		elevatorState	= ElevatorState.UP;
	}
}
