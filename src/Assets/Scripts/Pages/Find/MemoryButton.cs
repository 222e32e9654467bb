/*
 * A tile for the memory game. Init names the tile after its color, places it, and sizes its
 * colored and background textures as equal squares that fit a grid inside the parent size. It then
 * loads the color's texture and passes itself to OnButtonBlockClick on each click.
 * HideButtonAnimation fades the colored texture and a second texture from the caller, starting at
 * alpha 255 and running for one second. It then raises OnAnimationComleted and destroys both
 * textures.
 */
using System;
using Assets.FenvilorLib.Unity3D.StandardClassesExtended;
using Assets.FenvilorLib.Unity3D.Animations;
using UnityEngine;
using Assets.FenvilorLib.Unity3D.Pages;

namespace Assets.Scripts.Pages.Find
{
    public class MemoryButton : MonoBehaviour
    {
        public UIButtonSimple ButtonBlock;
        public UITexture ButtonBlockBg;
        public UITexture ButtonBlockColor;
        public string ColorName;

        public Action OnAnimationComleted;

		public Action<MemoryButton> OnButtonBlockClick;

        private Storyboard _animation;

        public void Init(string colorName, Vector3 buttonPosition, Vector2 parentSize,  int amoutLines, int amoutColumns)
        {
            ColorName = colorName;
            transform.localScale = Vector3.one;
            transform.localEulerAngles = Vector3.zero;
            name = "ButtonFind " + ColorName;
            transform.localPosition = buttonPosition;

            float distanceBetweenElements = 1.05f;

            // The width is fitted first, then shrunk to fit the height if needed. For a parent of
            // 800 by 500 with 4 columns and 3 lines, the width is 800/4.2 = 190. Because
            // 190*3*1.05 = 598.5 is more than 500, both sides become 500/3.15 = 158.
            ButtonBlockColor.width = (int)(parentSize.x / (amoutColumns * distanceBetweenElements));
			ButtonBlockColor.height = ButtonBlockColor.width;

            if(ButtonBlockColor.height * amoutLines * distanceBetweenElements > parentSize.y)
            {
                ButtonBlockColor.height = (int)(parentSize.y / (amoutLines * distanceBetweenElements));
                ButtonBlockColor.width = ButtonBlockColor.height;
            }

            ButtonBlockBg.height = ButtonBlockColor.height;
            ButtonBlockBg.width = ButtonBlockColor.width;

			ButtonBlockColor.GetComponent<BoxCollider>().size = new Vector2(ButtonBlockColor.width, ButtonBlockColor.height);
			ButtonBlockColor.mainTexture = Resources.Load("Images/Find/block_" + ColorName) as Texture2D;

			ButtonBlock.Click += delegate {
				OnButtonBlockClick.Invoke(this);
			};
        }

        public void HideButtonAnimation(UITexture buttonsSecond)
        {
			// The tile keeps only one fade storyboard, so an earlier one is destroyed first.
			if(_animation != null)
				Destroy(_animation);

            _animation = gameObject.AddComponent<Storyboard>();
            var blockAlpha = new DoubleAnimation()
            {
                Duration = TimeSpan.FromMilliseconds(1000),
                From = 255
            };

            blockAlpha.Tick += delegate(object value) {
				ButtonBlockColor.color = new Color32(255, 255, 255, (byte)(float)value);
				buttonsSecond.color = new Color32(255, 255, 255, (byte)(float)value);
			};

            _animation.Children.Add(blockAlpha);

            _animation.Completed += delegate {
                OnAnimationComleted.Invoke();
                Destroy(buttonsSecond.gameObject);
                Destroy(ButtonBlockColor.gameObject);
            };

            _animation.Begin();
        }
    }
}
