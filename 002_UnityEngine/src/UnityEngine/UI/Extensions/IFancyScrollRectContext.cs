/*
 * Holds a delegate that returns a tuple of scroll size and content size.
 */
using System;
namespace UnityEngine.UI.Extensions {
	public interface IFancyScrollRectContext
    {
        Func<(float ScrollSize, float ContentSize)> CalculateScrollSize { get; set; }
    }
}
