/*
 * Menu page that offers a rating popup, shows a fetched notification, swaps in a larger background
 * on wide screens and logs each visit to Flurry.
 */
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.Pages;
using Assets.FenvilorLib.Unity3D.Popup;
using Assets.FenvilorLib.Unity3D.RateApplication;
using UnityEngine;
using Application = UnityEngine.Application;

namespace Assets.Scripts.Pages
{
    public class MenuPage : PageBase
    {
        public GameObject RateAppButton;
        public UITexture Bg;
        private bool _firstStart;

        protected override void Start()
        {
            if (RateAppButton != null)
            {
                // The button component is added at runtime; each click builds and initializes a
                // new RateThisAppHelper before showing its popup on this page.
                var button = RateAppButton.AddComponent<UIButtonSimple>();
                button.Click += (sender, args) =>
                    {
                        var rate = new RateThisAppHelper();
                        rate.Init();
                        rate.ShowPopUp(this);
                    };
            }
            base.Start();
        }
        void FixedUpdate()
        {
            // Calls ShowNotification on each physics step while the notification is fetched and
            // IsShowed is still false.
            if (NotificationManager.Instance.IsFetched && !NotificationManager.Instance.IsShowed)
                NotificationManager.Instance.ShowNotification(this);
        }

        public override void OnNavigatedTo(object arg)
        {
            if (!_firstStart && Screen.width > 1920)
            {
                _firstStart = true;
                Bg.mainTexture = Resources.Load("Images/BG/home_bg_2560") as Texture2D;
            }
            FlurryAgent.Instance.logEvent("Start Menu page.");
            base.OnNavigatedTo(arg);
        }

        /// <summary>
        /// Has an event handler's signature, so it can be subscribed to events to show the
        /// notification.
        /// </summary>
        private void ShowNotification(object sender, System.EventArgs e)
        {
            NotificationManager.Instance.ShowNotification(this);
        }
    }
}
