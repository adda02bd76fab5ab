using UnityEngine;

namespace UnityEngine.UI.Extensions {
	/// <summary>
	/// Expose the default UI.ScrollRect.MovementType
	/// </summary>
	public enum MovementType
	{
		/// <summary>
		/// Same order as ScrollRect.MovementType, so integer casts between the two line up.
		/// </summary>
		Unrestricted,
		Elastic,
		Clamped,
	}
}
