// Stand-in for Unity's GameObject: just what this game's scripts call, so they run without the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An object of the scene: a Transform plus components. New objects are active roots.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool m_ActiveSelf = true;
        readonly Transform m_Transform;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool root)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            components.Add(m_Transform);
            if (root)
                Engine.AddRoot(this);
        }

        public Transform transform { get { return m_Transform; } }

        /// <summary>
        /// This object itself, as Unity has it.
        /// </summary>
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                var parent = m_Transform.m_Parent;
                return m_ActiveSelf && ((object)parent == null || parent.m_GameObject.activeInHierarchy);
            }
        }

        /// <summary>
        /// Runs Awake/OnEnable or OnDisable down the hierarchy when its activity changes.
        /// </summary>
        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || destroyed)
                return;
            m_ActiveSelf = value;
            Engine.Refresh(this);
        }

        public T GetComponent<T>()
        {
            foreach (var component in components)
            {
                if (component is T)
                    return (T)(object)component;
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// On an active object the new behaviour gets Awake and OnEnable at once.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.m_GameObject = this;
            components.Add(component);
            var behaviour = component as MonoBehaviour;
            if ((object)behaviour != null && activeInHierarchy)
            {
                Engine.Awaken(behaviour);
                Engine.UpdateLive(behaviour);
            }
            return component;
        }

        /// <summary>
        /// Depth first, this object first.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            var found = GetComponentsInChildren<T>(false);
            return found.Length > 0 ? found[0] : default(T);
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
                return;
            foreach (var component in go.components)
            {
                if (component is T)
                    found.Add((T)(object)component);
            }
            foreach (var child in go.m_Transform.m_Children)
                Collect(child.m_GameObject, includeInactive, found);
        }

        /// <summary>
        /// Calls the method of that name on every MonoBehaviour of this object, if it has one.
        /// Inactive objects get no messages.
        /// </summary>
        public void SendMessage(string methodName)
        {
            Send(methodName, new object[0]);
        }

        public void SendMessage(string methodName, object value)
        {
            Send(methodName, new[] { value });
        }

        void Send(string methodName, object[] args)
        {
            if (destroyed || !activeInHierarchy)
                return;
            foreach (var component in components.ToArray())
            {
                var behaviour = component as MonoBehaviour;
                if ((object)behaviour != null && !behaviour.destroyed)
                    Engine.Send(behaviour, methodName, args);
            }
        }
    }
}
