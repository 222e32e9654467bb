// Stand-in for Unity's Component, Behaviour and MonoBehaviour: just what this game's scripts call.
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// A part of a GameObject; its name is the GameObject's.
    /// </summary>
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }

        public Transform transform { get { return m_GameObject.transform; } }

        public override string name
        {
            get { return m_GameObject.name; }
            set { m_GameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public void SendMessage(string methodName)
        {
            m_GameObject.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            m_GameObject.SendMessage(methodName, value);
        }
    }

    /// <summary>
    /// A component that can be switched off; a script gets OnEnable/OnDisable when it is.
    /// </summary>
    public class Behaviour : Component
    {
        [SerializeField]
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                var script = this as MonoBehaviour;
                if ((object)script != null && script.awoken)
                    Engine.UpdateLive(script);
            }
        }
    }

    /// <summary>
    /// Base of the scripts. Engine calls their Awake, OnEnable, Start, Update, FixedUpdate,
    /// OnDisable and OnDestroy by name.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        /// <summary>OnEnable has been called, without an OnDisable after it.</summary>
        internal bool live;
        internal bool started;

        /// <summary>
        /// Runs the routine up to its first yield now, then one step a frame.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }
    }

    /// <summary>
    /// A running routine; yielding one waits until it ends.
    /// </summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
    }
}
