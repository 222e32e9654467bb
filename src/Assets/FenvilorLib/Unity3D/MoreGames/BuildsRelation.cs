using System.Collections.Generic;

namespace Assets.FenvilorLib.Unity3D.MoreGames
{
    /// <summary>
    /// The full and free build names that belong together, keyed by either build's name.
    /// </summary>
    public class BuildsRelation
    {
        public string Full;
        public string Free;

        public static Dictionary<string, BuildsRelation> AllBuilds
        {
            get { return AppData.GetBuilds(); }
        }
    }
}
