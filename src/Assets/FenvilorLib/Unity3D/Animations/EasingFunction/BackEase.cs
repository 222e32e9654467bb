/*
 * Back easing curve that dips below zero early and reaches exactly 1 at t=1.
 */
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Animations.EasingFunction
{
	public class BackEase : EasingFunctionBase
	{
	    protected override float Function(float t)
	    {
	        return t * t * (2.70158f * t - 1.70158f);
	    }
	}
}
