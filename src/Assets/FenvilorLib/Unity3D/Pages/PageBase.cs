using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.Popup;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Pages
{
    /// <summary>
    /// A screen of the game. The NavigationController calls the navigation methods; popups are
    /// created as children of the page and stacked on the controller.
    /// </summary>
    public class PageBase : MonoBehaviour
    {
        protected virtual void Start()
        {
        }

        public virtual void OnNavigatedTo(object arg)
        {
        }

        public virtual void OnNavigatedToCompleted()
        {
        }

        public virtual void OnNavigatedFrom()
        {
        }

        public TextPopUp CreatePopUp()
        {
            return CreatePopUp<TextPopUp>(ApplicationBase.Current.PopUpPrefab);
        }

        public InputPopUp CreateInputPopUp()
        {
            return CreatePopUp<InputPopUp>(ApplicationBase.Current.InputPopUpPrefab);
        }

        public ImagePopUp CreateImagePopUp()
        {
            return CreatePopUp<ImagePopUp>(ApplicationBase.Current.ImagePopUpPrefab);
        }

        private T CreatePopUp<T>(GameObject prefab) where T : PopUpBase
        {
            var popUp = NGUITools.AddChild(gameObject, prefab).GetComponent<T>();
            ApplicationBase.NavigationController.ShowPopUp(popUp);
            return popUp;
        }
    }
}
