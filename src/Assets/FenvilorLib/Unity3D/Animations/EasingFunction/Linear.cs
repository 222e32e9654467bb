/*
 * Identity easing curve, in which the eased progress equals the time progress.
 */
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Animations.EasingFunction
{
	public class Linear : EasingFunctionBase
	{

	    protected override float Function(float timeProgress)
	    {
	        return timeProgress;
	    }
	}
}
