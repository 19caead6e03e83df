/*
 * Tweens localScale to or from the absolute scale vector, with the relative flag set to false. It
 * always eases by the easeType enum and never uses the curve.
 */
using UnityEngine;

using Holoville.HOTween;

/**
 * HTScaleAnimation.cs
 * Animate scale of the GameObject
 */
public class HTScaleAnimation : HTControl
{
    #region variables 

    public Vector3 scale;

    #endregion


    #region methods
    public override Tweener ToAnimation()
    {
        tween = HOTween.To(transform, duration, new TweenParms().Prop("localScale", scale, false).Delay(delay).Ease(easeType));
        return tween;
    }

    public override Tweener FromAnimation()
    {
        // Starts the object at scale and returns it to its current scale.
        tween = HOTween.From(transform, duration, new TweenParms().Prop("localScale", scale, false).Delay(delay).Ease(easeType));
        return tween;
    }
    #endregion

} // end of class
