/*
 * Grid view context holding a cell template and a scroll direction, plus delegates that return the
 * column count and spacing when called.
 */
using System;

namespace UnityEngine.UI.Extensions {
	public interface IFancyGridViewContext {
        GameObject CellTemplate { get; set; }
        ScrollDirection ScrollDirection { get; set; }
        Func<int> GetColumnCount { get; set; }
        Func<float> GetColumnSpacing { get; set; }
    }
}
