// Stand-in for Unity's AudioSource and colliders: the members this game's scripts touch, no sound or physics.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Play prints the clip's name; nothing is heard, so Stop has nothing to cut.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play()
        {
            if (clip == null)
                return;
            Console.WriteLine("Sound: " + clip.name);
        }

        public void Stop()
        {
        }
    }

    public class Collider : Component
    {
        [SerializeField]
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }
}
