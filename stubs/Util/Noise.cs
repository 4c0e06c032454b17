// Stand-in for the project's Util.Noise helper: 3D Perlin gradient noise mapped to 0..1.
using System;

namespace Util
{
    public static class Noise
    {
        private static readonly int[] perm = BuildPermutation(1337);

        // Twelve gradient directions: the edge midpoints of a cube.
        private static readonly int[,] grad =
        {
            { 1, 1, 0 }, { -1, 1, 0 }, { 1, -1, 0 }, { -1, -1, 0 },
            { 1, 0, 1 }, { -1, 0, 1 }, { 1, 0, -1 }, { -1, 0, -1 },
            { 0, 1, 1 }, { 0, -1, 1 }, { 0, 1, -1 }, { 0, -1, -1 },
        };

        // Smooth, continuous noise; 0.5 at every integer lattice point, within 0..1 everywhere.
        public static float GetNoise(double x, double y, double z)
        {
            double fx = Math.Floor(x), fy = Math.Floor(y), fz = Math.Floor(z);
            int X = (int)((long)fx & 255), Y = (int)((long)fy & 255), Z = (int)((long)fz & 255);
            x -= fx; y -= fy; z -= fz;
            double u = Fade(x), v = Fade(y), w = Fade(z);

            int a = perm[X] + Y, aa = perm[a] + Z, ab = perm[a + 1] + Z;
            int b = perm[X + 1] + Y, ba = perm[b] + Z, bb = perm[b + 1] + Z;

            double n = Lerp(w,
                Lerp(v, Lerp(u, Dot(perm[aa], x, y, z), Dot(perm[ba], x - 1, y, z)),
                        Lerp(u, Dot(perm[ab], x, y - 1, z), Dot(perm[bb], x - 1, y - 1, z))),
                Lerp(v, Lerp(u, Dot(perm[aa + 1], x, y, z - 1), Dot(perm[ba + 1], x - 1, y, z - 1)),
                        Lerp(u, Dot(perm[ab + 1], x, y - 1, z - 1), Dot(perm[bb + 1], x - 1, y - 1, z - 1))));

            double r = (n + 1.0) * 0.5;
            return (float)(r < 0 ? 0 : r > 1 ? 1 : r);
        }

        private static double Fade(double t) { return t * t * t * (t * (t * 6 - 15) + 10); }

        private static double Lerp(double t, double a, double b) { return a + t * (b - a); }

        private static double Dot(int hash, double x, double y, double z)
        {
            int g = hash % 12;
            return grad[g, 0] * x + grad[g, 1] * y + grad[g, 2] * z;
        }

        // 0..255 shuffled with a small fixed-seed LCG, doubled so indices up to 511 need no wrap.
        private static int[] BuildPermutation(uint seed)
        {
            int[] p = new int[256];
            for (int i = 0; i < 256; i++) p[i] = i;
            for (int i = 255; i > 0; i--)
            {
                seed = seed * 1664525u + 1013904223u;
                int j = (int)((seed >> 8) % (uint)(i + 1));
                int t = p[i]; p[i] = p[j]; p[j] = t;
            }
            int[] doubled = new int[512];
            for (int i = 0; i < 512; i++) doubled[i] = p[i & 255];
            return doubled;
        }
    }
}
