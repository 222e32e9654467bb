/*
 * Adds up frame time while running and raises Tick once the total reaches Interval. Begin resets
 * the count and Stop halts it.
 */
using System;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Timer
{
    /// <summary>
    /// Raises Tick each Interval of game time after Begin: once, or until Stop when IsLooped.
    /// </summary>
    public class DispatcherTimer : MonoBehaviour
    {
        public TimeSpan Interval;
        public bool IsLooped;

        public event EventHandler Tick;

        private bool _isRunning;
        private float _elapsedSec;

        public void Begin()
        {
            _elapsedSec = 0;
            _isRunning = true;
        }

        public void Stop()
        {
            _isRunning = false;
        }

        private void Update()
        {
            if (!_isRunning)
                return;

            _elapsedSec += Time.deltaTime;
            // With a 1 s Interval and 0.4 s frames, Tick fires on the third frame, at 1.2 s.
            if (_elapsedSec < Interval.TotalSeconds)
                return;

            // The 0.2 s overshoot is dropped, not carried over.
            _elapsedSec = 0;
            // A one-shot timer stops before Tick runs, so a handler can call Begin to restart it.
            _isRunning = IsLooped;

            var handler = Tick;
            if (handler != null) handler(this, EventArgs.Empty);
        }
    }
}
