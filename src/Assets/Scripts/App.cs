using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.Popup;

namespace Assets.Scripts
{
    /// <summary>
    /// The game's application object, the one the scene starts: it sets up the options, the
    /// notices' options and the sounds before the base class hides the pages.
    /// </summary>
    public class App : ApplicationBase
    {
        protected override void Awake()
        {
            Current = this;
            Options = new OptionsProvider();
            NotificationBase.Options = Options;
            MediaPlayer = new MediaPlayer(gameObject, "Sounds/");

            base.Awake();
        }
    }
}
