using System;
using Assets.FenvilorLib.Unity3D.Application;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Pages
{
    /// <summary>
    /// Button driven by NGUI's OnPress and OnClick messages. With UseChildLock, Click comes only
    /// after the button has been held for ChildLockSeconds, so small children do not open the
    /// store or quit by chance; ShowBanner shows the child-lock banner while it is held.
    /// </summary>
    public class UIButtonSimple : MonoBehaviour
    {
        private const float ChildLockSeconds = 3f;

        public bool UseChildLock = true;
        public bool ShowBanner;

        public event EventHandler Click;

        private bool _pressed;
        private float _pressedTime;
        private GameObject _banner;

        protected virtual void Start()
        {
        }

        private void OnClick()
        {
            if (!UseChildLock)
                OnClickEvent();
        }

        private void OnPress(bool isPressed)
        {
            if (!UseChildLock)
                return;

            if (isPressed)
            {
                _pressed = true;
                _pressedTime = 0;
                if (ShowBanner)
                    _banner = NGUITools.AddChild(ApplicationBase.Current.gameObject, ApplicationBase.Current.ChildLockPrefab);
                return;
            }

            var held = _pressed && _pressedTime >= ChildLockSeconds;
            _pressed = false;
            if (_banner != null)
                Destroy(_banner);
            if (held)
                OnClickEvent();
        }

        private void Update()
        {
            if (_pressed)
                _pressedTime += Time.deltaTime;
        }

        private void OnClickEvent()
        {
            var handler = Click;
            if (handler != null) handler(this, EventArgs.Empty);
        }
    }
}
