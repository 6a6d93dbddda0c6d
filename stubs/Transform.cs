// Stand-in for the Unity engine (Transform): local pose under a parent; world values go through the parents.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// In this stub these are plain public fields, whereas Unity makes localPosition,
        /// localRotation and localScale properties.
        /// </summary>
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>Setting it keeps the world pose.</summary>
        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                Vector3 pos = position, scale = lossyScale;
                Quaternion rot = rotation;
                SetParentKeepLocal(value);
                position = pos;
                rotation = rot;
                localScale = m_Parent == null ? scale : Divide(scale, m_Parent.lossyScale);
            }
        }

        internal void SetParentKeepLocal(Transform value)
        {
            if (m_Parent != null) m_Parent.children.Remove(this);
            m_Parent = value;
            if (value != null) value.children.Add(this);
        }

        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
            set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
            set { localRotation = Normalize(m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>
        /// Internal in this stub, whereas Unity exposes lossyScale as a public read-only property.
        /// TransformPoint below is likewise internal here but public in Unity.
        /// </summary>
        internal Vector3 lossyScale
        {
            get { return m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        internal Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, point);
            return m_Parent == null ? p : m_Parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            if (m_Parent != null) point = m_Parent.InverseTransformPoint(point);
            return Divide(Quaternion.Inverse(localRotation) * (point - localPosition), localScale);
        }

        /// <summary>Turns by eulers degrees about its own axes.</summary>
        public void Rotate(Vector3 eulers) { localRotation = Normalize(localRotation * Quaternion.Euler(eulers)); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

        /// <summary>Moves along its own axes.</summary>
        public void Translate(Vector3 translation) { position += rotation * translation; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir.magnitude > 1e-5f) rotation = Quaternion.LookRotation(dir);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        static Vector3 Divide(Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }

        static Quaternion Normalize(Quaternion q)
        {
            float m = (float)System.Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }
    }
}
