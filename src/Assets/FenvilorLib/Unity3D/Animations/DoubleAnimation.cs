/*
 * Animates one float from From to To by adding the eased progress times the cached span To - From.
 * InitAnimation must run before ticking, because it sets that span and the enabled flag. At the
 * end the animation either stops or swaps its endpoints for a reverse pass; it repeats while
 * RepeatForever is set.
 */
using UnityEngine;
using Assets.FenvilorLib.Unity3D.Animations.EasingFunction;

namespace Assets.FenvilorLib.Unity3D.Animations
{
    public class DoubleAnimation : SimpleAnimationBase
    {
        public float From;
        public float To;

        private float _deltaValue;

        public override void InitAnimation()
        {
			base.InitAnimation();

			_deltaValue = To - From;
			IsEnabled = true;

			// Starts disabled when the elapsed time is already past the duration or both ends are
			// equal.
			if (_timeStateSec > _durationSec || From == To)
			{
				IsEnabled = false;
			}
        }

        protected override object InternalTick()
        {
            if (_timeStateSec >= _durationSec)
            {
                var tmp = To;

                if (AutoReverse)
                {
                    var value = From;
                    From = To;
                    To = value;
                    InitAnimation();

                    if (!RepeatForever)
                    {
                        AutoReverse = false;
                    }

                }
                else
                {
                    IsEnabled = false;
                    _timeStateSec = 0;
                }
                return tmp;
            }

            // With From 2, To 10 and eased progress 0.25, this gives 2 + 0.25 * 8 = 4.
            return (From + EasingFunction.FunctionAndMode(_timeStateSec / _durationSec) * _deltaValue);
        }
    }
}
