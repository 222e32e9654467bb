using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.Popup;
using Assets.FenvilorLib.Unity3D.Promotions;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Pages
{
    /// <summary>
    /// Stack of the pages and popups on screen; the start page stays at the bottom.
    /// </summary>
    public class NavigationController
    {
        private readonly List<MonoBehaviour> _stack = new List<MonoBehaviour>();
        private bool _promotionOffered;

        public NavigationController(PageBase startPage)
        {
            _stack.Add(startPage);
            Show(startPage, null);
        }

        public void Navigate(PageBase page, object arg)
        {
            Hide(ActivPage());
            _stack.Add(page);
            Show(page, arg);
        }

        public void ShowPopUp(PopUpBase popUp)
        {
            _stack.Add(popUp);
        }

        /// <summary>
        /// Closes the top popup, or returns to the page below. On the start page alone the exit
        /// promotion is offered once when ShowPromotion is set; otherwise the game quits.
        /// </summary>
        public void GoBack()
        {
            // Popups already destroyed with their page are dropped first.
            while (_stack.Count > 1 && _stack[_stack.Count - 1] == null)
                _stack.RemoveAt(_stack.Count - 1);

            var top = _stack[_stack.Count - 1];
            if (top is PopUpBase)
            {
                _stack.RemoveAt(_stack.Count - 1);
                Object.Destroy(top.gameObject);
                return;
            }

            if (_stack.Count > 1)
            {
                Hide((PageBase)top);
                _stack.RemoveAt(_stack.Count - 1);
                Show(ActivPage(), null);
                return;
            }

            if (ApplicationBase.Current.ShowPromotion && !_promotionOffered)
            {
                _promotionOffered = true;
                new PromotionsHelper().PreparePromotion((PageBase)top);
                return;
            }

            Debug.Log("quit");
            UnityEngine.Application.Quit();
        }

        /// <summary>
        /// The page on top of the stack, under any popups.
        /// </summary>
        public PageBase ActivPage()
        {
            for (var i = _stack.Count - 1; i >= 0; i--)
            {
                var page = _stack[i] as PageBase;
                if (page != null) return page;
            }
            return null;
        }

        private static void Show(PageBase page, object arg)
        {
            page.gameObject.SetActive(true);
            page.OnNavigatedTo(arg);
            page.OnNavigatedToCompleted();
        }

        private static void Hide(PageBase page)
        {
            page.OnNavigatedFrom();
            page.gameObject.SetActive(false);
        }
    }
}
