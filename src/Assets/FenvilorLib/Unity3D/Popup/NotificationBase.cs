/*
 * Base for server notices built from JSON. It holds each notice's id and type and keeps its shown
 * and show-later flags in the static Options provider, which must be assigned before any of these
 * calls.
 */
using System;
using Assets.FenvilorLib.Unity3D.LocalStorage;
using Assets.FenvilorLib.Unity3D.Pages;
using Boomlagoon.JSON;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Popup
{
    public abstract class NotificationBase
    {
        private const string NotificationPrefix = "notification_";

        public static OptionsProviderBase Options;

        public string Type { get; private set; }
        public string Id { get; private set; }

        protected NotificationBase(JSONObject jsonData)
        {
            this.Id = jsonData.GetString("id");
            this.Type = jsonData.GetString("type");  
        }

        public bool IsShown()
        {
            return Options.IsNotificationShown(this.NotificationId());
        }

        /// <summary>
        /// Key used in Options: an id of 42 becomes notification_42.
        /// </summary>
        private string NotificationId()
        {
            return NotificationPrefix + Id;
        }

        public void MarkAsShown()
        {
            Options.MarkNotificationAsShown(NotificationId());
        }

        public bool NeedShowLater()
        {
            return Options.IsShowNotificationLater(NotificationId());
        }

        public void DoNotShowLater()
        {
            // Clears the show-later flag by storing false under this notice's key.
            Options.ShowNotificationLater(NotificationId(), false);
        }

        public abstract void Show(PageBase page);
    }
}
