/*
 * Adapts listed objects made for a ScreenWidth by ScreenHeight reference: sizes scale by the
 * smaller screen ratio, positions by each axis's own ratio, and z becomes zero.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts
{
    public class ReScaleReposition : MonoBehaviour
    {
        public List<GameObject> GameObjectstList;
        public int ScreenWidth;
        public int ScreenHeight;
        void Start()
        {
            var resolutionW = (float)Screen.width / ScreenWidth;
            var resolutionH = (float)Screen.height / ScreenHeight;
            // For a 1280 by 720 reference on a 1920 by 1200 screen, the ratios are 1.5 and 1.67,
            // so the scale is 1.5.
            float largerK = Mathf.Min(resolutionW, resolutionH);
            foreach (var gameObj in GameObjectstList)
            {
                gameObj.transform.localScale *= largerK; 
                gameObj.transform.localPosition = new Vector3(gameObj.transform.localPosition.x * resolutionW, gameObj.transform.localPosition.y * resolutionH, 0);
            }
        }
    }
}
