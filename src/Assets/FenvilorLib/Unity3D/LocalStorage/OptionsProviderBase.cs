/*
 * Keeps per-install flags, counters and a first-launch time in PlayerPrefs under fixed keys,
 * calling PlayerPrefs.Save after every write. Booleans are stored as ints and read true only when
 * the stored value is 1; missing keys read as false or 0. A notification uses its own id as its
 * shown-key and the id plus "_later" as its postpone key, while a promo uses "promo_" plus its
 * name. The first-launch time is written once, in round-trip format, the first time the launch
 * count is set or the time is read, and never replaced afterwards.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.LocalStorage
{
    /// <summary>
    /// Options kept in PlayerPrefs; each change is saved at once.
    /// </summary>
    public abstract class OptionsProviderBase
    {
        private const string IsActivatedKey = "is_activated";
        private const string LaunchCountKey = "launch_count";
        private const string RateWasShowedKey = "rate_was_showed";
        private const string FirstLaunchKey = "first_launch";
        /// <summary>
        /// For a notification id "n1" the keys are "n1" and "n1_later".
        /// </summary>
        private const string ShowLaterSuffix = "_later";
        private const string PromoPrefix = "promo_";

        public bool IsActivated
        {
            get { return GetBool(IsActivatedKey); }
            set { SetBool(IsActivatedKey, value); }
        }

        public int LaunchCount
        {
            get { return PlayerPrefs.GetInt(LaunchCountKey, 0); }
            set
            {
                // The first launch is stamped before the count is stored, so a saved count always
                // comes with a first-launch time.
                StampFirstLaunch();
                SetInt(LaunchCountKey, value);
            }
        }

        public bool MbRateWasShowed
        {
            get { return GetBool(RateWasShowedKey); }
            set { SetBool(RateWasShowedKey, value); }
        }

        /// <summary>
        /// The time of the first launch, stamped when the launch count is first saved (or at this
        /// read, if it is still missing).
        /// </summary>
        public DateTime FirstLaunch
        {
            get
            {
                StampFirstLaunch();
                return DateTime.Parse(PlayerPrefs.GetString(FirstLaunchKey), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }
        }

        public bool IsNotificationShown(string notificationId)
        {
            return GetBool(notificationId);
        }

        public void MarkNotificationAsShown(string notificationId)
        {
            SetBool(notificationId, true);
        }

        public bool IsShowNotificationLater(string notificationId)
        {
            return GetBool(notificationId + ShowLaterSuffix);
        }

        public void ShowNotificationLater(string notificationId, bool showLater)
        {
            SetBool(notificationId + ShowLaterSuffix, showLater);
        }

        public bool IsPromoShown(string promo)
        {
            return GetBool(PromoPrefix + promo);
        }

        public void MarkPromoAsShown(string promo)
        {
            SetBool(PromoPrefix + promo, true);
        }

        private static void StampFirstLaunch()
        {
            if (PlayerPrefs.HasKey(FirstLaunchKey))
                return;
            // The "o" format with the invariant culture round-trips through DateTime.Parse with
            // RoundtripKind, so the same local time comes back whatever the device locale.
            PlayerPrefs.SetString(FirstLaunchKey, DateTime.Now.ToString("o", CultureInfo.InvariantCulture));
            PlayerPrefs.Save();
        }

        private static bool GetBool(string key)
        {
            // Any stored value other than 1, and a missing key, reads as false.
            return PlayerPrefs.GetInt(key, 0) == 1;
        }

        private static void SetBool(string key, bool value)
        {
            SetInt(key, value ? 1 : 0);
        }

        private static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
            PlayerPrefs.Save();
        }
    }
}
