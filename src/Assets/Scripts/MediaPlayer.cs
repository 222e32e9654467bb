/*
 * A media player on the library base class; its constructor sets OffsetTime to zero milliseconds.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class MediaPlayer: Assets.FenvilorLib.Unity3D.Media.MediaPlayerBase
    {
        public MediaPlayer(GameObject root, string soundsPath) : base(root, soundsPath)
        {
            OffsetTime = System.TimeSpan.FromMilliseconds(0);
        }
    }
}
