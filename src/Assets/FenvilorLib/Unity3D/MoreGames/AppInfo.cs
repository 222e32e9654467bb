using System.Collections.Generic;

namespace Assets.FenvilorLib.Unity3D.MoreGames
{
    /// <summary>
    /// One of the publisher's apps, with its store data keyed by build name.
    /// </summary>
    public class AppInfo
    {
        public string ShortName;
        public string Name;
        public List<string> Promos = new List<string>();
        public Dictionary<string, StoreData> StoreDatas = new Dictionary<string, StoreData>();
    }
}
