/*
 * Small Vectrosity types: a VectorPoints line variant, a pair of Vector3 points, and a holder for
 * end-cap settings.
 */
using UnityEngine;

namespace Vectrosity
{
    /// <summary>
    /// Each of the six constructors forwards its arguments to the matching VectorLine constructor,
    /// adding true as the first argument; points may be Vector2 or Vector3, with no color, one
    /// color or a color array.
    /// </summary>
    public class VectorPoints : VectorLine
    {
        public VectorPoints(string name, Vector2[] points, Material material, float width)
            : base(true, name, points, material, width)
        {
        }

        public VectorPoints(string name, Vector2[] points, Color[] colors, Material material, float width)
            : base(true, name, points, colors, material, width)
        {
        }

        public VectorPoints(string name, Vector2[] points, Color color, Material material, float width)
            : base(true, name, points, color, material, width)
        {
        }

        public VectorPoints(string name, Vector3[] points, Material material, float width)
            : base(true, name, points, material, width)
        {
        }

        public VectorPoints(string name, Vector3[] points, Color[] colors, Material material, float width)
            : base(true, name, points, colors, material, width)
        {
        }

        public VectorPoints(string name, Vector3[] points, Color color, Material material, float width)
            : base(true, name, points, color, material, width)
        {
        }
    }

    /// <summary>
    /// Mutable value type: copies are independent, so changing p1 or p2 on a copy leaves the
    /// original unchanged.
    /// </summary>
    public struct Vector3Pair
    {
        public Vector3 p1, p2;

        public Vector3Pair(Vector3 point1, Vector3 point2)
        {
            p1 = point1;
            p2 = point2;
        }
    }

    public class CapInfo
    {
        public EndCap capType;
        public Material material;
        public Texture2D texture;
        public float ratio1, ratio2, offset;

        /// <summary>
        /// Stores the material and texture references as given.
        /// </summary>
        public CapInfo(EndCap capType, Material material, Texture2D texture, float ratio1, float ratio2, float offset)
        {
            this.capType = capType;
            this.material = material;
            this.texture = texture;
            this.ratio1 = ratio1;
            this.ratio2 = ratio2;
            this.offset = offset;
        }
    }
}
