// Stands in for HOTween's plug-ins: ABSTweenPlugin, the plain Vector3 one behind Prop(name, value), and PlugVector3Path.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween.Plugins.Core
{
    /// <summary>Turns eased progress (0..1) into a Vector3 value, from the value read when the tween starts.</summary>
    public abstract class ABSTweenPlugin
    {
        internal bool isRelative;
        /// <summary>When set, used instead of the tween's ease.</summary>
        internal EaseType? easeType;

        internal ABSTweenPlugin Copy() => (ABSTweenPlugin)MemberwiseClone();
        internal abstract void Startup(Vector3 current);
        internal abstract Vector3 Evaluate(float e);
        /// <summary>LoopType.Incremental: the next loop starts where this one ended.</summary>
        internal virtual void Increment() { }
        /// <summary>Back to the values taken at Startup.</summary>
        internal virtual void Rewind() { }
        internal virtual void Orient(object target, float e) { }
    }

    internal sealed class PlugVector3 : ABSTweenPlugin
    {
        readonly Vector3 endVal;
        /// <summary>Euler angles of a rotation: an absolute end value turns the short way round.</summary>
        internal bool angular;
        Vector3 start, change, firstStart;

        internal PlugVector3(Vector3 endVal) { this.endVal = endVal; }

        internal override void Startup(Vector3 current)
        {
            firstStart = start = current;
            change = isRelative ? endVal : endVal - current;
            if (angular && !isRelative) change = new Vector3(Wrap(change.x), Wrap(change.y), Wrap(change.z));
        }

        static float Wrap(float a)
        {
            a %= 360f;
            if (a > 180f) a -= 360f;
            if (a <= -180f) a += 360f;
            return a;
        }

        internal override Vector3 Evaluate(float e) => start + change * e;
        internal override void Increment() => start += change;
        internal override void Rewind() => start = firstStart;
    }
}

namespace Holoville.HOTween.Plugins
{
    using Holoville.HOTween.Plugins.Core;

    /// <summary>Moves along waypoints, starting from the current value (relative: waypoints are offsets
    /// from it). Linear goes straight between points, Curved along a Catmull-Rom spline; both at
    /// constant speed by segment length.</summary>
    public class PlugVector3Path : ABSTweenPlugin
    {
        readonly Vector3[] path;
        readonly PathType type;
        bool orient;
        Vector3[] pts;
        float[] dist;

        public PlugVector3Path(Vector3[] p_path, EaseType p_easeType, bool p_isRelative, PathType p_type = PathType.Curved)
            : this(p_path, p_isRelative, p_type)
        {
            easeType = p_easeType;
        }

        /// <summary>Without an ease of its own: the tween's ease applies (HOPath).</summary>
        internal PlugVector3Path(Vector3[] p_path, bool p_isRelative, PathType p_type)
        {
            path = p_path ?? new Vector3[0];
            isRelative = p_isRelative;
            type = p_type;
        }

        /// <summary>The target Transform looks along the path as it moves.</summary>
        public PlugVector3Path OrientToPath() { orient = true; return this; }

        internal override void Startup(Vector3 current)
        {
            var list = new List<Vector3> { current };
            foreach (Vector3 w in path)
            {
                Vector3 p = isRelative ? current + w : w;
                if ((p - list[list.Count - 1]).sqrMagnitude > 1e-10f) list.Add(p);
            }
            pts = list.ToArray();
            dist = new float[pts.Length];
            for (int i = 1; i < pts.Length; i++) dist[i] = dist[i - 1] + (pts[i] - pts[i - 1]).magnitude;
        }

        internal override Vector3 Evaluate(float e)
        {
            int n = pts.Length;
            float total = dist[n - 1];
            if (n == 1 || total <= 0) return pts[n - 1];
            float d = Math.Max(0f, Math.Min(1f, e)) * total;
            int i = 1;
            while (i < n - 1 && dist[i] < d) i++;
            float u = (d - dist[i - 1]) / (dist[i] - dist[i - 1]);
            Vector3 p1 = pts[i - 1], p2 = pts[i];
            if (type == PathType.Linear) return p1 + (p2 - p1) * u;
            Vector3 p0 = pts[Math.Max(0, i - 2)], p3 = pts[Math.Min(n - 1, i + 1)];
            return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u)
                           + ((p3 - p0) + 3f * (p1 - p2)) * (u * u * u));
        }

        internal override void Orient(object target, float e)
        {
            if (!orient || !(target is Transform tr)) return;
            Vector3 dir = e < 0.99f ? Evaluate(e + 0.01f) - Evaluate(e) : Evaluate(e) - Evaluate(e - 0.01f);
            if (dir.sqrMagnitude > 1e-12f) tr.LookAt(tr.position + dir);
        }
    }
}
