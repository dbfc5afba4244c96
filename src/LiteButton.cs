/*
 * A UI button variant that reports no animation object and takes its animation type from a field
 * set in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.UI;


public class LiteButton : Game.UI.UIButton
{
    public EUIAnimationType uiAnimationType;

    public override object Animation
    {
        get
        {
            return null;
        }
    }
    public override EUIAnimationType UiAnimationType
    {
        get
        {
            return uiAnimationType;
        }
    }
}
