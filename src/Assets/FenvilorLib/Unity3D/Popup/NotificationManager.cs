using System.Collections;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.Pages;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Popup
{
    /// <summary>
    /// Process-wide singleton that holds the current notice and whether it was fetched and shown.
    /// </summary>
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
        /// Yields one frame and sets nothing; Notification stays as previously assigned.
        /// </summary>
        public IEnumerator FetchNotification(string url, ApplicationBase applicationBase)
        {
            yield return null;
        }

        public void FetchBackgroundImage(ImageNotification notification, ApplicationBase applicationBase)
        {
            // IsFetched becomes true even when the image failed to load, so callers must not take
            // it to mean a background exists.
            ApplicationBase.Current.BackgroundLoadImage(notification.BackgroundUrl, (t) =>
            {
                if (t != null)
                    notification.Background = t;
                IsFetched = true;
            });

        }
        
        /// <summary>
        /// Does nothing when no notice is set; otherwise flags it as shown before displaying.
        /// </summary>
        public void ShowNotification(PageBase page)
        {
            if (Notification == null)
                return;
			IsShowed = true;
            Notification.Show(page);

        }

    }
}
