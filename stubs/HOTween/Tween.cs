// Stand-in for the HOTween tween library: what tweeners and sequences share (time, loops, play state, callbacks).
using System;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
    /// <summary>
    /// Holds only part of what HOTween's tweeners and sequences share. The library also gives them
    /// ids, read-only elapsed-time and completed-loop counts, and more callbacks such as OnPause
    /// and OnPlay.
    /// </summary>
    public abstract class Tween
    {
        internal UpdateType updateType;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool autoKill = true;
        internal float duration;
        internal float delay, delayElapsed;
        internal float elapsed;
        internal bool started, startFired, reversed, killed, paused;
        internal TweenDelegate.TweenCallback onStart, onComplete, onRewinded, onUpdate, onStepComplete;

        public float timeScale = 1;

        public bool isPaused
        {
            get { return paused; }
        }

        internal float TotalDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : duration * Math.Max(loops, 1); }
        }

        // Reads the start values (a tweener, once, when it first runs).
        internal abstract void Startup();

        // Shows loop number `loop` at time t (0..duration) into it.
        internal abstract void Render(int loop, float t);

        internal virtual bool TargetDestroyed
        {
            get { return false; }
        }

        public void Play()
        {
            if (!killed)
                paused = false;
        }

        public void Pause()
        {
            paused = true;
        }

        public void PlayForward()
        {
            reversed = false;
            Play();
        }

        public void PlayBackwards()
        {
            reversed = true;
            Play();
        }

        public void Rewind()
        {
            if (killed)
                return;
            paused = true;
            reversed = false;
            startFired = false;
            delayElapsed = 0;
            elapsed = 0;
            if (started)
                RenderAt(0, false);
        }

        public void Complete()
        {
            if (killed || loops < 0 || (started && elapsed >= TotalDuration))
                return;
            delayElapsed = delay;
            if (!started)
                Startup();
            elapsed = TotalDuration;
            RenderAt(elapsed, true);
            reversed = false;
            paused = true;
            if (onComplete != null)
                onComplete();
            if (autoKill)
                Kill();
        }

        public virtual void Kill()
        {
            if (killed)
                return;
            killed = true;
            paused = true;
            HOTween.Remove(this);
        }

        // Infinite loops take the time modulo one period (two loops for a yoyo), finite ones clamp it.
        public void GoToAndPlay(float time)
        {
            if (killed)
                return;
            if (loops < 0)
            {
                float period = loopType == LoopType.Yoyo ? duration * 2 : duration;
                time = period > 0 ? time % period : 0;
                if (time < 0)
                    time += period;
            }
            else
            {
                time = Math.Min(Math.Max(time, 0), TotalDuration);
            }
            delayElapsed = delay;
            if (!started)
                Startup();
            elapsed = time;
            RenderAt(time, true);
            reversed = false;
            paused = false;
        }

        public void ApplyCallback(CallbackType callbackType, TweenDelegate.TweenCallback callback)
        {
            switch (callbackType)
            {
                case CallbackType.OnStart:
                    onStart = callback;
                    break;
                case CallbackType.OnComplete:
                    onComplete = callback;
                    break;
                case CallbackType.OnRewinded:
                    onRewinded = callback;
                    break;
            }
        }

        // One driver step. An unpaused tween at its end playing forward completes (OnComplete, then
        // AutoKill); at its start playing backward it is rewound (OnRewinded). Both pause it.
        internal void Step(float deltaTime)
        {
            if (killed || paused)
                return;
            if (TargetDestroyed)
            {
                Kill();
                return;
            }
            float dt = deltaTime * timeScale;
            if (!reversed && delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay)
                    return;
                dt = delayElapsed - delay;
                delayElapsed = delay;
            }
            if (!started)
            {
                if (reversed)
                {
                    Rewound();
                    return;
                }
                Startup();
            }
            if (!startFired && !reversed)
            {
                startFired = true;
                if (onStart != null)
                    onStart();
                if (killed || paused)
                    return;
            }
            float total = TotalDuration;
            float target = reversed ? elapsed - dt : elapsed + dt;
            if (target >= total - 0.00001f)
                target = total;
            if (target < 0.00001f)
                target = 0;
            MoveTo(target);
            if (onUpdate != null)
                onUpdate();
            if (killed || paused)
                return;
            if (!reversed && elapsed >= total)
            {
                paused = true;
                if (onComplete != null)
                    onComplete();
                if (autoKill)
                    Kill();
            }
            else if (reversed && elapsed <= 0)
            {
                Rewound();
            }
        }

        void Rewound()
        {
            paused = true;
            if (onRewinded != null)
                onRewinded();
        }

        // Moves from elapsed to target, passing through each loop boundary on the way (a sequence
        // needs the order), and raising OnStepComplete at each one passed forward.
        internal void MoveTo(float target)
        {
            float d = duration;
            if (d <= 0 || target == elapsed)
            {
                elapsed = target;
                RenderAt(target, !reversed);
                return;
            }
            if (target > elapsed)
            {
                for (int k = (int)Math.Floor(elapsed / d) + 1; k * d <= target; k++)
                {
                    Render(k - 1, d);
                    if (onStepComplete != null)
                        onStepComplete();
                    if (killed)
                        return;
                    if (k * d < target)
                        Render(k, 0);
                }
                elapsed = target;
                RenderAt(target, true);
            }
            else
            {
                for (int k = (int)Math.Ceiling(elapsed / d) - 1; k >= 1 && k * d > target; k--)
                {
                    Render(k, 0);
                    Render(k - 1, d);
                }
                elapsed = target;
                RenderAt(target, false);
            }
        }

        // Shows the full time `full` (loops included); at a loop boundary, fromBelow shows the
        // end of the earlier loop rather than the start of the next.
        internal void RenderAt(float full, bool fromBelow)
        {
            float d = duration;
            if (d <= 0)
            {
                Render(0, 0);
                return;
            }
            int last = loops < 0 ? int.MaxValue : Math.Max(loops, 1) - 1;
            int k = (int)Math.Floor(full / d);
            float t = full - k * d;
            if (k > last)
            {
                k = last;
                t = d;
            }
            else if (fromBelow && t <= 0 && k > 0)
            {
                k--;
                t = d;
            }
            Render(k, Math.Min(Math.Max(t, 0), d));
        }
    }
}
