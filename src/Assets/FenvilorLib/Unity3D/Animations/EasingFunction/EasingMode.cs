/*
 * Four easing modes, set on easing functions such as QuadraticEase in JellyfishButton.
 */
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Animations.EasingFunction
{
    public enum EasingMode
    {
        EaseIn,
        EaseOut,
        EaseInOut,
        EaseOutIn,
    }
}
