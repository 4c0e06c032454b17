// Stands in for HOTween's Sequence: appended tweens and intervals played one after another on the sequence's clock.
using System;
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
    public class Sequence : ABSTweenComponent
    {
        readonly List<(float start, ABSTweenComponent tween)> items = new List<(float, ABSTweenComponent)>();
        float total, time;

        public Sequence() { updateType = HOTween.defUpdateType; }

        public override float duration => total;
        public override float elapsed => time;
        internal override float FullLength => total;

        /// <summary>Takes the tween away from HOTween's own list; it now runs when the sequence reaches it.
        /// Its delay counts as part of its length.</summary>
        public float Append(IHOTweenComponent p_twMember)
        {
            var c = (ABSTweenComponent)p_twMember;
            c.inSequence = true;
            items.Add((total, c));
            total += c.FullLength;
            return total;
        }

        public float AppendInterval(float p_duration)
        {
            total += p_duration;
            return total;
        }

        internal override void Step(float dt)
        {
            if (killed || complete) return;
            started = true;
            float prev = time;
            time = Math.Min(total, time + dt);
            foreach (var (start, tw) in items)
            {
                if (time < start || tw.isComplete) continue;
                float end = start + tw.FullLength;
                tw.Step(Math.Max(0, Math.Min(time, end) - Math.Max(prev, start)));
                if (time >= end) tw.Finish();   // float drift: make sure a passed member has ended
            }
            if (time >= total) complete = true;
        }

        internal override void Finish()
        {
            if (!killed && !complete) Step(total - time);
        }

        internal override void Reset()
        {
            killed = complete = false;
            time = 0;
            for (int i = items.Count - 1; i >= 0; i--) items[i].tween.Reset();
        }
    }
}
