/*
 * Asset holding item sprites; GetIconByName prefixes the weapon name with "item_weapon_" and scans
 * for an exact sprite-name match.
 */
using UnityEngine;

namespace Game.Settings
{
    [CreateAssetMenu(fileName = "BlueprintSettings", menuName = "Game/BlueprintSettings", order = 1)]
    public class BlueprintSettings: ScriptableObject
    {
        public Sprite[] sprites;

        public Sprite GetIconByName(string weaponName)
        {
            Sprite result = null;
            for (int i = 0; i < sprites.Length; ++i)
            {
                // Weapon name "axe" matches a sprite named item_weapon_axe; the first match wins,
                // and no match yields null.
                if (sprites[i].name == "item_weapon_" + weaponName)
                {
                    result = sprites[i];
                    break;
                }
            }

            return result;
        }
    }
}
