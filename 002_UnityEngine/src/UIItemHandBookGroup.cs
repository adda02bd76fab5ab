/*
 * Scroll cell holding one row of two hand-book items, found as the children UIItemHandBook1 and
 * UIItemHandBook2. The row Index and a column give the flat selection index Index*2+column. The
 * cell writes that index to the shared context on click and decodes it again when the context
 * broadcasts a selection.
 */
using LocalModels.Bean;
using UnityEngine ;
using UnityEngine.UI.Extensions ;

public class UIItemHandBookGroup : FancyScrollRectCell<HandBookDataItem[], FancyScrollRectContext> {
    private UIItemHandBook[] itemArray ;

    private Vector3 myPos ;

    protected override void InitView()
    {
        base.InitView() ;
        myPos = transform.localPosition ;
        itemArray = new UIItemHandBook[2] ;
        for (int i = 0; i < itemArray.Length; i++)
        {
            itemArray[i] = GameTool.FindObj<UIItemHandBook>(this.transform,$"UIItemHandBook{i+1}") ;
        }
    }
    
    protected override void Start()
    {
        base.Start();
        Context.ActionOnSetSelectedChanged += ActionOnSetSelectedChanged;
    }

    public override void UpdateContent(HandBookDataItem[] itemData) {
        // itemData may hold at most two entries. The null that pads a short row hides its cell.
        for (int i = 0; i < itemData.Length; i++)
        {
            itemArray[i].gameObject.SetActive(itemData[i] != null);
            if (itemData[i] != null)
            {
                // For example, row 3 column 1 is highlighted when SelectedDoubleIndex is 7.
                itemArray[i].RefreshItem(itemData[i],Context.SelectedDoubleIndex == Index * 2 + i);
            }
        }
    }
    
    public void OnTogMyChanged(int index) {
        Context.SelectedIndex = Index;
        Context.SelectedDoubleIndex = Index * 2 + index ;
        Context.ActionOnSelectedChanged?.Invoke(Index * 2 + index);
    }

    /// <summary>
    /// mIndex 7 gives row 3, column 1; row 3 highlights only its second item, and every other row
    /// clears both items.
    /// </summary>
    private void ActionOnSetSelectedChanged(int mIndex)
    {
        int x = mIndex / 2 ;
        int y = mIndex % 2 ;
        if (Index==x)
        {
            for (int i = 0; i < itemArray.Length; i++)
            {
                itemArray[i].ActionOnSetSelectedChanged(y == i);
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
    
    protected override void UpdatePosition(float position, float viewportPosition) {
        // Rows are laid out vertically: y follows the viewport position and x is pinned to 0,
        // while the stored z is kept.
        myPos.y = viewportPosition ;
        myPos.x = 0;
        transform.localPosition = myPos ;
    }
}
