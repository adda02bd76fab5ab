/*
 * A scroll view over rows of skin data where one flat index addresses an entry: index / 2 picks
 * the row and index % 2 the entry in it. Selections from the context, ScrollTo or JumpTo raise
 * OnActionSelectionChanged with that entry; ScrollTo and JumpTo also store the index in the
 * context and refresh before moving.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI.Extensions;
using UnityEngine.UI.Extensions.EasingCore;

public class UIActorSkinScrollView : FancyScrollRect<ActorSkinDataItem[], FancyScrollRectContext>
{
	public event System.Action<int, ActorSkinDataItem> OnActionSelectionChanged;

	[SerializeField] private GameObject cellPrefab;

	protected override GameObject CellPrefab
	{
		get
		{
			return cellPrefab;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		Context.ActionOnSelectedChanged += ActionOnSelectedChanged;
	}

	void ActionOnSelectedChanged(int index)
	{
		// e.g. index 5 reads ItemsSource[2][1]; rows need at least two entries for odd indexes.
		OnActionSelectionChanged?.Invoke(index, ItemsSource[index / 2][index % 2]);
        Context.ActionOnSetSelectedChanged?.Invoke(index);
	}

	public void UpdateData(IList<ActorSkinDataItem[]> items)
	{
		UpdateContents(items);
		JumpTo(0, Alignment.Center);
		// Requires a non-empty first row; JumpTo(0) has already raised the event for index 0, so
		// listeners receive it twice.
		OnActionSelectionChanged?.Invoke(0, ItemsSource[0][0]);
	}
	public int DataCount {
		get {
			// Counts rows, not entries.
			return ItemsSource.Count;
		}
	}
	/// <summary>
	/// Scrolls to a target index.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="duration">Duration.</param>
	/// <param name="alignment">Alignment.</param>
	public void ScrollTo(int index, float duration, Alignment alignment = Alignment.Center)
	{
		UpdateSelection(index);
		ScrollTo(index, duration, Ease.InOutQuint, alignment);
	}

	/// <summary>
	/// Jump to a target index.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="alignment">Alignment.</param>
	public void JumpTo(int index, Alignment alignment = Alignment.Center)
	{
		UpdateSelection(index);
        UpdatePosition(index, alignment);
    }

	private void UpdateSelection(int index)
	{
        // Listeners run before SelectedIndex is stored, so the context still holds the previous
        // index for them.
        Context.ActionOnSetSelectedChanged?.Invoke(index);
        OnActionSelectionChanged?.Invoke(index, ItemsSource[index / 2][index % 2]);
        Context.SelectedIndex = index;
		Context.SelectedDoubleIndex = index * 2;
		Refresh();
	}
}
