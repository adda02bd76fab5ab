// Stand-in of UI Extensions' FancyScrollRect, its cell and context, as this project changed them (cells are views).
using System;
using System.Collections.Generic;
using UnityEngine.UI.Extensions.EasingCore;

namespace UnityEngine.UI.Extensions
{
    /// <summary>
    /// One cell per item, made from CellPrefab under the child "Content" (or this object) and kept for reuse;
    /// cells are laid out by index along the scroll direction, cellSize + spacing apart.
    /// </summary>
    public abstract class FancyScrollRect<TItemData, TContext> : MonoBase where TContext : class, IFancyScrollRectContext, new()
    {
        [SerializeField] protected ScrollDirection scrollDirection;
        [SerializeField] protected float cellSize = 100;
        [SerializeField] protected float spacing;

        private readonly List<FancyScrollRectCell<TItemData, TContext>> cells = new List<FancyScrollRectCell<TItemData, TContext>>();
        private float currentPosition;
        private Alignment currentAlignment = Alignment.Center;

        protected abstract GameObject CellPrefab { get; }

        protected IList<TItemData> ItemsSource { get; private set; } = new List<TItemData>();

        protected TContext Context { get; } = new TContext();

        protected void UpdateContents(IList<TItemData> items)
        {
            ItemsSource = items;
            Transform content = transform.Find("Content") ?? transform;
            while (cells.Count < items.Count)
            {
                var cell = Instantiate(CellPrefab, content).GetComponent<FancyScrollRectCell<TItemData, TContext>>();
                cell.name = CellPrefab.name + cells.Count;
                cell.SetContext(Context);
                cells.Add(cell);
            }
            Refresh();
        }

        /// <summary>
        /// Shows a cell per item with its content and hides the spare ones.
        /// </summary>
        protected void Refresh()
        {
            for (int i = 0; i < cells.Count; i++)
            {
                bool used = i < ItemsSource.Count;
                cells[i].Index = i;
                cells[i].gameObject.SetActive(used);
                if (used)
                {
                    cells[i].UpdateContent(ItemsSource[i]);
                }
            }
            UpdatePosition(currentPosition, currentAlignment);
        }

        /// <summary>
        /// Jumps at once.
        /// </summary>
        protected void ScrollTo(int index, float duration, Ease easing, Alignment alignment)
        {
            UpdatePosition(index, alignment);
        }

        /// <summary>
        /// Puts the item at position at the head, centre or tail of the view, within the content's ends.
        /// </summary>
        protected void UpdatePosition(float position, Alignment alignment)
        {
            currentPosition = position;
            currentAlignment = alignment;
            Rect rect = ((RectTransform)transform).rect;
            float viewSize = scrollDirection == ScrollDirection.Horizontal ? rect.width : rect.height;
            float step = cellSize + spacing;
            float shown = viewSize / step;
            float first = position - (alignment == Alignment.Head ? 0 : alignment == Alignment.Center ? 0.5f : 1f) * (shown - 1);
            first = Mathf.Clamp(first, 0, Mathf.Max(0, ItemsSource.Count - shown));
            for (int i = 0; i < ItemsSource.Count && i < cells.Count; i++)
            {
                // Head of the view is +viewSize/2, decreasing with the index.
                float offset = (i - first) * step;
                cells[i].SetPosition(offset / viewSize, (viewSize - cellSize) / 2 - offset);
            }
        }
    }

    public abstract class FancyScrollRectCell<TItemData, TContext> : UIBase where TContext : class, IFancyScrollRectContext, new()
    {
        public int Index { get; set; } = -1;

        protected TContext Context { get; private set; }

        internal void SetContext(TContext context)
        {
            Context = context;
        }

        public abstract void UpdateContent(TItemData itemData);

        /// <summary>
        /// position: 0 at the view's head, 1 at its tail; viewportPosition: the cell's place along the scroll
        /// axis, +size/2 at the head.
        /// </summary>
        protected virtual void UpdatePosition(float position, float viewportPosition)
        {
        }

        internal void SetPosition(float position, float viewportPosition)
        {
            UpdatePosition(position, viewportPosition);
        }
    }

    public class FancyScrollRectContext : IFancyScrollRectContext
    {
        public int SelectedIndex = -1;
        public int SelectedDoubleIndex = -1;
        public Action<int> ActionOnSelectedChanged;
        public Action<int> ActionOnSetSelectedChanged;

        public Func<(float ScrollSize, float ContentSize)> CalculateScrollSize { get; set; }
    }
}
