/*
 * Builds a row of page indicator items from a prefab, one per page, lights the item for the
 * current page, and turns a horizontal pointer release into previous or next page events.
 * CreatePages must run before SetCurrentPage, because the item array is only created there.
 */
using Garmerel.Utils.Delegates.Shared;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game.UI
{
    public class UIPageControl : MonoBehaviour
    {
        public event VoidDelegate OnPreviousPage;
        public event VoidDelegate OnNextPage;

        [SerializeField]
        private Transform _itemPrefab;

        private int _currentPage;
        private int _numberOfPages;
        private UIPageItem[] _items;

        private RectTransform[] _rects;

        public int CurrentPage
        {
            get { return _currentPage; }
        }
        public int NumberOfPages
        {
            get { return _numberOfPages; }
        }

        public RectTransform[] Rects
        {
            get { return _rects; }
            set { _rects = value; }
        }

        public void CreatePages(int itemsAmount, int perPage)
        {
            // Ceiling division, for example 10 items at 4 per page gives 10 % 4 = 2, so 10 / 4 + 1
            // = 3 pages. A perPage of zero throws DivideByZeroException.
            _numberOfPages = itemsAmount % perPage == 0 ? itemsAmount / perPage : itemsAmount / perPage + 1;

            _rects = new RectTransform[_numberOfPages];
            _items = new UIPageItem[_numberOfPages];

            for (int i = 0; i < _numberOfPages; i++)
            {
                Transform t = Instantiate(_itemPrefab);
                // Passing false keeps the prefab's local layout relative to this control instead
                // of preserving its world position.
                t.SetParent(transform, false);

                _items[i] = t.GetComponent<UIPageItem>();
            }
        }

        public void SetCurrentPage(int val)
        {
            _currentPage = val;

            for (int i = 0; i < _items.Length; i++)
            {
                // Pages are 1-based here: SetCurrentPage(1) lights the first item, and 0 lights
                // none.
                _items[i].SetActiveFlag(_currentPage == i+1);
            }
        }

        public void OnSkinPointerUp(BaseEventData eventData)
        {
            var data = eventData as PointerEventData;
            // A release to the right of the press raises OnPreviousPage, one to the left raises
            // OnNextPage, and an equal x raises neither.
            if (data.pressPosition.x < data.position.x)
            {
                if (OnPreviousPage != null)
                    OnPreviousPage();
            }
            else if (data.pressPosition.x > data.position.x)
            {
                if (OnNextPage != null)
                    OnNextPage();
            }
        }
    }
}
