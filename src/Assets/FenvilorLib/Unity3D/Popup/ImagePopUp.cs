/*
 * Shows a texture as an NGUI popup and sizes up to three buttons from it. Init applies the texture
 * before it sizes the buttons, because button width and height come from Message's width and
 * height, which SetTexture has just set to the texture's size. If the shader is not found, nothing
 * is applied and Message keeps its previous size.
 */
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Popup
{
    public class ImagePopUp : PopUpBase
    {
        public UITexture Message;

        //Кнопки
        public GameObject YesButton;
        public GameObject CancelButton;
        public GameObject LaterButton;

        /// <summary>
        /// Button height as a percent of the image height. MarginPercent is a percent of screen
        /// width, kept free on every side of the image.
        /// </summary>
        public int ButtonsHeightInPercents = 20;
        public int MarginPercent = 5;

        private void ConfigureButton(GameObject button, float buttonWidth, float buttonHeight)
        {
            var sprite = button.GetComponent<UISprite>();
            sprite.width = (int)buttonWidth;
            sprite.height = (int)buttonHeight;
        }

        public void Init(Texture texture)
        {
            Init(texture, 3);
        }

        public void Init(Texture texture, int buttonCount)
        {
            SetTexture(texture);
            SetButtonsCount(buttonCount);
        }

        /// <summary>
        /// With Message 600 wide and 400 high, a count of 3 gives 200-by-80 buttons at the default
        /// 20 percent. A count of 2 sizes only Yes and Cancel, and a count of 1 or less sizes none.
        /// </summary>
        private void SetButtonsCount(int count)
        {
            var width = (float)Message.width / count;
            var height = Message.height/100.0f * ButtonsHeightInPercents;
            if (count >= 2)
            {
                ConfigureButton(YesButton, width, height);
                ConfigureButton(CancelButton, width, height);
            }

            if (count == 3)
            {
                ConfigureButton(LaterButton, width, height);
            }
        }

        private void SetTexture(Texture texture)
        {
            var shader = Shader.Find("Unlit/Transparent Colored");
            if (shader != null)
            {
                var material = new Material(shader) { mainTexture = texture };
                Message.material = material;
                Message.color = Color.white;
                Message.MakePixelPerfect();

                // At a screen width of 1280 and 5 percent, the margin is 64, so 128 is taken from
                // both axes of the screen size before FindScaleCoefficient is asked for a scale.
                var screenMargin = Screen.width / 100.0f * MarginPercent;
                var imageSize = new Vector2(texture.width, texture.height);

                Message.width = texture.width;
                Message.height = texture.height;
                var scale = Layout.Stretch.FindScaleCoefficient(
                    Layout.Stretch.ScreenSize - Vector2.one * screenMargin * 2, imageSize);
                Message.SetScale(imageSize * scale);
            }
        }


    }
}
