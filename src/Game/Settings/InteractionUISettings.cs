/*
 * Asset holding interaction icons. GetIconByName scans them in order and returns the first sprite
 * whose name equals the argument exactly, or null if none does.
 */
using UnityEngine;

namespace Game.Settings
{
    [CreateAssetMenu(fileName = "InteractionUISettings", menuName = "Game/InteractionUISettings", order = 1)]
    public class InteractionUISettings: ScriptableObject
    {
        public Sprite[] sprites;

        public Sprite GetIconByName(string iconName)
        {
            Sprite result = null;
            for (int i = 0; i < sprites.Length; ++i)
            {
                if (sprites[i].name == iconName)
                {
                    result = sprites[i];
                    break;
                }
            }

            return result;
        }
    }
}
