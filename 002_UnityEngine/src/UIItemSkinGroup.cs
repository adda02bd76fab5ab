/*
 * A row cell of the fancy scroll list holding two UIItemSkin children. Selection is kept as one
 * flat index, row times two plus cell, shared with every row through the context. A click writes
 * the context and raises its selected-changed action. The context's set-selected action tells each
 * row to highlight its matching cell or clear both.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;


public class UIItemSkinGroup : FancyScrollRectCell<ActorSkinDataItem[], FancyScrollRectContext>
{
    private UIItemSkin[] itemArray;

    private Vector3 myPos;

    protected override void InitView()
    {
        base.InitView();
        myPos = transform.localPosition;

        // Fixed at two to match the two-entry rows built by the skin view; the children are
        // UIItemSkin1 and UIItemSkin2.
        itemArray = new UIItemSkin[2];
        for (int i = 0; i < itemArray.Length; i++)
        {
            itemArray[i] = GameTool.FindObj<UIItemSkin>(transform, $"UIItemSkin{i+1}");
        }
    }

    protected override void Start()
    {
        base.Start();
        Context.ActionOnSetSelectedChanged += ActionOnSetSelectedChanged;
    }

    public override void UpdateContent(ActorSkinDataItem[] itemData)
    {
        for (int i = 0; i < itemData.Length; i++)
        {
            // A null entry, the second slot of an odd last row, hides that cell.
            itemArray[i].gameObject.SetActive(itemData[i] != null);
            if (itemData[i] != null)
            {
                itemArray[i].RefreshItem(itemData[i], Context.SelectedDoubleIndex == Index * 2 + i);
            }
        }
    }

    public void OnTogMyChanged(int index)
    {
        Context.SelectedIndex = Index;
        // Example: row 3, second cell (index 1) gives 3 * 2 + 1 = 7.
        Context.SelectedDoubleIndex = Index * 2 + index;
        Context.ActionOnSelectedChanged?.Invoke(Index * 2 + index);
    }

    private void ActionOnSetSelectedChanged(int mIndex)
    {
        // Example: 7 splits into row 3, cell 1; every other row clears both highlights.
        int groupIndex = mIndex / 2;
        int itemIndex = mIndex % 2;
        if (Index == groupIndex)
        {
            for (int i = 0; i < itemArray.Length; i++)
            {
                itemArray[i].ActionOnSetSelectedChanged(itemIndex == i);
            }
        }
        else
        {
            for (int i = 0; i < itemArray.Length; i++)
            {
                itemArray[i].ActionOnSetSelectedChanged(false);
            }
        }
    }
    
    protected override void UpdatePosition(float position, float viewportPosition)
    {
        // Only the vertical position follows the scroller; x is pinned to 0 and z is kept from
        // InitView.
        myPos.y = viewportPosition;
        myPos.x = 0;
        transform.localPosition = myPos;
    }
}
