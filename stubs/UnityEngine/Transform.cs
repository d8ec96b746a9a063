// Stand-in for the Unity engine: transforms and the hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Local position, rotation and scale under a parent. World values are cached and refreshed
    /// when the transform or one of its parents changes.
    /// </summary>
    public class Transform : Component
    {
        [NonSerialized] internal Vector3 m_LocalPosition;
        [NonSerialized] internal Quaternion m_LocalRotation = Quaternion.identity;
        [NonSerialized] internal Vector3 m_LocalScale = Vector3.one;
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal List<Transform> m_Children = new List<Transform>();

        [NonSerialized] bool worldValid;
        [NonSerialized] Vector3 worldPosition;
        [NonSerialized] Quaternion worldRotation;
        [NonSerialized] Vector3 worldScale;

        protected Transform() { }

        void Refresh()
        {
            if (worldValid)
            {
                return;
            }
            if (m_Parent == null)
            {
                worldPosition = m_LocalPosition;
                worldRotation = m_LocalRotation;
                worldScale = m_LocalScale;
            }
            else
            {
                m_Parent.Refresh();
                worldPosition = m_Parent.worldPosition + m_Parent.worldRotation * Vector3.Scale(m_Parent.worldScale, m_LocalPosition);
                worldRotation = m_Parent.worldRotation * m_LocalRotation;
                worldScale = Vector3.Scale(m_Parent.worldScale, m_LocalScale);
            }
            worldValid = true;
        }

        /// <summary>A valid transform has valid parents, so an invalid one has invalid children.</summary>
        internal void Invalidate()
        {
            if (!worldValid)
            {
                return;
            }
            worldValid = false;
            foreach (Transform child in m_Children)
            {
                child.Invalidate();
            }
        }

        public Vector3 localPosition
        {
            get => m_LocalPosition;
            set { m_LocalPosition = value; Invalidate(); }
        }

        public Quaternion localRotation
        {
            get => m_LocalRotation;
            set { m_LocalRotation = value; Invalidate(); }
        }

        public Vector3 localScale
        {
            get => m_LocalScale;
            set { m_LocalScale = value; Invalidate(); }
        }

        public Vector3 position
        {
            get { Refresh(); return worldPosition; }
            set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { Refresh(); return worldRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 lossyScale { get { Refresh(); return worldScale; } }

        public Vector3 TransformPoint(Vector3 point)
        {
            Refresh();
            return worldPosition + worldRotation * Vector3.Scale(worldScale, point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Refresh();
            Vector3 p = Quaternion.Inverse(worldRotation) * (point - worldPosition);
            return new Vector3(p.x / worldScale.x, p.y / worldScale.y, p.z / worldScale.z);
        }

        #region Hierarchy

        /// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
        public Transform parent
        {
            get => m_Parent;
            set => SetParent(value, true);
        }

        public void SetParent(Transform p) => SetParent(p, true);

        /// <summary>
        /// This stub does not check whether the new parent is this transform or one of its
        /// descendants; Unity refuses such a parent and logs an error.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent)
            {
                return;
            }
            Vector3 wPosition = position, wScale = lossyScale;
            Quaternion wRotation = rotation;
            bool wasActive = m_GameObject.activeInHierarchy;

            m_Parent?.m_Children.Remove(this);
            m_Parent = p;
            p?.m_Children.Add(this);
            worldValid = true;
            Invalidate();

            if (worldPositionStays)
            {
                position = wPosition;
                rotation = wRotation;
                Vector3 s = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(wScale.x / s.x, wScale.y / s.y, wScale.z / s.z);
            }
            if (p != null && p.m_GameObject.isAsset && !m_GameObject.isAsset)
            {
                Engine.MakeAsset(m_GameObject);
            }
            else if (wasActive != m_GameObject.activeInHierarchy)
            {
                Engine.ActivityChanged(m_GameObject, !wasActive);
            }
        }

        public int childCount => m_Children.Count;

        public Transform GetChild(int index) => m_Children[index];

        #endregion
    }

    /// <summary>The transform of UI objects.</summary>
    public class RectTransform : Transform
    {
        protected RectTransform() { }
    }
}
