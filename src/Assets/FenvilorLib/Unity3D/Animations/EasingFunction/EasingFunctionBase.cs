/*
 * Each easing curve is written once as an ease-in function over progress 0 to 1, and the chosen
 * EasingMode reshapes it when it is evaluated. FunctionAndMode looks up that mode's combinator in
 * a static map and hands it the subclass's Function, so a subclass only supplies the curve.
 * EaseOut mirrors the curve, and the two split modes squeeze each half into half the time and half
 * the output.
 */
using System;
using System.Collections.Generic;

namespace Assets.FenvilorLib.Unity3D.Animations.EasingFunction
{
    public abstract class EasingFunctionBase
    {
        private static readonly Dictionary<EasingMode, Func<float, Func<float, float>, float>> ModesMap;

        static EasingFunctionBase()
        {
            ModesMap = new Dictionary<EasingMode, Func<float, Func<float, float>, float>>
            {
                { EasingMode.EaseIn, EasingModes.EaseIn },
                { EasingMode.EaseOut, EasingModes.EaseOut },
                { EasingMode.EaseInOut ,EasingModes.EaseInOut },
                { EasingMode.EaseOutIn ,EasingModes.EaseOutIn },
            };
        }

        private EasingMode _easingMode;
        public EasingMode EasingMode
        {
            get { return _easingMode; }
            set { _easingMode = value; }
        }

        public float FunctionAndMode(float timeProgress)
        {
            // A mode with no entry in the map makes the dictionary indexer throw
            // KeyNotFoundException.
            return ModesMap[EasingMode](timeProgress, Function);
        }

        protected abstract float Function(float timeProgress);
    }

    public static class EasingModes
    {
        public static float EaseIn(float timeProgress, Func<float, float> function)
        {
	        return function(timeProgress);
        }

        public static float EaseOut(float timeProgress, Func<float, float> function)
        {
			// For a quadratic curve at progress 0.25, this gives 1 - 0.75² = 0.4375.
			return 1 - function(1 - timeProgress);
        }

        public static float EaseInOut(float timeProgress, Func<float, float> function)
        {
            if (timeProgress < 0.5f)
            {
                return 0.5f * EaseIn(timeProgress * 2, function);

            }
            // Progress 0.75 becomes 0.5 for the EaseOut half, so the result is 0.5 + 0.5 *
            // EaseOut(0.5).
            return 0.5f + 0.5f * EaseOut((timeProgress - 0.5f) * 2, function);
        }

        public static float EaseOutIn(float timeProgress, Func<float, float> function)
        {
            if (timeProgress < 0.5f)
            {
                return 0.5f * EaseOut(timeProgress * 2, function);
            }
            return 0.5f + 0.5f * EaseIn((timeProgress - 0.5f) * 2, function);
        }
    }
}
