/*
 * Circular easing curve 1 - sqrt(1 - t²), going from 0 at t=0 to 1 at t=1.
 */
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Animations.EasingFunction
{
	public class CircleEase : EasingFunctionBase
	{

	    protected override float Function(float t)
	    {
	        return 1 - Mathf.Sqrt(1 - t * t);
	    }
	}
}
