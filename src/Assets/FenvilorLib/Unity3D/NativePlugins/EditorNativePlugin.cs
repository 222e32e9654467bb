// Stand-in for the device plug-in: what the game gets when it runs with no device (the editor, or
// here the command line). The store is opened through its URL and no app counts as installed.
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.MoreGames;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.NativePlugins
{
    public class EditorNativePlugin : INativePlugin
    {
        private const string StoreUrl = "market://details?id=";

        public void Vibrate(long milliseconds)
        {
            Debug.Log("Vibrate: " + milliseconds + " ms");
        }

        public void RateThisApp()
        {
            var current = ApplicationBase.Current;
            ShowOtherApp(AppData.GetAppBuildData(current.ShortName, current.BuildName).Id);
        }

        public void ShowOtherApp(string appId)
        {
            UnityEngine.Application.OpenURL(StoreUrl + appId);
        }

        /// <summary>
        /// With no device, none of the asked apps is installed.
        /// </summary>
        public List<string> GetInstalledApps(List<string> appsId)
        {
            return new List<string>();
        }
    }
}
