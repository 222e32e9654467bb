/*
 * Scales its object by the larger screen-to-reference ratio and exposes it as Scale; 1280 by 720
 * on 1920 by 1200 gives 1.67.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class ScaleObject : MonoBehaviour
    {
        public int Height;
        public int Width;
        public float Scale { get; private set; }

        void Start()
        {
            var scaleW = (float) Screen.width/Width;
            var scaleH = (float) Screen.height/Height;
            Scale = scaleW <= scaleH ? scaleH : scaleW;
            gameObject.transform.localScale *= Scale;
        }
    }
}
