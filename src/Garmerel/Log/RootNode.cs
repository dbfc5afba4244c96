using System;

namespace Garmerel.Log
{
    [Serializable]
    public struct RootNode
    {
        /// <summary>
        /// Main node of this group.
        /// </summary>
        public HUDNode node;

        /// <summary>
        /// Defaults to false when the struct is created without assigning it.
        /// </summary>
        public bool isActiveOnStart;
    }
}
