/*
 * Scroll view of hand-book rows, each row an array of two entries, so a flat item index maps to
 * row index/2 and column index%2 (index 5 is row 2, column 1). Selection flows through the shared
 * context. A cell click raises ActionOnSelectedChanged, which this view forwards as
 * OnActionSelectionChanged with the picked item. It then re-broadcasts the index as
 * ActionOnSetSelectedChanged so every cell updates its highlight.
 */
using System;
using System.Collections.Generic ;
using LocalModels.Bean;
using UnityEngine ;
using UnityEngine.UI.Extensions ;
using UnityEngine.UI.Extensions.EasingCore ;

public class UIHandBookScrollView : FancyScrollRect<HandBookDataItem[], FancyScrollRectContext> {
    [SerializeField]
    private GameObject cellPrefab;

    protected override GameObject CellPrefab {
        get { return cellPrefab; }
    }

    public event Action<int, HandBookDataItem> OnActionSelectionChanged ;

    public int DataCount => ItemsSource.Count;
    
    protected override void Awake() {
        base.Awake() ;
        Context.ActionOnSelectedChanged += ActionOnSelectedChanged ;
    }

    private void ActionOnSelectedChanged(int index)
    {
        OnActionSelectionChanged?.Invoke(index,ItemsSource[index/2][index%2]);
        Context.ActionOnSetSelectedChanged?.Invoke(index);
    }

    public void UpdateData(IList<HandBookDataItem[]> items) {
        UpdateContents(items);
        JumpTo(0, Alignment.Center);
        // Reports the first entry of the first row as selected, so items needs at least one row.
        OnActionSelectionChanged?.Invoke(0,ItemsSource[0][0]);
    }

    public void ScrollTo(int index, float duration,Alignment alignment = Alignment.Center)
    {
        UpdateSelection(index) ;

        ScrollTo(index, duration, Ease.InOutQuint,alignment);
    }

    public void JumpTo(int index, Alignment alignment = Alignment.Center) {
        UpdateSelection(index);
        UpdatePosition(index, alignment);
    }

    private void UpdateSelection(int index)
    {
        Context.ActionOnSetSelectedChanged?.Invoke(index);
        OnActionSelectionChanged?.Invoke(index,ItemsSource[index/2][index%2]);
        Context.SelectedIndex = index;
        // Sets SelectedDoubleIndex to twice the index, e.g. index 3 gives 6, which cells compare
        // with their own Index*2+column.
        Context.SelectedDoubleIndex = index * 2;
        Refresh();
    }
}
