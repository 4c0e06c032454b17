// Stand-in for the Unity engine (UnityEngine): Transform hierarchy with local and world maths.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Vector3 lpos;
        Quaternion lrot = Quaternion.identity;
        Vector3 lscale = Vector3.one;
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => lpos; set => lpos = value; }
        public Quaternion localRotation { get => lrot; set => lrot = value; }
        public Vector3 localScale { get => lscale; set => lscale = value; }
        public Vector3 localEulerAngles { get => lrot.eulerAngles; set => lrot = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parentT == null ? lpos : parentT.TransformPoint(lpos);
            set => lpos = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? lrot : parentT.rotation * lrot;
            set => lrot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentT == null ? lscale : Vector3.Scale(parentT.lossyScale, lscale);

        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right => rotation * Vector3.right;

        public Vector3 TransformPoint(Vector3 p)
        {
            for (Transform t = this; t != null; t = t.parentT)
                p = t.lrot * Vector3.Scale(t.lscale, p) + t.lpos;
            return p;
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentT != null) p = parentT.InverseTransformPoint(p);
            p = Quaternion.Inverse(lrot) * (p - lpos);
            return new Vector3(Div(p.x, lscale.x), Div(p.y, lscale.y), Div(p.z, lscale.z));
        }
        static float Div(float a, float b) => b == 0f ? 0f : a / b;
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (ReferenceEquals(newParent, parentT)) return;
            for (Transform t = newParent; t != null; t = t.parentT)
                if (t == this) return;
            bool was = go.activeInHierarchy;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            LinkParent(newParent);
            if (worldPositionStays)
            {
                SetWorld(wp, wr);
                Vector3 ps = parentT == null ? Vector3.one : parentT.lossyScale;
                lscale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            bool now = go.activeInHierarchy;
            if (was != now) Engine.ActiveChanged(go, now);
        }
        internal void LinkParent(Transform p)
        {
            parentT?.children.RemoveAll(c => ReferenceEquals(c, this));
            parentT = p;
            p?.children.Add(this);
        }
        internal void SetWorld(Vector3 p, Quaternion r) { position = p; rotation = r; }
        internal void CopyLocal(Transform s) { lpos = s.lpos; lrot = s.lrot; lscale = s.lscale; }

        public int childCount => children.Count;
        /// <summary>
        /// An index outside 0 to childCount-1 throws the list's ArgumentOutOfRangeException, where
        /// Unity throws a UnityException.
        /// </summary>
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.parentT)
                if (t == parent) return true;
            return false;
        }

        // Walks "a/b/c" one direct child at a time; inactive children are found too.
        public Transform Find(string name)
        {
            if (name == null) return null;
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.children)
                    if (!c.destroyed && c.go.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string name) => Find(name);

        public void Rotate(Vector3 eulerAngles, Space relativeTo = Space.Self) => Rotate(Quaternion.Euler(eulerAngles), relativeTo);
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self) =>
            Rotate(Quaternion.Euler(xAngle, yAngle, zAngle), relativeTo);
        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) => Rotate(Quaternion.AngleAxis(angle, axis), relativeTo);
        void Rotate(Quaternion q, Space relativeTo)
        {
            if (relativeTo == Space.Self) lrot = lrot * q;
            else rotation = q * rotation;
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = q * (position - point) + point;
            rotation = q * rotation;
        }
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 1E-10f) rotation = Quaternion.LookRotation(d, worldUp);
        }
    }
}
