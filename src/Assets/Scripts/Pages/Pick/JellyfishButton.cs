/*
 * A jellyfish card that moves in from its start height, then travels between low and high screen
 * positions with no end, and can be sent to a final height. Init sets its looks and starts the
 * motion. AnimationStart chains itself through each Completed event, and AnimationTo stops that
 * loop and runs a separate one-off move that hands the object to a callback.
 */
using System;
using Assets.FenvilorLib.Unity3D;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.Animations.EasingFunction;
using Assets.FenvilorLib.Unity3D.Pages;
using UnityEngine;

namespace Assets.Scripts.Pages.Pick
{
    public class JellyfishButton : MonoBehaviour
    {
        public UIButtonSimple Button;
        public string ColorName;
        public UITexture JellyFish;
        public Action<JellyfishButton> OnButtonClick;
        private bool _autoReverse;
        /// <summary>
        /// The first pass runs from 1.3 to 0.1 times the screen height; on a 1080-pixel screen, y
        /// goes from 1404 to 108.
        /// </summary>
        private float _doubleAnimationStartFrom = Screen.height + Screen.height * 0.3f;
        private float _doubleAnimationtoTo = Screen.height * 0.1f;
        public Storyboard MainAnimation;
        public Storyboard FinalAnimation;

        public void Init(string colorName, Vector3 buttonPosition, Vector2 jelleFishSize, int durationTime)
        {
            ColorName = colorName;
            transform.localScale = Vector3.one;
            transform.localEulerAngles = Vector3.zero;
            name = "Jellyfish " + ColorName;
            transform.localPosition = buttonPosition;
            JellyFish.width = (int)jelleFishSize.x;
            JellyFish.height = (int)jelleFishSize.y;
            JellyFish.mainTexture = Resources.Load("Images/Pick/jellyfish_" + ColorName) as Texture2D;
            AnimationStart(durationTime);
            // Clicks are forwarded to OnButtonClick only when a listener is set.
            Button.Click += (sender, args) =>
                                   {
                                       if (OnButtonClick != null) OnButtonClick(this);
                                   };
        }

        public void AnimationStart(int durationTime)
        {
            // Each call adds another Storyboard component, and MainAnimation points to the newest
            // one.
            MainAnimation = gameObject.AddComponent<Storyboard>();
            var mainAnimation = new DoubleAnimation
            {
                AutoReverse = _autoReverse,
                Duration = TimeSpan.FromMilliseconds(durationTime),
                From = _doubleAnimationStartFrom,
                To = _doubleAnimationtoTo,
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut }
            };
            mainAnimation.Tick += value => transform.localPosition = new Vector3(transform.localPosition.x, (float)value);
            MainAnimation.Children.Add(mainAnimation);
            // On completion, the motion switches to a 3000 ms auto-reversing range from 0.1 times
            // the screen height to the screen height minus the jellyfish height, then restarts.
            // For a 1080 screen and a 200-pixel jellyfish, that range is 108 to 880. The motion
            // never ends by itself.
            MainAnimation.Completed += (sender, args) =>
            {
                _autoReverse = true;
                _doubleAnimationStartFrom = Screen.height * 0.1f;
                _doubleAnimationtoTo = Screen.height - JellyFish.height;
                AnimationStart(3000);
            };
            MainAnimation.Begin();
        }

        public void AnimationTo(float doubleAnimationTo, Action<GameObject> onCompleteAction, int durationTime)
        {
            FinalAnimation = gameObject.AddComponent<Storyboard>();
            // MainAnimation must already exist, so Init or AnimationStart has to run before this
            // call.
            MainAnimation.Stop();
            var myAnima = new DoubleAnimation
            {
                Duration = TimeSpan.FromMilliseconds(durationTime),
                From = transform.localPosition.y,
                To = doubleAnimationTo,
                EasingFunction = new QuadraticEase()
            };
            myAnima.Tick += value => transform.localPosition = new Vector3(transform.localPosition.x, (float)value);
            FinalAnimation.Children.Add(myAnima);
            // The callback receives this jellyfish's GameObject and may be null.
            FinalAnimation.Completed += (sender, args) => { if (onCompleteAction != null) onCompleteAction(gameObject); };
            FinalAnimation.Begin();
        }
    }
}
