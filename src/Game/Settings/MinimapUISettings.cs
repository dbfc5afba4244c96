/*
 * Asset of minimap sprites, created from the Game asset menu. Its lookup returns the first sprite
 * whose name equals the given string exactly, or null when no sprite matches.
 */
using UnityEngine;

namespace Game.Settings
{
    [CreateAssetMenu(
               fileName = "MinimapUISettings",
               menuName = "Game/MinimapUISettings",
               order = 1)]
    public class MinimapUISettings : ScriptableObject
    {
        public Sprite[] icons;


        public Sprite GetIconByName(string iconName)
        {
            Sprite sprite = null;

            // This is a linear search that stops at the first hit, so with duplicate names the
            // earliest array entry wins.
            for (int index = 0; index < icons.Length; index++)
            {
                if (icons[index].name == iconName)
                {
                    sprite = icons[index];

                    break;
                }
            }

            return sprite;
        }
    }
}
