using UnityEngine;

namespace Game.Data
{
    /// <summary>
    /// The loading screen's tips asset. LoadUI only holds a reference to it and reads nothing.
    /// </summary>
    [CreateAssetMenu(fileName = "TooltipLibrary", menuName = "Game/TooltipLibrary", order = 1)]
    public class TooltipLibrary : ScriptableObject
    {
    }
}
