/*
 * Asset created from the Game asset menu that stores two on/off flags, one for shadows and one for
 * post-processing.
 */
using UnityEngine;

namespace Game.Settings
{
    [CreateAssetMenu(
           fileName = "UserSettings",
           menuName = "Game/UserSettings",
           order = 1)]
    public class UserSettings : ScriptableObject
    {
        public bool isShadowsOn;
        public bool isPostProcessingOn;
    }
}
