// Stands in for the HOTween 1.x enums EaseType, LoopType, UpdateType and PathType.
namespace Holoville.HOTween
{
    /// <summary>Linear, then the families in groups of In, Out, InOut (EaseCurves relies on this layout).</summary>
    public enum EaseType
    {
        Linear,
        EaseInSine, EaseOutSine, EaseInOutSine,
        EaseInQuad, EaseOutQuad, EaseInOutQuad,
        EaseInCubic, EaseOutCubic, EaseInOutCubic,
        EaseInQuart, EaseOutQuart, EaseInOutQuart,
        EaseInQuint, EaseOutQuint, EaseInOutQuint,
        EaseInExpo, EaseOutExpo, EaseInOutExpo,
        EaseInCirc, EaseOutCirc, EaseInOutCirc,
        EaseInElastic, EaseOutElastic, EaseInOutElastic,
        EaseInBack, EaseOutBack, EaseInOutBack,
        EaseInBounce, EaseOutBounce, EaseInOutBounce,
    }

    /// <summary>Yoyo plays odd loops backwards; YoyoInverse also inverts the ease on the way back;
    /// Incremental adds the change again on every loop.</summary>
    public enum LoopType { Restart, Yoyo, Incremental, YoyoInverse }

    /// <summary>Update/LateUpdate run on scaled time, TimeScaleIndependentUpdate on unscaled time,
    /// FixedUpdate in the fixed step.</summary>
    public enum UpdateType { Update, LateUpdate, FixedUpdate, TimeScaleIndependentUpdate }

    public enum PathType { Linear, Curved }
}
