/*
 * Sine easing curve 1 - cos(t·π/2), rising from 0 at t=0 to 1 at t=1.
 */
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Animations.EasingFunction
{
	public class SineEase : EasingFunctionBase
	{
	    protected override float Function(float t)
	    {
            return 1 - Mathf.Cos(t * Mathf.PI / 2);
        }
	}

}
