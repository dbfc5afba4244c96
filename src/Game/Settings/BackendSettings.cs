/*
 * Editor-created asset holding a production flag and three backend URL strings, with no logic of
 * its own.
 */
using UnityEngine;

namespace Game.Settings
{
    [CreateAssetMenu(fileName = "BackendSettings", menuName = "Game/BackendSettings", order = 1)]
    public class BackendSettings : ScriptableObject
    {
        public bool isProduction;
        
        public string initialUrl;
        public string staticUrl;
        public string apiUrl;
    }
}
