/*
 * Once started, this button opens a store search link through Application.OpenURL on every click,
 * and it attaches that handler before base.Start runs.
 */
using Assets.FenvilorLib.Unity3D.Pages;
using UnityEngine;

namespace Assets
{
    public class OpenPlayMarket: UIButtonSimple
    {
        private PageBase _pageBase;

        public OpenPlayMarket()
        {
            
        }

        protected override void Start()
        {
            Click += delegate
            {
                Application.OpenURL("market://search?q=pub:Fenvilor");
            };

            base.Start();
        }
    }
}
