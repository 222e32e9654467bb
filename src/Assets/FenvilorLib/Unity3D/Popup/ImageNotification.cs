/*
 * Turns a JSON notice into a picture popup: the constructor reads background_url and action from
 * its data object, and Show, once Background has been set, opens the popup on the given page with
 * two working buttons.
 */
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.Pages;
using Boomlagoon.JSON;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Popup
{
    /// <summary>
    /// A notice shown as a picture, downloaded from BackgroundUrl, with Yes and Cancel buttons.
    /// </summary>
    public class ImageNotification : NotificationBase
    {
        public string BackgroundUrl { get; private set; }
        public string Action { get; private set; }

        /// <summary>
        /// Set once the picture has been downloaded.
        /// </summary>
        public Texture Background { get; set; }

        public ImageNotification(JSONObject jsonData) : base(jsonData)
        {
            var data = jsonData.GetObject("data");
            this.BackgroundUrl = data.GetString("background_url");
            this.Action = data.GetString("action");
        }

        /// <summary>
        /// Shows nothing while the picture is missing.
        /// </summary>
        public override void Show(PageBase page)
        {
            // MarkAsShown is called only once a picture exists, so a call made before the download
            // ends does nothing.
            if (Background == null)
                return;

            MarkAsShown();
            ImagePopUp popUp = page.CreateImagePopUp();
            popUp.Init(Background, 2);
            // Only the Yes and Cancel buttons are used here.
            popUp.LaterButton.SetActive(false);

            //Yes
            UIButtonSimple yesButtonSimple = popUp.YesButton.AddComponent<UIButtonSimple>();
            // Yes keeps the child lock: Click fires only after a three-second hold, with the lock
            // banner shown meanwhile.
            yesButtonSimple.UseChildLock = true;
            yesButtonSimple.ShowBanner = true;
            yesButtonSimple.Click += delegate
            {
                // GoBack closes this popup, which CreateImagePopUp pushed on the navigation stack,
                // before Action opens as a URL.
                ApplicationBase.NavigationController.GoBack();
                UnityEngine.Application.OpenURL(Action);
            };
            //Cancel
            UIButtonSimple cancelButtonSimple = popUp.CancelButton.AddComponent<UIButtonSimple>();
            // Cancel fires on a plain tap.
            cancelButtonSimple.UseChildLock = false;
            cancelButtonSimple.Click += delegate
            {
                ApplicationBase.NavigationController.GoBack();
            };
        }
    }
}
