/*
 * Asset holding machine sprites, looked up either by position, using the blueprint type id as the
 * array index, or by exact sprite name. Both lookups return null when nothing fits.
 */
using UnityEngine;

namespace Game.Settings
{
    [CreateAssetMenu(fileName = "CraftMachineSettings", menuName = "Game/CraftMachineSettings", order = 1)]
    public class CraftMachineSettings : ScriptableObject
    {
        [SerializeField] private Sprite[] _sprites;

        public Sprite GetImageByBlueprintTypeID(int typeID)
        {
            // Ids at or past the array length give null; with 3 sprites, id 2 returns the last one
            // and id 3 returns null.
            if (typeID < _sprites.Length)
            {
                return _sprites[typeID];
            }

            return null;
        }

        public Sprite GetImageByName(string machineName)
        {
            Sprite result = null;
            for (int i = 0; i < _sprites.Length; ++i)
            {
                if (_sprites[i].name == machineName)
                {
                    result = _sprites[i];
                    break;
                }
            }

            return result;
        }
    }
}
