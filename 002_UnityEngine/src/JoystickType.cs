/// <summary>
/// Three joystick modes: Fixed 0, Floating 1 and Dynamic 2.
/// </summary>
public enum JoystickType
{
    Fixed,
    Floating,
    Dynamic
}
