/*
 * Picks one promotion to show from AppData's promo list, using the current build's full and free
 * editions. It gathers each promo's store ids for both editions and asks the native plugin which
 * ones are installed. The first promo with store data, no installed edition and no shown mark is
 * displayed in an image popup; if there is none, the page navigates back. Every popup button quits
 * the application. Yes and Cancel mark the promo as shown first; Later does not, so that promo can
 * be offered again.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.MoreGames;
using Assets.FenvilorLib.Unity3D.NativePlugins;
using Assets.FenvilorLib.Unity3D.Pages;
using Assets.FenvilorLib.Unity3D.Popup;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Promotions
{
    public class PromotionsHelper
    {
        private const string PromosImagesPath = "Promotion/";

        public void PreparePromotion(PageBase pageBase)
        {
            var promos = AppData.GetPromos();
            var currentBuilds = BuildsRelation.AllBuilds[ApplicationBase.Current.BuildName];
            var fullBuildName = currentBuilds.Full;
            var litebuildName = currentBuilds.Free;

            var fullBundleIds = GetIds(promos, fullBuildName);
            var liteBundleIds = GetIds(promos, litebuildName);
            // The ids of both editions go to the native plugin in a single query.
            var bundleIds = new List<string>(fullBundleIds.Values);
            bundleIds.AddRange(liteBundleIds.Values);
            var installedBundleIds = new NativePluginFactory().GetNativePlugin().GetInstalledApps(bundleIds);

            var missingPromos = new List<string>();

            foreach (var promo in promos)
            {
                // A promo with no store data for either edition has no store page to show.
                if (!fullBundleIds.ContainsKey(promo) && !liteBundleIds.ContainsKey(promo))
                    continue;
                if (fullBundleIds.ContainsKey(promo) && installedBundleIds.Contains(fullBundleIds[promo]))
                    continue;
                if (liteBundleIds.ContainsKey(promo) && installedBundleIds.Contains(liteBundleIds[promo]))
                    continue;
                missingPromos.Add(promo);
            }


            // The order of the promos decides which one is offered, and at most one is shown per
            // call.
            foreach (var promo in missingPromos)
            {
                if (!ApplicationBase.Options.IsPromoShown(promo))
                {
                    ShowPromotion(pageBase, promo, fullBuildName, litebuildName);
                    return;
                }
            }

            ApplicationBase.NavigationController.GoBack();
        }

        private void ShowPromotion(PageBase pageBase, string promo, string fullBuildName, string liteBuildName)
        {
            // Store data of the free edition is preferred over the full one, and a non-empty
            // RedirectId replaces Id as the store target.
            var buildData = AppData.GetAppBuildData(promo, liteBuildName) ?? AppData.GetAppBuildData(promo, fullBuildName);
            var promoId = string.IsNullOrEmpty(buildData.RedirectId) ? buildData.Id : buildData.RedirectId;
            var popup = pageBase.CreateImagePopUp();
            popup.MarginPercent = 2;
            var imageName = PromosImagesPath + promo;
            // The picture is loaded from Resources under Promotion/ plus the promo name. Calling
            // Init without a count sizes all three buttons.
            var texture = (Texture2D) Resources.Load(imageName);
            popup.Init(texture);
            var buttonYes = popup.YesButton.AddComponent<UIButtonSimple>();
            buttonYes.UseChildLock = true;
            buttonYes.ShowBanner = true;
            buttonYes.Click += delegate
            {
                ApplicationBase.Options.MarkPromoAsShown(promo);
                new NativePluginFactory().GetNativePlugin().ShowOtherApp(promoId);
                    Debug.Log("quit");
                    UnityEngine.Application.Quit();
            };
            var buttonLater = popup.LaterButton.AddComponent<UIButtonSimple>();
            buttonLater.UseChildLock = false;
            buttonLater.Click += delegate
            {
                    Debug.Log("quit");
                    UnityEngine.Application.Quit();
            };
            var buttonCancel = popup.CancelButton.AddComponent<UIButtonSimple>();
            buttonCancel.UseChildLock = false;
            buttonCancel.Click += delegate
            {

                ApplicationBase.Options.MarkPromoAsShown(promo);
                Debug.Log("quit");
                UnityEngine.Application.Quit();
            };
        }

        /// <summary>
        /// Maps each short name to its store id for buildName. With names a and b, where only a has
        /// store data for that build with id x1, the result is {a: x1} and b is left out. A
        /// repeated short name makes Dictionary.Add throw.
        /// </summary>
        private static Dictionary<string, string> GetIds(IEnumerable<string> shortNames, string buildName)
        {
            var apps = AppData.GetAllApps();
            var bundleIds = new Dictionary<string, string>();
            foreach (var shortName in shortNames)
            {
                var appData = apps.FirstOrDefault(a => a.ShortName == shortName);
                if (appData != null && appData.StoreDatas.ContainsKey(buildName))
                {
                    bundleIds.Add(shortName, appData.StoreDatas[buildName].Id);
                }
            }

            return bundleIds;
        }
    }
}
