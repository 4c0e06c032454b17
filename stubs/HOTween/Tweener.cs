// Stands in for HOTween's IHOTweenComponent, ABSTweenComponent and Tweener: one tween of Vector3 properties on a target.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;
using UnityEngine;

namespace Holoville.HOTween
{
    public interface IHOTweenComponent
    {
        /// <summary>Length of one loop, delay excluded.</summary>
        float duration { get; }
        /// <summary>Time reached within the current loop, delay excluded.</summary>
        float elapsed { get; }
        bool isComplete { get; }
    }

    public class Tweener : ABSTweenComponent
    {
        sealed class Prop
        {
            public string name;
            public ABSTweenPlugin plug;
            public Func<Vector3> get;
            public Action<Vector3> set;
        }

        readonly object target;
        readonly float _duration;
        readonly TweenParms p;
        readonly List<Prop> props = new List<Prop>();
        float delayLeft, time;
        int loopsDone;

        internal Tweener(object target, float duration, TweenParms parms)
        {
            this.target = target;
            _duration = duration;
            p = parms.Copy();
            delayLeft = p.delay;
            updateType = p.updateType ?? HOTween.defUpdateType;
            foreach (var kv in parms.props) props.Add(MakeProp(target, kv.Key, kv.Value.Copy()));
        }

        public override float duration => _duration;
        public override float elapsed => time;

        internal override float FullLength => p.delay + _duration * Math.Max(1, p.loops);

        internal override void Step(float dt)
        {
            if (killed || complete) return;
            if (target == null || (target is UnityEngine.Object uo && uo == null)) { killed = true; return; }
            if (delayLeft > 0)
            {
                delayLeft -= dt;
                if (delayLeft > 0) return;
                dt = -delayLeft;
                delayLeft = 0;
            }
            if (!started) Startup();
            time += dt;
            bool done = _duration <= 0;
            while (!done && time >= _duration)
            {
                if (p.loops >= 0 && loopsDone + 1 >= Math.Max(1, p.loops)) { done = true; break; }
                time -= _duration;
                NextLoop();
            }
            if (done) time = Math.Max(0, _duration);
            Apply();
            FireUpdate();
            if (done) Finished();
        }

        internal override void Finish()
        {
            if (killed || complete || p.loops < 0) return;   // infinite loops cannot be completed
            if (!started) Startup();
            delayLeft = 0;
            while (loopsDone + 1 < Math.Max(1, p.loops)) NextLoop();
            time = _duration;
            Apply();
            FireUpdate();
            Finished();
        }

        internal override void Reset()
        {
            killed = false;
            complete = false;
            delayLeft = p.delay;
            time = 0;
            loopsDone = 0;
            if (!started) return;
            foreach (var pr in props) pr.plug.Rewind();
            Apply();
        }

        /// <summary>Drops the named properties (the overwrite manager); kills the tween when none are left.</summary>
        internal void Overwrite(Tweener newer)
        {
            if (!ReferenceEquals(newer.target, target)) return;
            props.RemoveAll(pr => newer.props.Exists(n => n.name == pr.name));
            if (props.Count == 0) killed = true;
        }

        void Startup()
        {
            started = true;
            foreach (var pr in props) pr.plug.Startup(pr.get());
            if (HOTween.overwrite) HOTween.OverwriteOthers(this);
        }

        void NextLoop()
        {
            loopsDone++;
            if (p.loopType == LoopType.Incremental)
                foreach (var pr in props) pr.plug.Increment();
        }

        void Apply()
        {
            float t = _duration > 0 ? Math.Min(1f, time / _duration) : 1f;
            bool back = loopsDone % 2 == 1 && (p.loopType == LoopType.Yoyo || p.loopType == LoopType.YoyoInverse);
            foreach (var pr in props)
            {
                EaseType ease = pr.plug.easeType ?? p.ease;
                float e = !back ? Ease(ease, t)
                    : p.loopType == LoopType.Yoyo ? Ease(ease, 1 - t) : 1 - Ease(ease, t);
                pr.set(pr.plug.Evaluate(e));
                pr.plug.Orient(target, e);
            }
        }

        float Ease(EaseType ease, float t) => EaseCurves.Eval(ease, t, p.overshootOrAmplitude, p.period);

        void FireUpdate()
        {
            p.onUpdate?.Invoke();
            p.onUpdateWParms?.Invoke(new TweenEvent(this, p.onUpdateParms));
        }

        void Finished()
        {
            complete = true;
            p.onComplete?.Invoke();
            p.onCompleteWParms?.Invoke(new TweenEvent(this, p.onCompleteParms));
        }

        static Prop MakeProp(object target, string name, ABSTweenPlugin plug)
        {
            var pr = new Prop { name = name, plug = plug };
            if (target is Transform tr)
            {
                switch (name)
                {
                    case "position": pr.get = () => tr.position; pr.set = v => tr.position = v; return pr;
                    case "localPosition": pr.get = () => tr.localPosition; pr.set = v => tr.localPosition = v; return pr;
                    case "localScale": pr.get = () => tr.localScale; pr.set = v => tr.localScale = v; return pr;
                    case "eulerAngles": pr.get = () => tr.eulerAngles; pr.set = v => tr.eulerAngles = v; return pr;
                    case "localEulerAngles": pr.get = () => tr.localEulerAngles; pr.set = v => tr.localEulerAngles = v; return pr;
                    case "rotation":
                    case "localRotation":
                        // Quaternion properties take a Vector3 euler end value; an absolute one turns the short way.
                        if (plug is PlugVector3 pv) pv.angular = true;
                        if (name == "rotation") { pr.get = () => tr.eulerAngles; pr.set = v => tr.eulerAngles = v; }
                        else { pr.get = () => tr.localEulerAngles; pr.set = v => tr.localEulerAngles = v; }
                        return pr;
                }
            }
            // Any other Vector3 property or field, by reflection.
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            Type ty = target.GetType();
            PropertyInfo pi = ty.GetProperty(name, flags);
            // Only readable and writable Vector3 properties and Vector3 fields are found here,
            // whereas HOTween itself also tweens members of its other supported types by
            // reflection.
            if (pi != null && pi.PropertyType == typeof(Vector3) && pi.CanRead && pi.CanWrite)
            {
                pr.get = () => (Vector3)pi.GetValue(target);
                pr.set = v => pi.SetValue(target, v);
                return pr;
            }
            FieldInfo fi = ty.GetField(name, flags);
            if (fi != null && fi.FieldType == typeof(Vector3))
            {
                pr.get = () => (Vector3)fi.GetValue(target);
                pr.set = v => fi.SetValue(target, v);
                return pr;
            }
            throw new ArgumentException("HOTween stand-in: no Vector3 property '" + name + "' on " + ty.Name);
        }
    }
}

namespace Holoville.HOTween.Core
{
    /// <summary>Base of Tweener and Sequence. The HOTween driver calls Step with the frame's time.</summary>
    public abstract class ABSTweenComponent : IHOTweenComponent
    {
        internal UpdateType updateType;
        internal bool killed, started, complete, inSequence, playing;

        /// <summary>
        /// HOTween's own ABSTweenComponent also gives each tween Pause, Rewind, Restart, Reverse,
        /// Complete and GoTo; this stub has only Kill and Play, and restart and completion go
        /// through the static HOTween class instead.
        /// </summary>
        public bool isComplete => complete;
        public abstract float duration { get; }
        public abstract float elapsed { get; }

        /// <summary>Stops the tween where it is; no OnComplete.</summary>
        public void Kill() => killed = true;

        /// <summary>Starts a Sequence (tweens from HOTween.To are already playing).</summary>
        public void Play()
        {
            if (playing || inSequence) return;
            playing = true;
            HOTween.Register(this);
        }

        /// <summary>Delay plus all loops (one loop when infinite): the time taken inside a Sequence.</summary>
        internal abstract float FullLength { get; }
        internal abstract void Step(float dt);
        /// <summary>Jumps to the end and fires OnComplete (HOTween.Complete).</summary>
        internal abstract void Finish();
        /// <summary>Back to the start values, delay included (HOTween.Restart).</summary>
        internal abstract void Reset();
    }
}
