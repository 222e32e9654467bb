/*
 * Contract for native calls: vibrating for milliseconds, rating, showing another app and querying
 * installed apps by id.
 */
using System.Collections.Generic;

namespace Assets.FenvilorLib.Unity3D.NativePlugins
{
    public interface INativePlugin
    {
        void Vibrate(long milliseconds);
        void RateThisApp();
        void ShowOtherApp(string appId);
        List<string> GetInstalledApps(List<string> appsId);
    }
}
