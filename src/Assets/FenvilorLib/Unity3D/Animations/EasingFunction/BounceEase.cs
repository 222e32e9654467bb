/*
 * Bounce easing curve built from four parabolic pieces over the reversed progress. It bounces near
 * the start and reaches 1 at progress 1.
 */
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Animations.EasingFunction
{
	public class BounceEase : EasingFunctionBase
	{

	    protected override float Function(float timeProgress)
	    {
            // Progress 0 maps to t = 1, which falls in the last piece and gives 1 - (0.015625 +
            // 0.984375) = 0.
            var t = 1 - timeProgress;

            if (t < 1/2.75f)
            {
                return 1f - 7.5625f * t * t;
            }
            if (t < 2/2.75f)
            {
                t = t - 1.5f/2.75f;
                return 1f - (7.5625f * t * t + 0.75f);
            }
            if (t < 2.5 / 2.75)
            {
                t = t - 2.25f/2.75f;
                return 1f - (7.5625f * t * t + 0.9375f);
            }
            t = t - 2.625f / 2.75f;
            return 1f - (7.5625f * t * t + 0.984375f);
        }
	}
}
