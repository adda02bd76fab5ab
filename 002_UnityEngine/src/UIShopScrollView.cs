/*
 * A fancy scroll list of shop items whose cell prefab is set in the Inspector. ScrollTo and JumpTo
 * both mark the index selected first. ScrollTo then animates with InOutQuint easing over the given
 * duration, and JumpTo moves at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI.Extensions;
using UnityEngine.UI.Extensions.EasingCore;

public class UIShopScrollView : FancyScrollRect<ShopDataItem, FancyScrollRectContext>
{
    [SerializeField]
    private GameObject cellPrefab;

    protected override GameObject CellPrefab
    {
        get
        {
            return cellPrefab;
        }
    }

    public int DataCount
    {
        get
        {
            return ItemsSource.Count;
        }
    }

    public void UpdateData(IList<ShopDataItem> items)
    {
        UpdateContents(items);
    }

    public void ScrollTo(int index, float duration, Alignment alignment = Alignment.Center)
    {
        UpdateSelection(index);
        ScrollTo(index, duration, Ease.InOutQuint, alignment);
    }

    public void JumpTo(int index, Alignment alignment = Alignment.Center)
    {
        UpdateSelection(index);
        UpdatePosition(index, alignment);
    }

    private void UpdateSelection(int index)
    {
        // An unchanged index returns early, so cells are refreshed only when the selection
        // actually moves.
        if (Context.SelectedIndex == index)
            return;

        Context.SelectedIndex = index;
        Refresh();
    }
}
