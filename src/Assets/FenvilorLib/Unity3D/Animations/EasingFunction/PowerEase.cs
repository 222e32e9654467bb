/*
 * Easing curve t raised to the settable Power; with Power 2 it matches QuadraticEase.
 */
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Animations.EasingFunction
{
    public class PowerEase : EasingFunctionBase
    {
        public float Power { get; set; }

        protected override float Function(float t)
        {
            return Mathf.Pow(t, Power);
        }
    }
}
