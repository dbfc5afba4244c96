/*
 * Keeps a stack of popup views. A push can hide the popup beneath it and remember it in a set. A
 * pop destroys the top popup's GameObject and makes the next one current, showing it again only if
 * a push had hidden it. UnloadAll forgets all entries without hiding or destroying anything.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.UI
{
    public class UIPopupNavigationController
    {
        private readonly List<UIView> _views = new List<UIView>();
        private UIView _currentView;
        private readonly HashSet<UIView> _hiddenViews = new HashSet<UIView>();

        /// <summary>
        /// Открытых V
        /// </summary>
        public int OpenedViewAmount{
            get { return _views.Count; }
        }

        public void UnloadAll()
        {
            _views.Clear();
            _hiddenViews.Clear();
        }

        public void Push(UIView pushedView, bool show = true, bool showPreviousAnimation = true)
        {
            UIView prevView = null;
            // The last list entry is the top popup.
            if(_views.Count > 0)
                prevView = _views[_views.Count-1];

            // When true, the previous popup is hidden now and shown again when this one is popped.
            if(prevView != null && showPreviousAnimation)
            {
                prevView.Hide();
                _hiddenViews.Add(prevView);
            }

            _currentView = pushedView;
            _views.Add(pushedView);

            if(show)
                pushedView.Show();
        }

        public bool Pop()
        {
            var res = false;

            if (_views.Count > 0)
            {
                if (_currentView != null)
                {
                    // Removes whichever view was last pushed or last revealed.
                    _views.Remove(_currentView);
                    Object.Destroy(_currentView.gameObject);
                }
          
                if (_views.Count > 0)
                {
                    var view = _views[_views.Count-1];
                    // Under Unity's overloaded equality, a popup destroyed elsewhere compares
                    // equal to null, so its entry is dropped instead of shown.
                    if (view == null)
                    {
                        _views.RemoveAt(_views.Count-1);
                    }
                    else
                    {
                        _currentView = view;
                        // Only a popup that a push hid is shown again, once.
                        if (_hiddenViews.Remove(view))
                            view.Show();
                    }
                }else if (_currentView != null)
                {
                    // Reached when the popped view was the only entry, which leaves no popup
                    // current.
                    Object.Destroy(_currentView.gameObject);
                    _currentView = null;
                }
                // The result is true whenever the stack held a popup on entry, even when the new
                // top was a destroyed entry.
                res = true;
            }
            return res;
        }
    }
}
