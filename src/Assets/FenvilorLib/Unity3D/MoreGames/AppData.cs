/*
 * Loads the publisher's app catalogue from the AppData text asset in Resources on first use and
 * keeps it in static fields for the rest of the process. Load fills a build-pair map from the
 * "builds" object, and one AppInfo per entry of the "apps" array with its promo names and one
 * StoreData per store key. Every lookup goes through GetAllApps or GetBuilds, which call Load
 * first, so no call needs to come before another. Lookups for the running app use
 * ApplicationBase.Current's ShortName and BuildName.
 */
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Application;
using Boomlagoon.JSON;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.MoreGames
{
    /// <summary>
    /// The publisher's apps, their store data per build and the build pairs, read once from
    /// Resources/AppData.json.
    /// </summary>
    public static class AppData
    {
        private const string JsonPath = "AppData";

        private static List<AppInfo> _apps;
        private static Dictionary<string, BuildsRelation> _builds;

        public static List<AppInfo> GetAllApps()
        {
            Load();
            return _apps;
        }

        /// <summary>
        /// Short names of the apps that the current app promotes.
        /// </summary>
        public static List<string> GetPromos()
        {
            // The current ShortName must be in the catalogue, since GetApp gives null for an
            // unknown name.
            return GetApp(ApplicationBase.Current.ShortName).Promos;
        }

        public static string GetAnalyticsId()
        {
            var current = ApplicationBase.Current;
            // An unknown app, or a build with no store data, makes GetAppBuildData return null
            // before AnalyticsId is read.
            return GetAppBuildData(current.ShortName, current.BuildName).AnalyticsId;
        }

        /// <summary>
        /// Null when the app is unknown or has no store data for that build.
        /// </summary>
        public static StoreData GetAppBuildData(string shortName, string buildName)
        {
            var app = GetApp(shortName);
            // For example, ("colors", "google") returns the "google" entry of the stores of the
            // app whose short_name is "colors".
            if (app == null || !app.StoreDatas.ContainsKey(buildName))
                return null;
            return app.StoreDatas[buildName];
        }

        internal static Dictionary<string, BuildsRelation> GetBuilds()
        {
            Load();
            return _builds;
        }

        private static AppInfo GetApp(string shortName)
        {
            // This is a linear scan, and the first app with that short name wins.
            foreach (var app in GetAllApps())
            {
                if (app.ShortName == shortName)
                    return app;
            }
            return null;
        }

        private static void Load()
        {
            // A non-null _apps marks the catalogue as loaded, so the JSON is parsed at most once.
            if (_apps != null)
                return;

            var json = JSONObject.Parse(Resources.Load<TextAsset>(JsonPath).text);

            _builds = new Dictionary<string, BuildsRelation>();
            foreach (var build in json.GetObject("builds"))
            {
                // Dictionary.Add throws if the same build key appears twice.
                _builds.Add(build.Key, new BuildsRelation
                {
                    Full = build.Value.Obj.GetString("full"),
                    Free = build.Value.Obj.GetString("free")
                });
            }

            _apps = new List<AppInfo>();
            foreach (var appValue in json.GetArray("apps"))
            {
                var appJson = appValue.Obj;
                var app = new AppInfo
                {
                    ShortName = appJson.GetString("short_name"),
                    Name = appJson.GetString("name")
                };
                foreach (var promo in appJson.GetArray("promos"))
                {
                    app.Promos.Add(promo.Str);
                }
                foreach (var store in appJson.GetObject("stores"))
                {
                    // Each key of "stores" becomes a build name, and a repeated key makes Add
                    // throw.
                    app.StoreDatas.Add(store.Key, new StoreData
                    {
                        Id = store.Value.Obj.GetString("id"),
                        RedirectId = store.Value.Obj.GetString("redirect_id"),
                        AnalyticsId = store.Value.Obj.GetString("analytics_id")
                    });
                }
                _apps.Add(app);
            }
        }
    }
}
