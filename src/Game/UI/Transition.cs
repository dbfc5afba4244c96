/*
 * Base for a component that supplies the push and pop DOTween sequences of a view and holds a
 * serialized list of effect entries, each tagged with an EUIAnimationEffect value.
 * SetAnimationEffect picks one entry by that value and stores it in Effect for subclasses or
 * callers to read. Because of ExecuteInEditMode, the scene view also draws each entry's movement
 * line while editing.
 */
using DG.Tweening;
using UnityEngine;

namespace Game.UI
{
    [ExecuteInEditMode]
    public abstract class Transition : MonoBehaviour
    {

        [SerializeField]
        private UIAnimationEffect[] uiRects;

        [SerializeField]
        private EUIAnimationEffect _pushEffectType;
        [SerializeField]
        private EUIAnimationEffect _popEffectType;

        public abstract void Initialize();

        #region Properties

        public abstract Sequence Push { get; }
        public abstract Sequence Pop { get; }
        public UIAnimationEffect Effect { get; private set; }

        #endregion

        public virtual void PreInitPush()
        {
            
        }

        public EUIAnimationEffect PushEffectType
        {
            get { return _pushEffectType; }
        }

        public EUIAnimationEffect PopEffectType
        {
            get { return _popEffectType; }
        }

        public EUIAnimationEffect AdditionalPushEffect { get; set; }
        public EUIAnimationEffect AdditionalPopEffect { get; set; }

        #region methods

        public void SetAnimationEffect(EUIAnimationEffect effect)
        {
            // Effect becomes null when no entry matches, after a warning is logged, so readers of
            // Effect must handle null.
            Effect = GetAnimationEffect(effect);
        }

        private UIAnimationEffect GetAnimationEffect(EUIAnimationEffect effectType)
        {
            // Linear scan where the first matching entry wins, so a later entry with the same
            // effect value is never chosen.
            for (int i = 0; i < uiRects.Length; i++)
            {
                if (effectType == uiRects[i].animationEffect)
                {
                    return uiRects[i];
                }
            }

            Debug.LogWarning("Effect " + effectType + " not found");
            return null;
        }

        #endregion

        private void OnDrawGizmos()
        {
            // One yellow line per entry, from Position.from to Position.to, so the travel path of
            // each effect can be checked in the editor.
            for (int i = 0; i < uiRects.Length; i++)
            {
                Gizmos.color = Color.yellow;
                Gizmos.DrawLine(uiRects[i].Position.from, uiRects[i].Position.to);
            }
        }
    }
}
