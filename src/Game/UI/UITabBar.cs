/*
 * Manages a set of tab items. Initialize subscribes to each item's pre-click event and collects
 * the interactable items that have a SwipeOrder of 0 or more for swipe navigation. A click selects
 * that tab, shows every other tab as normal, records a slide direction from the old to the new
 * tab's world x, and updates the swipe index. SetCurrentSwipeIndex with invokeClick simulates a
 * click on the item, which comes back through OnPreClick into SetCurrent. Initialize must run
 * before any click is handled, and OnDestroy removes the subscriptions.
 */
using Garmerel.Utils.Delegates.Shared;
using UnityEngine;
using System.Collections.Generic;

namespace Game.UI
{
    public class UITabBar : MonoBehaviour
    {
        [SerializeField]
        private UITabBarItem[] _items;

        private UITabBarItem _selectedItem;
        public UITabBarItem SelectedItem
        {
            get { return _selectedItem; }
        }
        public UITabBarItem[] Items
        {
            get { return _items; }
        }

        private List<UITabBarItem> _swipeItems;
        private EUIAnimationEffect _switchBarEffect;

        public EUIAnimationEffect SwitchBarEffect
        {
            get { return _switchBarEffect; }
        }

        public int CurrentSwipeIndex
        {
            get { return _currentSwipeIndex; }
        }

        public void Initialize()
        {
            // Availability is read once here, so later changes to an item's interactable state do
            // not change the swipe list.
            _swipeItems = new List<UITabBarItem>();
            for (int i = 0; i < _items.Length; i++)
            {
                _items[i].OnPreClick += OnItemClick;

                if (_items[i].SwipeOrder > -1 && _items[i].AvailableFlag)
                {
                    _swipeItems.Add(_items[i]);
                }
            }
        }

        private void OnDestroy()
        {
            for (int i = 0; i < _items.Length; i++)
            {
                _items[i].OnPreClick -= OnItemClick;
            }
        }

        private void OnItemClick(int tabTag)
        {
            SetCurrent(tabTag);
        }

        private void SetCurrent(int tabTag)
        {
            for (int i = 0; i < _items.Length; i++)
            {
                // Every item with the matching tag is set selected, and if tags repeat, the last
                // match becomes the selected item.
                if (_items[i].Tag == tabTag)
                {
                    // The first selection leaves SwitchBarEffect at its default value, None.
                    if (_selectedItem != null)
                    {
                        _switchBarEffect = DetectAnimationEffect(_selectedItem.WorldPosition, _items[i].WorldPosition);
                    }
                    _selectedItem = _items[i];
                    _items[i].SetState(true);
                    // An item outside the swipe list, such as one with SwipeOrder -1, leaves the
                    // swipe index unchanged.
                    SetCurrentSwipeIndex(_items[i].SwipeOrder);
                }
                else
                {
                    _items[i].SetState(false);
                }

                // Every item's flag is cleared on each selection, including the item just
                // selected.
                _items[i].InvokeBySwipe = false;
            }
        }

        /// <summary>
        /// A move to a tab further left gives SlideRight, one further right gives SlideLeft, and
        /// the same x gives None. For example, old x 100 and target x 300 give SlideLeft.
        /// </summary>
        private EUIAnimationEffect DetectAnimationEffect(Vector3 oldPos, Vector3 targetPos)
        {
            var effect = EUIAnimationEffect.None;
            if (oldPos.x > targetPos.x)
            {
                effect = EUIAnimationEffect.SlideRight;
            }
            else if (oldPos.x < targetPos.x)
            {
                effect = EUIAnimationEffect.SlideLeft;
            }
            return effect;
        }

        public UITabBarItem GetItem(int targetTag)
        {
            for (int i = 0; i < _items.Length; i++)
            {
                if (_items[i].Tag == targetTag)
                {
                    return _items[i];
                }
            }

            return null;
        }

        private int _currentSwipeIndex;

        private UITabBarItem GetItemBySwipeOrder(int order)
        {
            // Returns null before Initialize has run. Otherwise the first item with the requested
            // order wins.
            if (_swipeItems == null)
                return null;
            
            for (int i = 0; i < _swipeItems.Count; i++)
            {
                if (_swipeItems[i].SwipeOrder == order)
                {
                    return _swipeItems[i];
                }
            }
            
            return null;
        }

        public void SetCurrentSwipeIndex(int index, bool invokeClick = false, bool isSwipe = false)
        {
            // An unknown order leaves the index unchanged and does not click anything.
            var item = GetItemBySwipeOrder(index);
            if (item == null)
                return;
            
            _currentSwipeIndex = index;

            if (invokeClick)
            {
                item.SimulateClick(isSwipe);
            }
        }
    }
}
