using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Layout
{
    /// <summary>
    /// Sizes for fitting widgets to the screen.
    /// </summary>
    public static class Stretch
    {
        public static Vector2 ScreenSize
        {
            get { return new Vector2(Screen.width, Screen.height); }
        }

        /// <summary>
        /// The largest scale at which size still fits in area, e.g. 0.5 for 400x300 in 200x300.
        /// </summary>
        public static float FindScaleCoefficient(Vector2 area, Vector2 size)
        {
            return Mathf.Min(area.x / size.x, area.y / size.y);
        }
    }
}
