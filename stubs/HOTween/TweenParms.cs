// Stands in for HOTween's TweenParms (chained settings for HOTween.To), TweenEvent and TweenDelegate.
using System;
using System.Collections.Generic;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;
using UnityEngine;

namespace Holoville.HOTween.Core
{
    public static class TweenDelegate
    {
        public delegate void TweenCallback();
        public delegate void TweenCallbackWParms(TweenEvent p_callbackData);
    }
}

namespace Holoville.HOTween
{
    /// <summary>What a TweenCallbackWParms handler receives: the tween and the params given with the callback.</summary>
    public class TweenEvent
    {
        internal TweenEvent(IHOTweenComponent tween, object[] parms) { this.tween = tween; this.parms = parms; }
        public IHOTweenComponent tween { get; }
        public object[] parms { get; }
    }

    /// <summary>
    /// HOTween's own TweenParms also offers settings such as Id, AutoKill, TimeScale, SpeedBased,
    /// OnStart and OnStepComplete; this stub keeps only props, delay, ease, loops, update type and
    /// the update and complete callbacks.
    /// </summary>
    public class TweenParms
    {
        internal List<KeyValuePair<string, ABSTweenPlugin>> props = new List<KeyValuePair<string, ABSTweenPlugin>>();
        internal float delay;
        internal EaseType ease = HOTween.defEaseType;
        internal float overshootOrAmplitude = HOTween.defEaseOvershootOrAmplitude;
        internal float period = HOTween.defEasePeriod;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal UpdateType? updateType;
        internal TweenDelegate.TweenCallback onUpdate, onComplete;
        internal TweenDelegate.TweenCallbackWParms onUpdateWParms, onCompleteWParms;
        internal object[] onUpdateParms, onCompleteParms;

        internal TweenParms Copy() => (TweenParms)MemberwiseClone();

        /// <summary>Tweens a property along a plug-in (PlugVector3Path); the plug-in keeps its own isRelative.</summary>
        public TweenParms Prop(string p_propName, ABSTweenPlugin p_plugin)
        {
            props.Add(new KeyValuePair<string, ABSTweenPlugin>(p_propName, p_plugin));
            return this;
        }

        public TweenParms Prop(string p_propName, object p_endVal) => Prop(p_propName, p_endVal, false);

        /// <summary>End value is a Vector3 (euler angles for "rotation"/"localRotation") or a plug-in.
        /// Relative means the value is added to the start value.</summary>
        public TweenParms Prop(string p_propName, object p_endVal, bool p_isRelative)
        {
            ABSTweenPlugin plug = p_endVal as ABSTweenPlugin;
            if (plug == null)
            {
                // Only Vector3 end values or plug-ins are accepted here, and anything else throws
                // at once, whereas HOTween itself also tweens floats, ints, colours, quaternions
                // and other types through its own plug-ins.
                if (!(p_endVal is Vector3 v))
                    throw new ArgumentException("HOTween stand-in: only Vector3 end values are supported (property '" + p_propName + "')");
                plug = new PlugVector3(v);
            }
            plug.isRelative = p_isRelative;
            return Prop(p_propName, plug);
        }

        public TweenParms Delay(float p_delay) { delay = p_delay; return this; }

        public TweenParms Ease(EaseType p_easeType) => Ease(p_easeType, HOTween.defEaseOvershootOrAmplitude, HOTween.defEasePeriod);

        public TweenParms Ease(EaseType p_easeType, float p_overshoot) => Ease(p_easeType, p_overshoot, HOTween.defEasePeriod);

        public TweenParms Ease(EaseType p_easeType, float p_amplitude, float p_period)
        {
            ease = p_easeType; overshootOrAmplitude = p_amplitude; period = p_period;
            return this;
        }

        /// <summary>-1 loops forever.</summary>
        public TweenParms Loops(int p_loops, LoopType p_loopType) { loops = p_loops; loopType = p_loopType; return this; }

        public TweenParms UpdateType(UpdateType p_updateType) { updateType = p_updateType; return this; }

        public TweenParms OnUpdate(TweenDelegate.TweenCallback p_function) { onUpdate = p_function; return this; }

        public TweenParms OnUpdate(TweenDelegate.TweenCallbackWParms p_function, params object[] p_funcParms)
        {
            onUpdateWParms = p_function; onUpdateParms = p_funcParms;
            return this;
        }

        public TweenParms OnComplete(TweenDelegate.TweenCallback p_function) { onComplete = p_function; return this; }

        public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms p_function, params object[] p_funcParms)
        {
            onCompleteWParms = p_function; onCompleteParms = p_funcParms;
            return this;
        }
    }
}
