/*
 * Adds a text input to the text popup. Each frame it gives the input the same font size as
 * Message. When BlockOkButtonIfEmpty is set, it turns off the OK button's collider while the input
 * is empty, so OK ignores clicks until something is typed.
 */
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Popup
{
    public class InputPopUp : TextPopUp
    {
        public UIInput Input;

        public bool BlockOkButtonIfEmpty { private get; set; }

        public string InputText
        {
            get { return this.Input.value; }
        }

        public void SetPlaceholder(string text)
        {
            this.Input.defaultText = text;
        }

        protected override void Update()
        {
            this.Input.label.fontSize = this.Message.fontSize;
            if (this.BlockOkButtonIfEmpty)
            {
                this.OkButton.GetComponent<BoxCollider>().enabled = !string.IsNullOrEmpty(this.InputText);
            }

            base.Update();
        }
    }
}
