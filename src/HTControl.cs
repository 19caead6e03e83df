/*
 * Base for components that build one HOTween tweener from inspector settings. GetTween dispatches
 * on animationType to FromAnimation or ToAnimation, and each subclass stores the tweener it builds
 * in tween. UpdateEaseType can later switch that stored tween between the forward and reverse
 * ease.
 */
using UnityEngine;

using Holoville.HOTween;


/**
 * Abstract class that all HOTweenUnity scripts inherit from (HTMoveAnimation, HTScaleAnimation, etc)
 */
public abstract class HTControl : MonoBehaviour
{
    #region Variables

    public HTAnimType animationType;
    public EaseType easeType;
    public EaseType reverseEaseType;

    public float duration = 0.5f;
    public float delay = 0;

    public HTSequenceId animationName;


    public UpdateType updateType;

    public Tweener tween;

    /// <summary>
    /// The fade and move subclasses pass this curve instead of an ease enum when easeType is
    /// AnimationCurve.
    /// </summary>
    [HideInInspector]
    public AnimationCurve curve;
    #endregion

    public abstract Tweener ToAnimation();
    public abstract Tweener FromAnimation();

    #region Methods

    public Tweener GetTween()
    {
        if (animationType == HTAnimType.From)
        {
            return FromAnimation();
        }
        else
        {
            return ToAnimation();
        }
    }

    /// <summary>
    /// Does nothing until a subclass has built a tween, and it changes only the ease of that
    /// existing tweener.
    /// </summary>
    public void UpdateEaseType(bool isReversing)
    {
        if (tween != null)
        {
            tween.easeType = isReversing ? reverseEaseType : easeType;
        }
    }

    #endregion
} // end of class
