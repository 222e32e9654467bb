/*
 * Adds the More Games prefab as a child once and lays out its item list again on every physics
 * step.
 */
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.MoreGames;
using Assets.FenvilorLib.Unity3D.Pages;
using UnityEngine;

namespace Assets.Scripts.Pages
{
    public class MoreGamesPages : PageBase
    {
        private UIMoreGames _moreGames;

        public override void OnNavigatedTo(object arg)
        {
            // On later visits this returns before base.OnNavigatedTo is reached.
            if (_moreGames != null) return;
            _moreGames = NGUITools.AddChild(gameObject, ApplicationBase.Current.MoreGamesPrefab).GetComponent<UIMoreGames>();
            _moreGames.Init();
            base.OnNavigatedTo(arg);
        }

        private void FixedUpdate()
        {
            if (_moreGames == null) return;
            _moreGames.ItemsList.OnReposition();
        }
    }
}
