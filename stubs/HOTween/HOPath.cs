// Stands in for HOPath (namespace Holoville.HOTween.Path): a component holding path points that makes a PlugVector3Path.
using Holoville.HOTween.Plugins;
using UnityEngine;

namespace Holoville.HOTween.Path
{
    public class HOPath : MonoBehaviour
    {
        /// <summary>The path points. The game tweens them as offsets (Prop(..., true)).</summary>
        public Vector3[] Points = new Vector3[0];

        /// <summary>A curved path through Points that uses the tween's ease.</summary>
        public PlugVector3Path MakePlugVector3Path() => new PlugVector3Path(Points, true, PathType.Curved);
    }
}
