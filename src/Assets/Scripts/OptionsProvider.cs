/*
 * An options provider that adds no members to its base class.
 */
using Assets.FenvilorLib.Unity3D.LocalStorage;

namespace Assets.Scripts
{
    public class OptionsProvider : OptionsProviderBase
    {
        public OptionsProvider()
        {
        }
    }
}
