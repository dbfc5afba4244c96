/*
 * Holds the bar items set in the Inspector and shows only those whose Tag is requested, or looks
 * an item up by Tag.
 */
using UnityEngine;

namespace Game.UI
{
	public class UINavigationBar : MonoBehaviour
	{
		#region Main methods
		public UIBarItem[] Items
		{
			get { return _items; }
		}

		public void SetAvailableItems(params int[] tags)
		{
			// Disables all first, so no tags hides every item; e.g. tags 1 and 3 over items tagged
			// 1, 2, 3 leave only 2 hidden.
			DisableAllItems();

			for (int i = 0; i < _items.Length; i++)
			{
				for (int j = 0; j < tags.Length; j++)
				{
					if (_items[i].Tag == tags[j])
					{
						_items[i].gameObject.SetActive(true);
					}
				}
			}
		}

		public UIBarItem GetItem(int targetTag)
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
		#endregion
		#region Private methods
		private void DisableAllItems()
		{
			for (int i = 0; i < _items.Length; i++)
			{
				_items[i].gameObject.SetActive(false);
			}
		}
        #endregion
        #region EditorInspectionFields
        [SerializeField] private UIBarItem[] _items;
        #endregion
    }
}
