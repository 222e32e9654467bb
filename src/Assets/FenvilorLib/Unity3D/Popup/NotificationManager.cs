/*
 * Process-wide holder for one server notice. FetchNotification runs as a coroutine: it downloads
 * JSON, builds an ImageNotification when type is image and a TextNotification otherwise, and drops
 * notices already shown. It stores any other notice in Notification and sets IsFetched once
 * nothing more is loading. Callers check IsFetched before calling ShowNotification, which shows
 * the stored notice and sets IsShowed.
 */
using System.Collections;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.Pages;
using Boomlagoon.JSON;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Popup
{
    public class NotificationManager
    {
        private NotificationManager()
        {}

        private static readonly NotificationManager _instance = new NotificationManager();
        public static NotificationManager Instance { get { return _instance; } }
        public NotificationBase Notification { get; set; }
        
        public bool IsShowed = false;
        public bool IsFetched = false;
        
        /// <summary>
        /// Downloads the notice at url and keeps it unless it was shown before. A text notice is
        /// fetched at once; an image notice once its picture has been downloaded.
        /// </summary>
        public IEnumerator FetchNotification(string url, ApplicationBase applicationBase)
        {
            var www = new WWW(url);
            yield return www;
            // A network error or a body that cannot be parsed ends the coroutine and leaves
            // Notification and IsFetched unchanged.
            if (!string.IsNullOrEmpty(www.error))
                yield break;

            var json = JSONObject.Parse(www.text);
            if (json == null)
                yield break;

            NotificationBase notification;
            if (json.GetString("type") == "image")
                notification = new ImageNotification(json);
            else
                notification = new TextNotification(json);

            if (notification.IsShown())
                yield break;

            // Notification is set before an image's background arrives, so IsFetched, not
            // Notification, tells whether the notice is ready.
            Notification = notification;
            var imageNotification = notification as ImageNotification;
            if (imageNotification != null)
                FetchBackgroundImage(imageNotification, applicationBase);
            else
                IsFetched = true;
        }

        public void FetchBackgroundImage(ImageNotification notification, ApplicationBase applicationBase)
        {
            ApplicationBase.Current.BackgroundLoadImage(notification.BackgroundUrl, (t) =>
            {
                // IsFetched is set even when the image failed to load, so the notice still goes
                // ahead without a background.
                if (t != null)
                    notification.Background = t;
                IsFetched = true;
            });

        }
        
        public void ShowNotification(PageBase page)
        {
            if (Notification == null)
                return;
			IsShowed = true;
            Notification.Show(page);

        }

    }
}
