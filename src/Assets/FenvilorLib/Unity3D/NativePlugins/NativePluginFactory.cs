namespace Assets.FenvilorLib.Unity3D.NativePlugins
{
    /// <summary>
    /// Gives the native plug-in of the platform the game runs on.
    /// </summary>
    public class NativePluginFactory
    {
        public INativePlugin GetNativePlugin()
        {
            return new EditorNativePlugin();
        }
    }
}
