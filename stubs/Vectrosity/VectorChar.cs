// Stand-in for Vectrosity's VectorChar font table: stroke glyphs as segment end-point pairs, indexed by ASCII code.
using UnityEngine;

namespace Vectrosity
{
    public static class VectorChar
    {
        // Glyphs sit in a 0.6 wide, 1 high cell: x 0..0.6, y 0 (top) down to -1 (bottom).
        // Every entry is non-null; characters without strokes (space included) are empty.
        private static readonly Vector2[][] glyphs = Build();

        public static Vector2[][] data { get { return glyphs; } }

        private static Vector2[][] Build()
        {
            Vector2[][] d = new Vector2[256][];
            for (int i = 0; i < d.Length; i++) d[i] = new Vector2[0];

            d['L'] = S(0, 0, 0, -1, 0, -1, 0.6f, -1);
            d['O'] = S(0, 0, 0.6f, 0, 0.6f, 0, 0.6f, -1, 0.6f, -1, 0, -1, 0, -1, 0, 0);
            d['A'] = S(0, -1, 0.3f, 0, 0.3f, 0, 0.6f, -1, 0.15f, -0.5f, 0.45f, -0.5f);
            d['D'] = S(0, 0, 0, -1, 0, 0, 0.4f, 0, 0.4f, 0, 0.6f, -0.25f,
                       0.6f, -0.25f, 0.6f, -0.75f, 0.6f, -0.75f, 0.4f, -1, 0.4f, -1, 0, -1);
            d['I'] = S(0.3f, 0, 0.3f, -1, 0.1f, 0, 0.5f, 0, 0.1f, -1, 0.5f, -1);
            d['N'] = S(0, -1, 0, 0, 0, 0, 0.6f, -1, 0.6f, -1, 0.6f, 0);
            d['G'] = S(0.6f, 0, 0, 0, 0, 0, 0, -1, 0, -1, 0.6f, -1,
                       0.6f, -1, 0.6f, -0.5f, 0.6f, -0.5f, 0.3f, -0.5f);
            d['.'] = S(0.25f, -0.95f, 0.35f, -0.95f);
            return d;
        }

        // Flat x,y list -> points; consecutive points pair up as (start, end) of one segment.
        private static Vector2[] S(params float[] xy)
        {
            Vector2[] p = new Vector2[xy.Length / 2];
            for (int i = 0; i < p.Length; i++) p[i] = new Vector2(xy[2 * i], xy[2 * i + 1]);
            return p;
        }
    }
}
