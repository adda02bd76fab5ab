/*
 * Three small enums: a scroll axis, a gradient mode, and four gradient directions that include
 * both diagonals.
 */
namespace UnityEngine.UI.Extensions {
	public enum ScrollDirection
	{
		Vertical,
		Horizontal,
	}

	public enum GradientMode {
		Global, Local
	}

	public enum GradientDir {
		Vertical, Horizontal, DiagonalLeftToRight, DiagonalRightToLeft
	}
}
