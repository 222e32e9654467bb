/*
 * Cubic easing curve t³; for example, progress 0.5 gives 0.125.
 */
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Animations.EasingFunction
{
	public class CubicEase : EasingFunctionBase
	{

	    protected override float Function(float t)
	    {
	        return t * t * t;
	    }
	}
}
