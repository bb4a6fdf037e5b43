// Stand-in for the Virtual Controls touch d-pad and joystick library (VC*), written from its caller in src/ (CCGUI); the arrow keys stand in for the touch pad.
using UnityEngine;

// What the d-pad and joystick share: axis switches, the arrow keys, lookup by object name.
public abstract class VCControlBase : MonoBehaviour
{
    public bool XAxisEnabled = true;
    public bool YAxisEnabled = true;

    protected bool Held(KeyCode key)
    {
        bool x = key == KeyCode.LeftArrow || key == KeyCode.RightArrow;
        return (x ? XAxisEnabled : YAxisEnabled) && Input.GetKey(key);
    }

    protected static T Find<T>(string name) where T : VCControlBase
    {
        foreach (T c in FindObjectsOfType(typeof(T)))
            if (c.gameObject.name == name) return c;
        return null;
    }
}

public class VCDPadBase : VCControlBase
{
    public bool Left { get { return Held(KeyCode.LeftArrow); } }
    public bool Right { get { return Held(KeyCode.RightArrow); } }
    public bool Up { get { return Held(KeyCode.UpArrow); } }
    public bool Down { get { return Held(KeyCode.DownArrow); } }

    public static VCDPadBase GetInstance(string name) { return Find<VCDPadBase>(name); }
}

public class VCDPadWithButtons : VCDPadBase { }

public class VCAnalogJoystickBase : VCControlBase
{
    public float AxisX { get { return (Held(KeyCode.RightArrow) ? 1f : 0f) - (Held(KeyCode.LeftArrow) ? 1f : 0f); } }
    public float AxisY { get { return (Held(KeyCode.UpArrow) ? 1f : 0f) - (Held(KeyCode.DownArrow) ? 1f : 0f); } }

    public static VCAnalogJoystickBase GetInstance(string name) { return Find<VCAnalogJoystickBase>(name); }
}
