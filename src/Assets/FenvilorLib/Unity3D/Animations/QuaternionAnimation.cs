/*
 * Animates a Quaternion from From to To by moving each of its four components separately by the
 * eased progress. InitAnimation caches the per-component deltas and must run before ticking. At
 * the end the animation stops, or swaps its endpoints for a reverse pass, repeating while
 * RepeatForever is set.
 */
using UnityEngine;
using System;

namespace Assets.FenvilorLib.Unity3D.Animations
{
	public class QuaternionAnimation : SimpleAnimationBase
	{
        public Quaternion From;

        public Quaternion To;

		float _dx;

		float _dy;

		float _dz;

		float _dw;

        
        public override void InitAnimation()
        {
			base.InitAnimation();

			_dx = To.x - From.x;
			_dy = To.y - From.y;
			_dz = To.z - From.z;
			_dw = To.w - From.w;

			IsEnabled = true;
			
			// The sum of absolute deltas is zero only when From and To match in every component.
			if (_timeStateSec > _durationSec || Math.Abs(_dx) + Math.Abs(_dy) + Math.Abs(_dz) + Math.Abs(_dw) <= 0)
			{
				IsEnabled = false;
			}
		}
        
        protected override object InternalTick ()
		{
			if(_timeStateSec >= _durationSec)
			{
			    var tmp = To; 
				
				if(AutoReverse)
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
            
            var tFunc = EasingFunction.FunctionAndMode(_timeStateSec / _durationSec);
            return new Quaternion( From.x + _dx * tFunc, From.y + _dy * tFunc, From.z + _dz * tFunc, From.w + _dw * tFunc);
        }
	        
	 }
}
