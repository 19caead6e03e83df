// Stand-in for the HOTween tween library: the chained parameter builders for tweeners and sequences.
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
    /// <summary>
    /// Holds only the setters the game uses. HOTween's TweenParms also offers Id, SpeedBased,
    /// OnStart, OnPlay, OnPause and more.
    /// </summary>
    public class TweenParms
    {
        internal class PropSpec
        {
            public string name;
            public object value;
            public bool relative;
        }

        internal readonly List<PropSpec> props = new List<PropSpec>();
        internal EaseType easeType = EaseType.EaseOutQuad;
        internal AnimationCurve curve;
        internal float delay;
        internal bool autoKill = true;
        internal int loops = 1;
        internal LoopType loopType;
        internal UpdateType updateType;
        internal TweenDelegate.TweenCallback onComplete, onUpdate, onStepComplete;

        public TweenParms Prop(string propName, object endValue)
        {
            return Prop(propName, endValue, false);
        }

        public TweenParms Prop(string propName, object endValue, bool isRelative)
        {
            props.Add(new PropSpec { name = propName, value = endValue, relative = isRelative });
            return this;
        }

        public TweenParms Ease(EaseType ease)
        {
            easeType = ease;
            return this;
        }

        public TweenParms Ease(AnimationCurve animationCurve)
        {
            easeType = EaseType.AnimationCurve;
            curve = animationCurve;
            return this;
        }

        public TweenParms Delay(float seconds)
        {
            delay = seconds;
            return this;
        }

        public TweenParms AutoKill(bool active)
        {
            autoKill = active;
            return this;
        }

        public TweenParms Loops(int count)
        {
            return Loops(count, LoopType.Restart);
        }

        public TweenParms Loops(int count, LoopType type)
        {
            loops = count;
            loopType = type;
            return this;
        }

        public TweenParms UpdateType(UpdateType type)
        {
            updateType = type;
            return this;
        }

        public TweenParms OnComplete(TweenDelegate.TweenCallback callback)
        {
            onComplete = callback;
            return this;
        }

        public TweenParms OnUpdate(TweenDelegate.TweenCallback callback)
        {
            onUpdate = callback;
            return this;
        }

        public TweenParms OnStepComplete(TweenDelegate.TweenCallback callback)
        {
            onStepComplete = callback;
            return this;
        }
    }

    /// <summary>
    /// HOTween's SequenceParms also offers Id and callbacks such as OnComplete, which this class
    /// lacks.
    /// </summary>
    public class SequenceParms
    {
        internal bool autoKill = true;
        internal int loops = 1;
        internal LoopType loopType;
        internal UpdateType updateType;

        public SequenceParms AutoKill(bool active)
        {
            autoKill = active;
            return this;
        }

        public SequenceParms Loops(int count)
        {
            return Loops(count, LoopType.Restart);
        }

        public SequenceParms Loops(int count, LoopType type)
        {
            loops = count;
            loopType = type;
            return this;
        }

        public SequenceParms UpdateType(UpdateType type)
        {
            updateType = type;
            return this;
        }
    }
}
