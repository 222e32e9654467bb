/*
 * A color button for the learning page. Init names, places and sizes it as a square that fits the
 * grid, and loads its splash thumbnail. On a click it passes its color name to OnButtonClick when
 * a handler is set.
 */
using System;
using Assets.FenvilorLib.Unity3D.Pages;
using UnityEngine;

namespace Assets.Scripts.Pages.Learn
{
    public class ColoredButton: MonoBehaviour
    {
        public UITexture Background;
        public UITexture Splash;
        public string ColorName;
        public UIButtonSimple Button;
        
		public Action<string> OnButtonClick;

        public void Init(string colorName, Vector3 buttonPosition, int amountButtonX, int amountButtonY, Vector2 parentSize)
        {
            ColorName = colorName;
            transform.localScale = Vector3.one;
            transform.localEulerAngles = Vector3.zero;
            name = "Button " + ColorName;
            transform.localPosition = buttonPosition;

            // The height is fitted first, then the width if needed. With a parent of 403.2 by
            // 1080, 2 columns and 5 lines, the height is 1080/5.25 = 205. Because 205*2*1.05 =
            // 430.5 is more than 403.2, both sides become 192.
            Background.height = (int)(parentSize.y / (1.05f * amountButtonY));
            Background.width = Background.height;

            if (Background.width * amountButtonX * 1.05f > parentSize.x)
            {
                Background.width = (int)(parentSize.x / (amountButtonX * 1.05f));
                Background.height = Background.width;
            }

            Splash.mainTexture = Resources.Load("Images/Learn/splash_thumb_" + ColorName) as Texture2D;
            Button.Click += delegate  {
                if (OnButtonClick != null)
                    OnButtonClick.Invoke(ColorName);
            }; 

        }
    }
}
