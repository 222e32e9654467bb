/*
 * Quartic easing curve t⁴; progress 0.5 gives 0.0625.
 */
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Animations.EasingFunction
{
	public class QuarticEase : EasingFunctionBase
	{

	    protected override float Function(float t)
	    {
	       return t * t * t * t;
	    }
	}
}
