namespace Assets.FenvilorLib.Unity3D.MoreGames
{
    /// <summary>
    /// An app's entry in one store; RedirectId, when set, is the store page to open instead of Id.
    /// </summary>
    public class StoreData
    {
        public string Id;
        public string RedirectId;
        public string AnalyticsId;
    }
}
