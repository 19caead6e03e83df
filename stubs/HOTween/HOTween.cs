// Stand-in for the HOTween tween library: a small working tween engine driven by the headless engine's frame loop.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    public enum UpdateType
    {
        Update,
        LateUpdate,
        FixedUpdate,
        TimeScaleIndependentUpdate
    }

    public enum CallbackType
    {
        OnStart,
        OnComplete,
        OnRewinded
    }

    public static class HOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static HOTweenDriver driver;

        public static Tweener To(object target, float duration, TweenParms parms)
        {
            return new Tweener(target, duration, parms, Tweener.Mode.To, 0, 0);
        }

        // Jumps to the given values now and tweens back to the values that were there.
        public static Tweener From(object target, float duration, TweenParms parms)
        {
            return new Tweener(target, duration, parms, Tweener.Mode.From, 0, 0);
        }

        // Starts offset by the props' values (times amplitude) and settles back to the start.
        public static Tweener Shake(object target, float duration, TweenParms parms, float amplitude, float period)
        {
            return new Tweener(target, duration, parms, Tweener.Mode.Shake, amplitude, period);
        }

        internal static void Add(Tween tween)
        {
            if (driver == null)
            {
                KillAll();
                driver = new GameObject("HOTween").AddComponent<HOTweenDriver>();
            }
            tweens.Add(tween);
        }

        internal static void Remove(Tween tween)
        {
            tweens.Remove(tween);
        }

        // A copy is walked: callbacks create and kill tweens while it runs.
        internal static void Advance(UpdateType type, float deltaTime)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.updateType == type)
                    tween.Step(deltaTime);
            }
        }

        // The driver goes when a scene loads, and with it the tweens of that scene.
        internal static void DriverDestroyed(HOTweenDriver destroyed)
        {
            if (ReferenceEquals(destroyed, driver))
                KillAll();
        }

        static void KillAll()
        {
            foreach (Tween tween in tweens.ToArray())
                tween.Kill();
            tweens.Clear();
        }
    }

    // The hidden object that advances every tween once a frame, each in its own update.
    internal class HOTweenDriver : MonoBehaviour
    {
        void Update()
        {
            HOTween.Advance(UpdateType.Update, Time.deltaTime);
            HOTween.Advance(UpdateType.TimeScaleIndependentUpdate, Time.unscaledDeltaTime);
        }

        void LateUpdate()
        {
            HOTween.Advance(UpdateType.LateUpdate, Time.deltaTime);
        }

        void FixedUpdate()
        {
            HOTween.Advance(UpdateType.FixedUpdate, Time.deltaTime);
        }

        void OnDestroy()
        {
            HOTween.DriverDestroyed(this);
        }
    }
}
