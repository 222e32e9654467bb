namespace Assets.FenvilorLib.Unity3D.Input
{
    /// <summary>
    /// A pointer (finger or mouse) passed to a ManipulatedEventHandler.
    /// </summary>
    public class Pointer
    {
    }
}
