// Stand-in for the Vectrosity line-drawing plug-in (VectorLine, VectorManager, VectorChar, EndCap): no renderer; lines record their data and draw calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public enum EndCap
    {
        None,
    }

    public class VectorLine
    {
        public string name;
        public bool usePoints;                 // true: points are drawn as dots, not segments
        public Vector2[] points2;              // the caller's array, kept by reference
        public Vector3[] points3;
        public Color[] colors;
        public Material material;
        public float lineWidth;
        public bool active = true;
        public int drawCount;                  // how many times Draw() ran
        public bool destroyed;

        private VectorLine(bool usePoints, string lineName, Material lineMaterial, float width)
        {
            this.usePoints = usePoints;
            name = lineName;
            material = lineMaterial;
            lineWidth = width;
        }

        public VectorLine(bool usePoints, string lineName, Vector2[] linePoints, Material lineMaterial, float width)
            : this(usePoints, lineName, lineMaterial, width) { points2 = linePoints; }

        public VectorLine(bool usePoints, string lineName, Vector2[] linePoints, Color[] colors, Material lineMaterial, float width)
            : this(usePoints, lineName, lineMaterial, width) { points2 = linePoints; this.colors = colors; }

        public VectorLine(bool usePoints, string lineName, Vector2[] linePoints, Color color, Material lineMaterial, float width)
            : this(usePoints, lineName, lineMaterial, width) { points2 = linePoints; this.colors = Fill(color, Length(linePoints)); }

        public VectorLine(bool usePoints, string lineName, Vector3[] linePoints, Material lineMaterial, float width)
            : this(usePoints, lineName, lineMaterial, width) { points3 = linePoints; }

        public VectorLine(bool usePoints, string lineName, Vector3[] linePoints, Color[] colors, Material lineMaterial, float width)
            : this(usePoints, lineName, lineMaterial, width) { points3 = linePoints; this.colors = colors; }

        public VectorLine(bool usePoints, string lineName, Vector3[] linePoints, Color color, Material lineMaterial, float width)
            : this(usePoints, lineName, lineMaterial, width) { points3 = linePoints; this.colors = Fill(color, Length(linePoints)); }

        // Nothing is rendered; the call is only counted.
        public void Draw()
        {
            if (!destroyed && active) drawCount++;
        }

        public static void Destroy(ref VectorLine line)
        {
            if (line != null) line.destroyed = true;
            line = null;
        }

        private static int Length(Array a) { return a == null ? 0 : a.Length; }

        private static Color[] Fill(Color color, int n)
        {
            Color[] c = new Color[n];
            for (int i = 0; i < n; i++) c[i] = color;
            return c;
        }
    }

    public static class VectorManager
    {
        private sealed class Entry
        {
            public Transform transform;
            public VectorLine line;
        }

        // Slot numbers never shift: a removed slot stays empty.
        private static readonly List<Entry> entries = new List<Entry>();

        // Registers the line for the transform and hands back the slot number as a new T(int) —
        // T is the game's RefInt (ctor RefInt(int)), which this assembly cannot name.
        public static void VisibilitySetup<T>(Transform thisTransform, VectorLine line, out T objectNumber)
        {
            int index = entries.Count;
            entries.Add(new Entry { transform = thisTransform, line = line });
            objectNumber = (T)Activator.CreateInstance(typeof(T), index);
        }

        public static void DrawArrayLine2(int i)
        {
            if (i < 0 || i >= entries.Count || entries[i] == null) return;
            VectorLine line = entries[i].line;
            if (line != null) line.Draw();
        }

        public static void VisibilityRemove(int objectNumber)
        {
            if (objectNumber >= 0 && objectNumber < entries.Count) entries[objectNumber] = null;
        }
    }
}
