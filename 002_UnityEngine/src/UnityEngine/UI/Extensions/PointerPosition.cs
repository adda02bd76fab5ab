/*
 * Serializable holder for three Vector2 fields: mouse, plain and pointer positions.
 */
using System;

namespace UnityEngine.UI.Extensions
{
	[Serializable]
	public class PointerPosition
	{
		public Vector2 mousePosition;
		public Vector2 position;
		public Vector2 pointerPosition;
	}
}
