/*
 * A handler delegate taking a sender and a Pointer list, plus three pointer actions.
 */
using System.Collections.Generic;

namespace Assets.FenvilorLib.Unity3D.Input
{
    public delegate void ManipulatedEventHandler(object sender, List<Pointer> args);
    public enum PointerActionEnum
    {
        Down,
        Up,
        Move
    }
}
