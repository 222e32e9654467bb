/*
 * Text notice parsed from the JSON's data object: the title, the text, the OK button's text and
 * action, and the cancel button's text. Show fills a TextPopUp on the given page. Cancel navigates
 * back; OK navigates back and then opens OkAction with Application.OpenURL.
 */
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.Pages;
using Boomlagoon.JSON;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Popup
{
    public class TextNotification : NotificationBase
    {
        public string Title { get; private set; }
        public string Text { get; private set; }
        public string OkText { get; private set; }
        public string OkAction { get; private set; }
        public string CancelText { get; private set; }

        public TextNotification(JSONObject jsonData) : base(jsonData)
        {
            // Expects data, ok_button and cancel_button objects, because their members are read
            // without checks.
            var data = jsonData.GetObject("data");

            this.Title = data.GetString("title");
            this.Text = data.GetString("text");

            var okButton =data.GetObject("ok_button");
            this.OkText = okButton.GetString("text");
            this.OkAction = okButton.GetString("action");

            var cancelButton = data.GetObject("cancel_button");
            this.CancelText = cancelButton.GetString("text");
        }


        public override void Show(PageBase page)
        {
            // The notice is marked as shown before the popup is built, so it will not come back
            // even if the user cancels it.
            MarkAsShown();
            TextPopUp popUp = page.CreatePopUp();
            popUp.SetTitle(Title);
            popUp.SetMessage(Text);
            popUp.SetCancelButtonLable(this.CancelText);
            popUp.SetOkButtonLable(this.OkText);

            //Cancel
            UIButtonSimple cancelButtonSimple = popUp.CancelButton.AddComponent<UIButtonSimple>();
            cancelButtonSimple.UseChildLock = false;
            cancelButtonSimple.Click += delegate
            {
                ApplicationBase.NavigationController.GoBack();
            };
            //Ok
            UIButtonSimple okButtonSimple = popUp.OkButton.AddComponent<UIButtonSimple>();
            okButtonSimple.UseChildLock = true;
            okButtonSimple.ShowBanner = true;
            okButtonSimple.Click += delegate
            {
                ApplicationBase.NavigationController.GoBack();
                UnityEngine.Application.OpenURL(OkAction);
            };

        }
    }
}
