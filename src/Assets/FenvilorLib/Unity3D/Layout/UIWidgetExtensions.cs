using UnityEngine;

namespace Assets.FenvilorLib.Unity3D
{
    public static class UIWidgetExtensions
    {
        /// <summary>
        /// Gives the widget that width and height in pixels.
        /// </summary>
        public static void SetScale(this UIWidget widget, Vector2 size)
        {
            widget.width = (int)size.x;
            widget.height = (int)size.y;
        }
    }
}
