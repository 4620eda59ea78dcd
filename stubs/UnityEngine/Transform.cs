// Part of the Unity stand-in: Transform (hierarchy, local and world position/rotation/scale, Find).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Transform keeps each node's local position, rotation and scale, together with its parent and
    /// children, and derives world values by chaining the parents' matrices. SetParent keeps the
    /// world pose when asked to, and then refreshes the owning object's active state.
    /// </summary>
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        internal Transform() { }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return (object)m_Parent == null ? m_LocalPosition : m_Parent.localToWorldMatrix.MultiplyPoint3x4(m_LocalPosition); }
            set { localPosition = (object)m_Parent == null ? value : m_Parent.worldToLocalMatrix.MultiplyPoint3x4(value); }
        }
        public Quaternion rotation
        {
            get { return (object)m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { localRotation = (object)m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return (object)m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 m = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
                return (object)m_Parent == null ? m : m_Parent.localToWorldMatrix * m;
            }
        }
        public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

        public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint3x4(p); }
        public Vector3 InverseTransformPoint(Vector3 p) { return worldToLocalMatrix.MultiplyPoint3x4(p); }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        public void Translate(Vector3 t) { Translate(t, Space.Self); }
        public void Translate(Vector3 t, Space relativeTo) { position += relativeTo == Space.World ? t : TransformDirection(t); }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if ((object)p != null && p.m_Destroyed) p = null;
            if ((object)p == m_Parent) return;
            for (Transform t = p; (object)t != null; t = t.m_Parent)
                if ((object)t == this) { Debug.LogError("Cannot make a transform a child of itself"); return; }
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            if ((object)m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if ((object)p != null) p.m_Children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = (object)p == null ? Vector3.one : p.lossyScale;
                // World scale is kept by dividing each axis separately and ignoring rotation, so a
                // rotated, non-uniformly scaled parent gives a different local scale than Unity.
                localScale = new Vector3(ps.x != 0f ? ws.x / ps.x : 0f, ps.y != 0f ? ws.y / ps.y : 0f, ps.z != 0f ? ws.z / ps.z : 0f);
            }
            if ((object)m_GameObject != null) m_GameObject.RefreshActive();
        }

        public Transform root { get { Transform t = this; while ((object)t.m_Parent != null) t = t.m_Parent; return t; } }
        public int childCount { get { return m_Children.Count; } }
        public Transform GetChild(int index) { return m_Children[index]; }
        public bool IsChildOf(Transform parent) { for (Transform t = this; (object)t != null; t = t.m_Parent) if (t == parent) return true; return false; }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform found = null;
                foreach (Transform c in t.m_Children) if (c.name == part) { found = c; break; }
                if ((object)found == null) return null;
                t = found;
            }
            return t;
        }
        public Transform FindChild(string n) { return Find(n); }

        /// <summary>
        /// Iterates over a copy of the children, so reparenting them inside the loop does not
        /// change which children it visits, unlike Unity's enumerator, which reads the live
        /// children by index.
        /// </summary>
        public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }
    }
}
