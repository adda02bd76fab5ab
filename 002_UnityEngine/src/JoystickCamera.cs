using UnityEngine;

/// <summary>
/// The HUD's camera stick; the view only holds it.
/// </summary>
public class JoystickCamera : MonoBehaviour
{
}
