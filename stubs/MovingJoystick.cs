// Stand-in for EasyTouch's MovingJoystick: the argument of the On_Joystick* messages that the
// joystick sends.
using UnityEngine;

public class MovingJoystick
{
    public Vector2 joystickAxis;
    public Vector2 joystickValue;
}
