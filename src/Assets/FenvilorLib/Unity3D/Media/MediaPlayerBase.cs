using System;
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Timer;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Media
{
    /// <summary>
    /// Plays the sounds found under soundsPath in Resources on an AudioSource of the root object.
    /// A name with no sound plays nothing.
    /// </summary>
    public abstract class MediaPlayerBase
    {
        /// <summary>
        /// Pause added after each sound of a line before the next one starts.
        /// </summary>
        public TimeSpan OffsetTime;

        private readonly GameObject _root;
        private readonly string _soundsPath;
        private readonly Dictionary<string, AudioClip> _clips = new Dictionary<string, AudioClip>();
        private AudioSource _audioSource;
        private DispatcherTimer _lineTimer;

        protected MediaPlayerBase(GameObject root, string soundsPath)
        {
            _root = root;
            _soundsPath = soundsPath;
            _audioSource = root.AddComponent<AudioSource>();
        }

        public void PlaySound(string name)
        {
            var clip = GetClip(name);
            if (clip == null)
                return;

            _audioSource.clip = clip;
            _audioSource.Play();
        }

        /// <summary>
        /// Plays the sounds one after another; each starts when the one before ends, plus
        /// OffsetTime.
        /// </summary>
        public void PlaySoundsLine(params string[] names)
        {
            StopLine();
            if (names.Length == 0)
                return;

            PlaySound(names[0]);
            if (names.Length == 1)
                return;

            var rest = new string[names.Length - 1];
            Array.Copy(names, 1, rest, 0, rest.Length);
            _lineTimer = _root.AddComponent<DispatcherTimer>();
            _lineTimer.Interval = GetSoundDuration(names[0]) + OffsetTime;
            // The next call's StopLine removes this timer.
            _lineTimer.Tick += delegate { PlaySoundsLine(rest); };
            _lineTimer.Begin();
        }

        /// <summary>
        /// Stops the sound that plays and drops the rest of a line.
        /// </summary>
        public void StopAllSounds()
        {
            StopLine();
            _audioSource.Stop();
        }

        public TimeSpan GetSoundDuration(string name)
        {
            var clip = GetClip(name);
            return clip == null ? TimeSpan.Zero : TimeSpan.FromSeconds(clip.length);
        }

        /// <summary>
        /// Stops every sound and releases the loaded clips.
        /// </summary>
        public void Finalize()
        {
            StopAllSounds();
            _clips.Clear();
            Resources.UnloadUnusedAssets();
        }

        private void StopLine()
        {
            if (_lineTimer == null)
                return;
            UnityEngine.Object.Destroy(_lineTimer);
            _lineTimer = null;
        }

        private AudioClip GetClip(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;

            AudioClip clip;
            if (!_clips.TryGetValue(name, out clip))
            {
                clip = Resources.Load<AudioClip>(_soundsPath + name);
                _clips[name] = clip;
            }
            return clip;
        }
    }
}
