/*
 * Animates a Vector3 from From to To by adding the eased progress times the cached difference To -
 * From. InitAnimation must run first to set that difference and the enabled flag. At the end the
 * animation either stops or swaps its endpoints for a reverse pass, repeating while RepeatForever
 * is set.
 */
using Assets.FenvilorLib.Unity3D.Animations.EasingFunction;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Animations
{
    public class Vector3Animation : SimpleAnimationBase
    {
        private Vector3 _deltaValue;
        public Vector3 From;
        public Vector3 To;

        public override void InitAnimation()
        {
			base.InitAnimation();

			_deltaValue = To - From;
			IsEnabled = true;
			
            if (_timeStateSec > _durationSec || _deltaValue.magnitude <= 0)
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

            // With From (0,0,0), To (2,4,0) and eased progress 0.5, this gives (1,2,0).
            return (From + EasingFunction.FunctionAndMode(_timeStateSec / _durationSec) * _deltaValue);
        }
    }
}
