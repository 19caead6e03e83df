/*
 * Fades a full-screen overlay to opaque black or to transparent over FadeDuration seconds with a
 * HOTween tween. The tween uses time-scale-independent updates, so fades still play while the
 * game's time scale is 0. FadeIn calls its callback once the screen is black; FadeOut takes none.
 * Only the latest fade is kept in fadeTween.
 */
using UnityEngine;
using Holoville.HOTween;

public class ScreenTransitionController : MonoBehaviour
{
    private static ScreenTransitionController _instance = null;

    private const float FadeDuration = 0.3f;

    // A full-screen sprite over the world; transparent when no fade is shown.
    public tk2dSprite overlay;

    private Tweener fadeTween;

    public static ScreenTransitionController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(ScreenTransitionController)) as ScreenTransitionController;
                if (_instance == null)
                {
                    Debug.LogError("Could not locate a ScreenTransitionController object in the scene.");
                }
            }
            return _instance;
        }
    }

    public void FadeIn(System.Action callback)
    {
        // The callback must not be null: the lambda invokes it unchecked when the fade completes.
        Fade(new Color(0f, 0f, 0f, 1f), () => callback());
    }

    public void FadeOut()
    {
        Fade(new Color(0f, 0f, 0f, 0f), null);
    }

    private void Fade(Color target, Holoville.HOTween.Core.TweenDelegate.TweenCallback onComplete)
    {
        // A new fade replaces one still running; callers often fade out from a fade in's callback.
        if (fadeTween != null)
        {
            fadeTween.Kill();
        }

        var parms = new TweenParms()
            .Prop("color", target)
            .UpdateType(UpdateType.TimeScaleIndependentUpdate);
        if (onComplete != null)
        {
            parms.OnComplete(onComplete);
        }
        fadeTween = HOTween.To(overlay, FadeDuration, parms);
    }
}
