/*
 * Three modes: None 0, PerSegment 1 and PerLine 2.
 */
namespace UnityEngine.UI.Extensions {

public enum ResolutionMode
{
	None, PerSegment, PerLine
}

}
