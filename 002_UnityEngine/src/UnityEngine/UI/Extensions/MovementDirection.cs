/*
 * Four directions: Left 0, Right 1, Up 2 and Down 3.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions {
public enum MovementDirection
{
	Left,
	Right,
	Up,
	Down
}

}
