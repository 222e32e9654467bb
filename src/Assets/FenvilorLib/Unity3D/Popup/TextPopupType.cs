/*
 * Two popup layouts, one filling the screen and one centered.
 */
namespace Assets.FenvilorLib.Unity3D.Popup
{
    public enum TextPopupType
    {
        FullScreenPopup,
        CenteredPopup
    }
}
