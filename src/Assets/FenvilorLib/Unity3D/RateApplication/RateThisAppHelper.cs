/*
 * Asks once for a store rating. AppStarted counts launches in Options. From the fourth launch on,
 * once more than three whole days have passed since FirstLaunch, it marks the prompt as shown and
 * opens it on the active page. Init must run first so that the Rate it button has a native plugin
 * to call.
 */
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.NativePlugins;
using Assets.FenvilorLib.Unity3D.Pages;

namespace Assets.FenvilorLib.Unity3D.RateApplication
{
    public class RateThisAppHelper
    {
        private INativePlugin _nativePlugin;

     public RateThisAppHelper()
        {}

     public void Init()
        {
            _nativePlugin = new NativePluginFactory().GetNativePlugin();
        }

        public void AppStarted()
        {
            var options = ApplicationBase.Options;
            options.LaunchCount++;
            if (!options.MbRateWasShowed && options.LaunchCount > 3)
            {
                // Days counts whole days, so 3 days and 23 hours still gives 3, and the prompt
                // waits.
                if (System.DateTime.Now.Subtract(options.FirstLaunch).Days > 3)
                {
                    // The flag is stored before the popup appears, so the prompt is never
                    // repeated, even if it is dismissed.
                    options.MbRateWasShowed = true;
                    
                    ShowPopUp(ApplicationBase.NavigationController.ActivPage());
                }
            }
        }

        public void ShowPopUp(PageBase page)
        {    
            var popup = page.CreatePopUp();
            popup.Title.text = "Like This App?";
            popup.Message.text = "Please rate this application in the market! \n \n Hold the \"Rate it\" button for 3 seconds.";
            popup.CancelButtonLable.text = "No, thanks";
            var simpleButton = popup.CancelButton.AddComponent<UIButtonSimple>();
            simpleButton.UseChildLock = false;
            simpleButton.Click += delegate{
                    ApplicationBase.NavigationController.GoBack();
            };
            popup.OkButtonLable.text = "Rate it";
            var okSimpleButton = popup.OkButton.AddComponent<UIButtonSimple>();
            okSimpleButton.UseChildLock = true;
            okSimpleButton.ShowBanner = false;
            okSimpleButton.Click += delegate{
                _nativePlugin.RateThisApp();
                ApplicationBase.NavigationController.GoBack();
            };
        }
    }
}
