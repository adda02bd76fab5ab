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

        public void ChangePage(int page)
        {
            OnSelectionPageChangedEvent.Invoke(page);
        }
    }
}
