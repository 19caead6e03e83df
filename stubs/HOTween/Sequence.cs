// Stand-in for the HOTween tween library: a sequence driving tweeners placed on its own timeline.
using System;
using System.Collections.Generic;

namespace Holoville.HOTween
{
    public class Sequence : Tween
    {
        class Item
        {
            public float time;
            public Tweener tween;
            public float last;

            public float Length
            {
                get { return tween.loops < 0 ? tween.duration : tween.TotalDuration; }
            }
        }

        // Kept in order of insert time, so children can be shown earliest first or last first.
        readonly List<Item> items = new List<Item>();
        float lastTime;

        public Sequence() : this(new SequenceParms())
        {
        }

        // A sequence waits for Play.
        public Sequence(SequenceParms parms)
        {
            loops = parms.loops;
            loopType = parms.loopType;
            autoKill = parms.autoKill;
            updateType = parms.updateType;
            paused = true;
            HOTween.Add(this);
        }

        // The tweener stops playing by itself; its own delay no longer counts, the time places it.
        public void Insert(float time, Tweener tween)
        {
            HOTween.Remove(tween);
            int index = items.Count;
            while (index > 0 && items[index - 1].time > time)
                index--;
            Item item = new Item { time = time, tween = tween };
            items.Insert(index, item);
            duration = Math.Max(duration, time + item.Length);
        }

        public void Append(Tweener tween)
        {
            Insert(duration, tween);
        }

        public void AppendInterval(float interval)
        {
            duration += interval;
        }

        internal override void Startup()
        {
            started = true;
        }

        // Yoyo plays odd loops backward. Children move in time order when time goes forward and in
        // reverse order when it goes back, so on a shared property the right child writes last. A
        // child reads its start values when the time first passes its insert time.
        internal override void Render(int loop, float t)
        {
            float time = loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - t : t;
            bool forward = time >= lastTime;
            for (int n = 0; n < items.Count; n++)
            {
                Item item = items[forward ? n : items.Count - 1 - n];
                float local = Math.Min(Math.Max(time - item.time, 0), item.Length);
                if (!item.tween.started)
                {
                    if (time <= item.time)
                        continue;
                    item.tween.Startup();
                }
                else if (local == item.last)
                {
                    continue;
                }
                item.last = local;
                item.tween.RenderAt(local, forward);
            }
            lastTime = time;
        }

        public override void Kill()
        {
            base.Kill();
            foreach (Item item in items)
                item.tween.Kill();
        }
    }
}
