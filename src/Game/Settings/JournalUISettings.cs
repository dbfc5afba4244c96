/*
 * Asset holding journal icons. GetIconByName scans them in order and returns the first sprite
 * whose name equals the argument exactly, or null if none does.
 */
using UnityEngine;

namespace Game.Settings
{
    [CreateAssetMenu(fileName = "JournalUISettings", menuName = "Game/JournalUISettings", order = 1)]
    public class JournalUISettings: ScriptableObject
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
