/*
 * Moves a separate platform body horizontally between two x bounds through its Rigidbody2D in
 * FixedUpdate. Awake turns the signed height, used here as horizontal travel, into a smaller
 * startX and a larger endX around the body's placed x. UP in the shared state enum means toward
 * endX and DOWN toward startX. AUTOMATIC shuttles with a pause at each end, LEFTNRIGHT shuttles
 * only while the button flag from OnButton is true, and ONEDIRECTION moves away from the placed
 * position while the button is held. Steps follow this object's right axis, while the bounds
 * compare world x.
 */
using UnityEngine;
using System.Collections;

public class PPlattform : MonoBehaviour, IButton {

    public enum PlatformType
    {

        AUTOMATIC = 0,
        ONEDIRECTION = 1,
        LEFTNRIGHT = 2

    };


    public enum ElevatorState
    {
        UP = 1,
        DOWN = 2,
        WAIT = 3
    };

    [PreFabOverrideAttribute]
    public PlatformType platformType = PlatformType.AUTOMATIC;

    [SerializeField]
    [PreFabOverrideAttribute]
    private float height;


    public GameObject elevator;

    [PreFabOverrideAttribute]
    public bool automatic;
    /// <summary>
    /// startX is always the smaller bound and endX the larger, whatever the sign of height.
    /// </summary>
    private float startX;
    private float endX;
    private bool button;
    private Signal signal;
    
    /// <summary>
    /// UP moves toward endX and DOWN toward startX; WAIT stops the platform until a coroutine sets
    /// the next direction.
    /// </summary>
    private ElevatorState elevatorState = ElevatorState.UP;

    public void OnButton(bool pDown)
    {
        button = pDown;
    }


    /// <summary>
    /// Seconds stopped at each end in AUTOMATIC and LEFTNRIGHT. WaitForSeconds counts scaled time,
    /// so the wait stands still while the game is paused.
    /// </summary>
    public float waitingTime = 2.0f;
    /// <summary>
    /// Travel in units per second; each step adds this object's right axis times Time.deltaTime *
    /// speedFactor.
    /// </summary>
    public float speedFactor = 1.0f;

    void Awake()
    {
        // Example: with x = 4 and height 2, startX is 4, endX is 6, and the first move is toward
        // endX. With height -2, startX is 2, endX is 4, and the first move is toward startX.
        if (height > 0)
        {
            elevatorState = ElevatorState.UP;
            startX = elevator.transform.position.x;
            endX = elevator.transform.position.x + height;


        }
        if (height <= 0)
        {
            elevatorState = ElevatorState.DOWN;
            endX = elevator.transform.position.x;
            startX = elevator.transform.position.x + height;
        }
        // Each of the three types calls SetSignal in FixedUpdate, so a Signal must exist on this
        // object or a child.
        signal = this.gameObject.GetComponentInChildren<Signal>();

    }

    // Use this for initialization
    void Start()
    {



    }

    void FixedUpdate()
    {
        switch (platformType)
        {
            case PlatformType.AUTOMATIC:

                // An automatic platform reports active on every step, whether moving or waiting.
                signal.SetSignal(true);

                
			switch(elevatorState)
			{
			case ElevatorState.UP:

                    // The step follows this object's right axis (world +x when unrotated). Only
                    // the x of the result is compared with endX, and an overshoot is clamped to
                    // endX.
                    Vector3 upPosition = elevator.GetComponent<Rigidbody2D>().transform.position + this.transform.right * Time.deltaTime * speedFactor;

                    if (upPosition.x > endX)
				{
                        Vector3 endPosition = elevator.GetComponent<Rigidbody2D>().transform.position;
                    endPosition.x = endX;
                    elevator.GetComponent<Rigidbody2D>().MovePosition(endPosition);
                    // Setting WAIT before starting the coroutine stops movement and keeps the next
                    // step from starting a second coroutine.
                    elevatorState = ElevatorState.WAIT;
					StartCoroutine(WaitUp());
				}
				else
				{
					elevator.GetComponent<Rigidbody2D>().MovePosition(upPosition);
				}
				break;
			case ElevatorState.DOWN:
                        Vector3 downPosition = elevator.GetComponent<Rigidbody2D>().transform.position - this.transform.right * Time.deltaTime * speedFactor;
                        // Mirrors the move toward endX: past startX the platform is clamped to
                        // startX, and WaitDown reverses it after waitingTime.
                        if (downPosition.x < startX)
				{
                        Vector3 startPosition = elevator.GetComponent<Rigidbody2D>().transform.position;
                    startPosition.x = startX;
                            
                            elevator.GetComponent<Rigidbody2D>().MovePosition(startPosition);
                    elevatorState = ElevatorState.WAIT;

					StartCoroutine(WaitDown());

				}
				else
				{
					elevator.GetComponent<Rigidbody2D>().MovePosition(downPosition);

				}

				break;	

				// WAIT lands here: the body stays put until WaitUp or WaitDown sets a direction.
				default:

				break;
			}
    	
                break;

            case PlatformType.LEFTNRIGHT:
                // Motion and signal follow the button, but a wait coroutine already running still
                // flips the direction after release. The platform then resumes the other way when
                // pressed again.
                if (button)
                {
                    signal.SetSignal(true);
                    switch (elevatorState)
                    {
                        case ElevatorState.UP:
                            // This mode moves first and then checks the body's x against endX.
                            // Past the limit, a second MovePosition requests endX and the wait
                            // starts.
                            elevator.GetComponent<Rigidbody2D>().MovePosition(elevator.GetComponent<Rigidbody2D>().transform.position + this.transform.right * Time.deltaTime * speedFactor);
                            if (elevator.GetComponent<Rigidbody2D>().transform.position.x > endX)
                            {
                                Vector3 endPosition = elevator.GetComponent<Rigidbody2D>().transform.position;

                                endPosition.x = endX;
                                elevator.GetComponent<Rigidbody2D>().MovePosition(endPosition);
                                elevatorState = ElevatorState.WAIT;

                                StartCoroutine(WaitUp());

                            }
                            break;
                        case ElevatorState.DOWN:
                            elevator.GetComponent<Rigidbody2D>().MovePosition(elevator.GetComponent<Rigidbody2D>().transform.position - this.transform.right * Time.deltaTime * speedFactor);
                            if (elevator.GetComponent<Rigidbody2D>().transform.position.x < startX)
                            {
                                Vector3 startPosition = elevator.GetComponent<Rigidbody2D>().transform.position;

                                startPosition.x = startX;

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

            case PlatformType.ONEDIRECTION:
                // The direction comes from the button and the sign of height, so pressing moves
                // away from the placed x and releasing moves back. With height 2, pressing goes to
                // endX; with height -2, pressing goes to startX.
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
                        Vector3 upPosition = elevator.GetComponent<Rigidbody2D>().transform.position + this.transform.right * Time.deltaTime * speedFactor;
                        // This mode has no WAIT or coroutine. At the limit the body is placed at
                        // endX on each step and the signal reads false until the direction
                        // changes.
                        if (upPosition.x < endX)
                        {
                            signal.SetSignal(true);

                            elevator.GetComponent<Rigidbody2D>().MovePosition(upPosition);
                        }
                        else
                        {
                            Vector3 endPosition = elevator.GetComponent<Rigidbody2D>().transform.position;
                            endPosition.x = endX;
                            elevator.GetComponent<Rigidbody2D>().MovePosition(endPosition);
                            signal.SetSignal(false);

                        }
                        break;
                    case ElevatorState.DOWN:
                        Vector3 downPosition = elevator.GetComponent<Rigidbody2D>().transform.position - this.transform.right * Time.deltaTime * speedFactor;
                        // Mirrors the case above: it moves while right of startX, and otherwise
                        // holds at startX with the signal off.
                        if (downPosition.x > startX)
                        {
                            signal.SetSignal(true);

                            elevator.GetComponent<Rigidbody2D>().MovePosition(downPosition);

                        }
                        else
                        {
                            Vector3 startPosition = elevator.GetComponent<Rigidbody2D>().transform.position;


                            startPosition.x = startX;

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

    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        // Draws the travel along this object's right axis by the signed height; the real bounds
        // come from the platform body's x in Awake.
        Gizmos.DrawLine(transform.position, transform.position + this.transform.right * height);
    }

	/// <summary>
	/// Started only on reaching endX; after waitingTime it sends the platform back toward startX.
	/// </summary>
	IEnumerator WaitUp()
	{
		yield return new WaitForSeconds(waitingTime);
		elevatorState	= ElevatorState.DOWN;
	}

	/// <summary>
	/// Started only on reaching startX; after waitingTime it sends the platform back toward endX.
	/// </summary>
	IEnumerator WaitDown()
	{
		yield return new WaitForSeconds(waitingTime);
		elevatorState	= ElevatorState.UP;
	}

}
