using System;
using Assets.FenvilorLib.Unity3D.Animations.EasingFunction;

namespace Assets.FenvilorLib.Unity3D.Animations
{
    /// <summary>
    /// One animated value that a Storyboard ticks each frame; subclasses compute the value from
    /// the time passed and the eased progress.
    /// </summary>
    public abstract class SimpleAnimationBase
    {
        public bool IsEnabled;
        public bool AutoReverse;
        public bool RepeatForever;
        public TimeSpan Duration;
        public EasingFunctionBase EasingFunction = new Linear();

        public event Action<object> Tick;

        protected float _timeStateSec;
        protected float _durationSec;

        /// <summary>
        /// Restarts the clock and reads Duration; subclasses then decide whether there is anything
        /// to animate.
        /// </summary>
        public virtual void InitAnimation()
        {
            _timeStateSec = 0;
            _durationSec = (float)Duration.TotalSeconds;
        }

        public void OnTick(float deltaTime)
        {
            _timeStateSec += deltaTime;
            var value = InternalTick();

            var handler = Tick;
            if (handler != null) handler(value);
        }

        protected abstract object InternalTick();
    }
}
