/*
 * Asset of weapon sprites with a lookup that puts "item_weapon_" in front of the weapon name
 * before comparing. A sprite is only found if it is named that way.
 */
using UnityEngine;

namespace Game.Settings
{
    [CreateAssetMenu(
           fileName = "WeaponUISettings",
           menuName = "Game/WeaponUISettings",
           order = 1)]
    public class WeaponUISettings : ScriptableObject
    {
        public Sprite[] sprites;

        public Sprite GetIconByName(string weaponName)
        {
            Sprite sprite = null;

            for (int index = 0; index < sprites.Length; index++)
            {
                // For the weapon name "axe", only a sprite named "item_weapon_axe" matches. The
                // first match wins, and null is returned when nothing matches.
                if (sprites[index].name == "item_weapon_" + weaponName)
                {
                    sprite = sprites[index];

                    break;
                }
            }

            return sprite;
        }
    }
}
