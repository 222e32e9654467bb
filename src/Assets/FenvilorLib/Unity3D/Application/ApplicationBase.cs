/*
 * Boots the app. Awake hides every page under this object and, with a splash screen, may turn the
 * pages on one at a time while the splash shows. Start builds the navigation controller, starts
 * fetching news and opens an analytics session; without a splash it also runs the startup checks
 * at once, otherwise they run when the splash hides. Those checks cover a rating prompt, a
 * required companion package and an activation code, each able to raise a blocking popup. The
 * static fields Current, NavigationController, MediaPlayer and Options are shared with other code.
 */
using System.Collections;
using Assets.FenvilorLib.Unity3D.Input;
using Boomlagoon.JSON;
using UnityEngine;
using Assets.FenvilorLib.Unity3D.LocalStorage;
using Assets.FenvilorLib.Unity3D.Media;
using Assets.FenvilorLib.Unity3D.MoreGames;
using Assets.FenvilorLib.Unity3D.NativePlugins;
using Assets.FenvilorLib.Unity3D.Pages;
using Assets.FenvilorLib.Unity3D.Popup;
using Assets.FenvilorLib.Unity3D.PromoCode;
using Assets.FenvilorLib.Unity3D.SplashScreen;
using Assets.FenvilorLib.Unity3D.Timer;
using System;
using Assets.FenvilorLib.Unity3D.RateApplication;
using System.Collections.Generic;

namespace Assets.FenvilorLib.Unity3D.Application
{
    public abstract class ApplicationBase : MonoBehaviour
    {
        /// <summary>
        /// Start builds the news address as NewsUrl + "/" + BuildName + "/" + ShortName +
        /// "/notification.json".
        /// </summary>
        public string NewsUrl = "https://notifications.example/Unity/";

        private const string NewsJsonFile = "notification.json";

        public string ShortName;
        public string BuildName;

        public bool IsFullVersion;

        public bool ShowPromotion;

        public bool NewsNotify = true;

        public bool RateAppNotify = true;

        /// <summary>
        /// Replaced in Start, and again when the splash page cycle finishes.
        /// </summary>
        public static NavigationController NavigationController;

        /// <summary>
        /// Cleared while a blocking popup is up so Escape cannot dismiss it; a successful
        /// activation sets it back to true.
        /// </summary>
        [HideInInspector]
        public bool BackNavigationByEscape = true;

        public static MediaPlayerBase MediaPlayer;

        public static OptionsProviderBase Options;

        public static ApplicationBase Current;

        public bool StartPagesWhileLoadScreen = true;

        public bool AllInOne = false;

        public bool UseActivationCode = false;

        public GameObject StartPage;

        public GameObject ChildLockPrefab;

        public GameObject MoreGamesPrefab;

        public GameObject ImagePopUpPrefab;

        public GameObject InputPopUpPrefab;

        public GameObject PopUpPrefab;

        public GameObject SettingsPrefab;

        public bool ShowSplashScreen;

        public GameObject SplashScreenPrefab;

        /// <summary>
        /// Every PageBase under this object, inactive ones included, in GetComponentsInChildren
        /// order; the splash cycle indexes into it.
        /// </summary>
        PageBase[] allPages;

        ActivationCodeManager _activationManager;

        /// <summary>
        /// Seconds between steps of the splash page cycle; Awake also uses it to size the splash
        /// time.
        /// </summary>
        const float TimeToActivatePage = 0.4f;

        /// <summary>
        /// Cursor into allPages for the splash cycle; starting at -1 makes the first tick select
        /// index 0.
        /// </summary>
        public static int CurrentPageToEnable = -1;

        protected virtual void Awake()
        {
            // Passing true includes inactive children, so pages already disabled in the scene are
            // found as well.
            allPages = gameObject.GetComponentsInChildren<PageBase>(true);

            foreach (PageBase go in allPages)
            {
                go.gameObject.SetActive(false);
            }

            if (ShowSplashScreen)
            {
                // The prefab is read through the static Current, so Current must already be set
                // whenever ShowSplashScreen is true.
                var splashScreen = NGUITools.AddChild(this.gameObject, Current.SplashScreenPrefab).GetComponent<SplashScreenPage>();
                splashScreen.HideEvent += OnHideSplashScreen;

                if (StartPagesWhileLoadScreen)
                {
                    // Allows one step per page plus 1; with 5 pages, that is 5 * 0.4 + 1 = 3.
                    splashScreen.SetActiveTime(allPages.Length * TimeToActivatePage + 1);
                    StartAllPagesWhileSplash();
                    // Returning here skips the screen-size quality check below.
                    return;
                }
            }

            // Screens 800 pixels wide or narrower lower the quality by one level.
            if (UnityEngine.Screen.width <= 800)
            {
                QualitySettings.DecreaseLevel();
            }
        }

        private void OnHideSplashScreen()
        {
            // News is shown here only if the fetch finished before the splash hid and it has not
            // been shown yet.
            if (NewsNotify && NotificationManager.Instance.IsFetched && !NotificationManager.Instance.IsShowed)
            {
                NotificationManager.Instance.ShowNotification(StartPage.GetComponent<PageBase>());
            }

            OnAppStarted();
        }

        /// <summary>
        /// Runs the startup checks; Start calls it when there is no splash, otherwise the splash's
        /// hide event does.
        /// </summary>
        void OnAppStarted()
        {
            if (RateAppNotify)
            {
                RateThisAppHelper rateHelper = new RateThisAppHelper();
                rateHelper.Init();
                rateHelper.AppStarted();
            }

            if (AllInOne)
            {
                INativePlugin nativePlugin = new NativePluginFactory().GetNativePlugin();
                // A null or empty result means the companion package is not installed, which
                // raises a popup offering to download it or quit.
                List<string> applications = nativePlugin.GetInstalledApps(new List<string>() { "com.fenvilor.pack" });

                if (applications == null || applications.Count <= 0)
                {
                    // Escape is disabled so this popup can only be left through its buttons.
                    Current.BackNavigationByEscape = false;
                    var txtPopUp = StartPage.GetComponent<PageBase>().CreatePopUp();
                    txtPopUp.SetTitle("Warning!");
                    txtPopUp.SetMessage("Looks like you uninstalled the All-in-One app. Please download it first.");
                    txtPopUp.SetOkButtonLable("Download");
                    txtPopUp.SetCancelButtonLable("Exit");

                    UIButtonSimple cancelButton = txtPopUp.CancelButton.GetComponent<UIButtonSimple>();
                    cancelButton.UseChildLock = false;
                    cancelButton.Click += delegate(object sender, EventArgs args)
                    {
                        Debug.Log("quit");
                        UnityEngine.Application.Quit();
                    };

                    UIButtonSimple okButton = txtPopUp.OkButton.GetComponent<UIButtonSimple>();
                    okButton.UseChildLock = false;
                    okButton.Click += delegate(object sender, EventArgs args)
                    {
                        nativePlugin.ShowOtherApp("com.fenvilor.pack");
                        Debug.Log("Go to market:com.fenvilor.pack");
                    };
                }
            }

            // Skipped when an earlier promo-code activation is already recorded.
            if (UseActivationCode && !ActivationCodeManager.ActivatedWithPromoCode)
            {
                Current.BackNavigationByEscape = false;
                var inputPopup = StartPage.GetComponent<PageBase>().CreateInputPopUp();
                inputPopup.ButtonsCount = 1;
                // Depth 40 puts this popup below the result popups, which use depth 41.
                inputPopup.Depth = 40;
                inputPopup.BlockOkButtonIfEmpty = true;
                inputPopup.SetTitle("Please Activate Your Copy");
                inputPopup.SetMessage("Activation Code");

                inputPopup.SetOkButtonLable("Activate");
                var _okButton = inputPopup.OkButton.GetComponent<UIButtonSimple>();
                _okButton.UseChildLock = false;
                _okButton.Click += delegate(object sender, EventArgs args)
                {
                    // Start creates _activationManager after calling OnAppStarted, but this
                    // delegate only reads it when clicked, after Start has finished. A result
                    // without a case shows nothing.
                    switch (_activationManager.TryActivate(inputPopup.InputText))
                    {
                        case ActivationCodeManager.ActivationResult.Success:
                            ShowSuccessMessage();
                            break;
                        case ActivationCodeManager.ActivationResult.InvalidCode:
                            ShowUnsuccessMessage("Invalid activation code", "Invalid activation code");
                            break;
                        case ActivationCodeManager.ActivationResult.ExpiredCode:
                            ShowUnsuccessMessage("Activation code has expired", "Activation code has expired");
                            break;
                    }
                };
            }
        }

        /// <summary>
        /// Error popup for a failed activation; its OK calls GoBack once and leaves Escape
        /// navigation off.
        /// </summary>
        void ShowUnsuccessMessage(string titleMessage, string infoMessage)
        {
            var _txtPopUpUnsuccess = StartPage.GetComponent<PageBase>().CreatePopUp();
            _txtPopUpUnsuccess.ButtonsCount = 1;
            _txtPopUpUnsuccess.Depth = 41;
            _txtPopUpUnsuccess.SetTitle(titleMessage);
            _txtPopUpUnsuccess.SetMessage(infoMessage);

            _txtPopUpUnsuccess.SetOkButtonLable("OK");
            var _okButtonUnsuccess = _txtPopUpUnsuccess.OkButton.GetComponent<UIButtonSimple>();
            _okButtonUnsuccess.UseChildLock = false;
            _okButtonUnsuccess.Click += delegate(object sender, EventArgs args)
            {
                NavigationController.GoBack();
            };
        }

        /// <summary>
        /// Success popup; its OK calls GoBack twice and then turns Escape navigation back on.
        /// </summary>
        void ShowSuccessMessage()
        {
            var _txtPopUpSuccess = StartPage.GetComponent<PageBase>().CreatePopUp();
            _txtPopUpSuccess.ButtonsCount = 1;
            _txtPopUpSuccess.Depth = 41;
            _txtPopUpSuccess.SetTitle("Activated successfully!");
            _txtPopUpSuccess.SetMessage("Activated successfully!");

            _txtPopUpSuccess.SetOkButtonLable("OK");
            var _okButtonSuccess = _txtPopUpSuccess.OkButton.GetComponent<UIButtonSimple>();
            _okButtonSuccess.UseChildLock = false;
            _okButtonSuccess.Click += delegate(object sender, EventArgs args)
            {
                NavigationController.GoBack();
                NavigationController.GoBack();
                BackNavigationByEscape = true;
            };
        }

        /// <summary>
        /// Moves every page to (Screen.width, Screen.height), then on a looping timer activates
        /// them one at a time. Each tick deactivates the previous page and puts it back at the
        /// origin.
        /// </summary>
        private void StartAllPagesWhileSplash()
        {
            foreach (PageBase pb in allPages)
            {
                pb.gameObject.transform.localPosition = new Vector3(Screen.width, Screen.height);
            }

            var dispatcher = gameObject.AddComponent<DispatcherTimer>();
            dispatcher.IsLooped = true;
            dispatcher.Interval = TimeSpan.FromSeconds(TimeToActivatePage);
            dispatcher.Begin();

            dispatcher.Tick += delegate(object sender, EventArgs args)
            {
                // With 3 pages, tick 1 activates page 0 and ticks 2 and 3 switch to pages 1 and 2.
                // Tick 4 (index 3) hides page 2, rebuilds NavigationController and removes the
                // timer.
                CurrentPageToEnable++;

                if (CurrentPageToEnable == 0)
                {
                    allPages[CurrentPageToEnable].gameObject.SetActive(true);
                    return;
                }
                allPages[CurrentPageToEnable - 1].gameObject.SetActive(false);
                allPages[CurrentPageToEnable - 1].gameObject.transform.localPosition = new Vector3(0, 0);
                if (CurrentPageToEnable == allPages.Length)
                {
                    NavigationController = new NavigationController(StartPage.GetComponent<PageBase>());

                    dispatcher.Stop();
                    Destroy(dispatcher);
                    return;
                }
                allPages[CurrentPageToEnable].gameObject.SetActive(true);
            };
        }

        public virtual void Log(string text)
        {
            NGUIDebug.Log(text);
        }

        /// <summary>
        /// The coroutine runs on this MonoBehaviour, so it stops if this GameObject is deactivated
        /// or destroyed.
        /// </summary>
        public void BackgroundLoadImage(string imageUrl, Action<Texture> action)
        {
            StartCoroutine(LoadImage(imageUrl, action));
        }

        IEnumerator LoadImage(string imageUrl, Action<Texture> action)
        {
            var www = new WWW(imageUrl);
            yield return www;
            // The callback receives null on any download error, so callers must handle a null
            // texture.
            action(string.IsNullOrEmpty(www.error) ? www.texture : null);
        }

        protected virtual void Start()
        {
            NavigationController = new NavigationController(StartPage.GetComponent<PageBase>());

            if (NewsNotify)
            {
                // The fetch runs as a coroutine; OnHideSplashScreen later checks whether it
                // finished.
                StartCoroutine(NotificationManager.Instance.FetchNotification(NewsUrl + "/" + BuildName + "/" + ShortName + "/notification.json", this));
            }

            // With a splash, the startup checks wait for the splash's hide event instead.
            if (!ShowSplashScreen)
            {
                OnAppStarted();
            }

            // The manager exists only when the activation popup can appear, which is the only
            // place that uses it.
            if (UseActivationCode && !ActivationCodeManager.ActivatedWithPromoCode)
            {
                _activationManager = new ActivationCodeManager();
            }

            // Opens the analytics session that OnDestroy closes.
            FlurryAgent.Instance.onStartSession(AppData.GetAnalyticsId());
        }

        protected virtual void Update()
        {
            // GetKeyDown is true only on the frame the key goes down, so holding Escape goes back
            // once.
            if (BackNavigationByEscape && UnityEngine.Input.GetKeyDown(KeyCode.Escape))
            {
                NavigationController.GoBack();
            }
        }

        protected virtual void OnDisable() { }

        protected virtual void OnDestroy()
        {
            FlurryAgent.Instance.onEndSession();
        }
    }
}
