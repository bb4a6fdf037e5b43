/*
 * Runs the motor of gearhinge at speed while its button is held, and sets the motor speed to 0 on
 * release.
 */
using UnityEngine;

public class CCGear : MonoBehaviour, IButton
{

    public HingeJoint2D gearhinge;
    public bool reverseButton = false;

    public float speed;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnButton(bool pDown)
    {
        // JointMotor2D is a struct, so a copy is edited and then assigned back; changing it in
        // place would not reach the joint.
        JointMotor2D motor = gearhinge.motor;

        if (!pDown)
        {
            motor.motorSpeed = 0;
        }
        else
        {
            motor.motorSpeed = speed;
        }

        gearhinge.motor = motor;
    }
}
