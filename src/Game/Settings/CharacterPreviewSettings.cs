/*
 * Asset mapping character names to preview sprites. GetCharacterPreviewByName returns the sprite
 * of the first entry whose name equals the argument exactly. When no entry matches, it falls back
 * to the serialized default preview instead of null.
 */
using UnityEngine;

namespace Game.Settings
{
    [CreateAssetMenu(fileName = "CharacterPreviewSettings", menuName = "Game/Settings/CharacterPreviewSettings", order = 1)]
    public class CharacterPreviewSettings : ScriptableObject
    {
        public PreviewSettings[] _previewSettings;

        [SerializeField]
        private Sprite _defaultPreview;

        public Sprite GetCharacterPreviewByName(string characterName)
        {
            for (int i = 0, length = _previewSettings.Length; i < length; ++i)
            {
                if (_previewSettings[i].charName == characterName)
                {
                    return _previewSettings[i].charPreview;
                }
            }

            return _defaultPreview;
        }


        [System.Serializable]
        public struct PreviewSettings
        {
            public string charName;
            public Sprite charPreview;
        }
    }
}
