// Stands in for the HOTween static class: HOTween.To, Kill/Complete/Restart, defaults, and the hidden driver GameObject that ticks tweens.
using System.Collections.Generic;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
    public static class HOTween
    {
        public static UpdateType defUpdateType = UpdateType.Update;
        public static float defEaseOvershootOrAmplitude = 1.70158f;
        public static float defEasePeriod = 0;
        internal static EaseType defEaseType = EaseType.EaseOutQuad;
        internal static bool overwrite;

        static readonly List<ABSTweenComponent> tweens = new List<ABSTweenComponent>();
        static HOTweenComponent driver;

        /// <summary>Only the overwrite flag matters: a starting tween then takes its properties away
        /// from older running tweens on the same target.</summary>
        public static void Init(bool p_permanentInstance, bool p_renameInstanceToCountTweens, bool p_allowOverwriteManager)
        {
            overwrite = p_allowOverwriteManager;
            EnsureDriver();
        }

        /// <summary>Starts at once (after the delay); start values are read when it starts.</summary>
        public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
        {
            var t = new Tweener(p_target, p_duration, p_parms);
            t.Play();
            return t;
        }

        public static int Kill()
        {
            int n = 0;
            foreach (var t in Live()) { t.Kill(); n++; }
            tweens.Clear();
            return n;
        }

        public static int Kill(Tweener p_tweener)
        {
            if (p_tweener == null || p_tweener.killed) return 0;
            p_tweener.Kill();
            return 1;
        }

        /// <summary>Sends every tween to its end and fires OnComplete; infinite loops are left running.</summary>
        public static int Complete()
        {
            int n = 0;
            foreach (var t in Live()) { t.Finish(); if (t.isComplete) n++; }
            return n;
        }

        public static int Complete(Tweener p_tweener)
        {
            if (p_tweener == null) return 0;
            p_tweener.Finish();
            return p_tweener.isComplete ? 1 : 0;
        }

        public static int Restart()
        {
            var live = Live();
            foreach (var t in live) t.Reset();
            return live.Count;
        }

        internal static void Register(ABSTweenComponent t)
        {
            EnsureDriver();
            if (!tweens.Contains(t)) tweens.Add(t);
        }

        internal static void OverwriteOthers(Tweener starting)
        {
            foreach (var t in tweens)
                if (t != starting && t is Tweener o && o.started && !o.killed && !o.complete && !o.inSequence)
                    o.Overwrite(starting);
        }

        /// <summary>Called by the driver: FixedUpdate tweens in the fixed step, the others every frame.</summary>
        internal static void Tick(bool fixedStep, float scaledDt, float unscaledDt)
        {
            foreach (var t in Live())
            {
                if ((t.updateType == UpdateType.FixedUpdate) != fixedStep || !Alive(t)) continue;
                t.Step(t.updateType == UpdateType.TimeScaleIndependentUpdate ? unscaledDt : scaledDt);
            }
            tweens.RemoveAll(t => !Alive(t));
        }

        static bool Alive(ABSTweenComponent t) => !t.killed && !t.complete && !t.inSequence;

        static List<ABSTweenComponent> Live() => tweens.FindAll(Alive);

        /// <summary>Creates the driver on first use, and again if it was destroyed (a reset world:
        /// the old tweens go with it).</summary>
        static void EnsureDriver()
        {
            if (driver != null) return;
            if (!ReferenceEquals(driver, null)) tweens.Clear();
            var go = new GameObject("HOTween");
            Object.DontDestroyOnLoad(go);
            driver = go.AddComponent<HOTweenComponent>();
        }
    }
}

namespace Holoville.HOTween.Core
{
    /// <summary>The MonoBehaviour on the hidden "HOTween" GameObject that ticks all tweens.</summary>
    public class HOTweenComponent : MonoBehaviour
    {
        void Update() => HOTween.Tick(false, Time.deltaTime, Time.unscaledDeltaTime);

        void FixedUpdate() => HOTween.Tick(true, Time.fixedDeltaTime, Time.fixedDeltaTime);
    }
}
