/*
 * Exponential easing curve 2^(10(t-1)); t=0 is special-cased because the formula gives about 0.001
 * there.
 */
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Animations.EasingFunction
{
	public class ExponentialEase : EasingFunctionBase
	{

	    protected override float Function(float t)
	    {
	        if (t == 0) { return 0; }
	        t -= 1;
	        return Mathf.Pow(2, 10 * t);
	    }
	}
}
