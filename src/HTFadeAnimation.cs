/*
 * Tweens the color member of a tk2d sprite, text mesh or sliced sprite on the same object, either
 * toward targetColor or from it. Awake looks up the target component once. ToAnimation repeats the
 * lookup if the stored target is still null, while FromAnimation uses whatever was stored.
 */
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// HTFadeAnimation.cs
/// 
/// Just add it to your Gameobject with tk2dSprite and you'll be able
/// to animate the color
/// </summary>
public class HTFadeAnimation : HTControl
{
    /// <summary>
    /// Member name that HOTween animates by reflection on whichever component was found.
    /// </summary>
    private string _property = "color";
    public Color targetColor;

    #region mono

    object _targetObject;

    private void Awake()
    {
        _targetObject = GetTargetObject();
    }

    #endregion


    /// <summary>
    /// The three types are checked in order and the first match is returned, so a sprite takes
    /// precedence over a text mesh on the same object. If none of them is present, an error is
    /// logged and null is returned.
    /// </summary>
    object GetTargetObject()
    {
        tk2dSprite sprite = GetComponent<tk2dSprite>();
        if (sprite != null)
            return sprite;

        tk2dTextMesh label = GetComponent<tk2dTextMesh>();
        if (label != null)
            return label;

        tk2dSlicedSprite slicedSprite = GetComponent<tk2dSlicedSprite>();
        if (slicedSprite != null)
            return slicedSprite;

        Debug.LogError("No compatible component types were found. Upgrade the HTFadeAnimation to handle other components");
        return null;
    }

    #region Methods

    public override Tweener ToAnimation()
    {
        // Resolves the target lazily when Awake found nothing or has not run yet.
        if (_targetObject == null)
            _targetObject = GetTargetObject();

        // AnimationCurve acts as a marker value: the tween then eases along the curve field
        // instead of using a built-in ease.
        if (easeType == EaseType.AnimationCurve)
        {
            tween = HOTween.To(_targetObject, duration, new TweenParms().Prop(_property, targetColor).Delay(delay).Ease(curve));
            return tween;
        }
        else
        {
            tween = HOTween.To(_targetObject, duration, new TweenParms().Prop(_property, targetColor).Delay(delay).Ease(easeType));
            return tween;
        }
    }

    /// <summary>
    /// A From tween jumps to targetColor and animates back to the component's current color.
    /// </summary>
    public override Tweener FromAnimation()
    {
        if (easeType == EaseType.AnimationCurve)
        {
            tween = HOTween.From(_targetObject, duration, new TweenParms().Prop(_property, targetColor).Delay(delay).Ease(curve));
            return tween;
        }
        else
        {
            tween = HOTween.From(_targetObject, duration, new TweenParms().Prop(_property, targetColor).Delay(delay).Ease(easeType));
            return tween;
        }
    }

    #endregion
} // end of class
