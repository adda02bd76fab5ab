// Stand-in of UI Extensions' HorizontalScrollSnap: the page change and its event.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        [Serializable]
        public class SelectionPageChangedEvent : UnityEvent<int>
        {
        }

        public SelectionPageChangedEvent OnSelectionPageChangedEvent = new SelectionPageChangedEvent();

        private int currentPage;

        public void ChangePage(int page)
        {
            currentPage = page;
            OnSelectionPageChangedEvent.Invoke(page);
        }
    }
}
