// Stand-in for Unity's Transform: the parent and children of an object and its local placement.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Place of an object in the hierarchy. Local values stay as they are when the parent changes.
    /// </summary>
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; }
        public Vector3 localEulerAngles { get; set; }

        public Transform()
        {
            localScale = Vector3.one;
        }

        /// <summary>
        /// Setting it moves the object to the end of the new parent's children (null: of the
        /// roots) and runs Awake/OnEnable/OnDisable if its activity changes.
        /// </summary>
        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                if ((object)value == m_Parent)
                    return;
                Engine.Detach(m_GameObject);
                m_Parent = value;
                if ((object)value != null)
                    value.m_Children.Add(this);
                else
                    Engine.AddRoot(m_GameObject);
                Engine.Refresh(m_GameObject);
            }
        }

        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }
    }
}
