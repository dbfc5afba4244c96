/*
 * Asset mapping inventory ids to building parts. GetBuildPart scans the serialized pairs in order
 * and returns the part of the first entry with a matching id, or null when none matches.
 */
using EasyBuildSystem.Scripts.Buildings.Internal.Part;
using UnityEngine;

namespace Game.Settings
{
    [CreateAssetMenu(fileName = "BuildSettings", menuName = "Game/BuildSettings", order = 1)]
    public class BuildSettings: ScriptableObject
    {
        public BuildItem[] buildItems;

        public BasePart GetBuildPart(int inventoryId)
        {
            BasePart result = null;
            for (int i = 0; i < buildItems.Length; ++i)
            {
                if (buildItems[i].inventoryId == inventoryId)
                {
                    result = buildItems[i].buildPart;
                    break;
                }
            }

            return result;
        } 
        
        /// <summary>
        /// Serializable so Unity shows and saves each id–part pair inside the asset.
        /// </summary>
        [System.Serializable]
        public struct BuildItem
        {
            public int inventoryId;
            public BasePart buildPart;
        }
    }
}
