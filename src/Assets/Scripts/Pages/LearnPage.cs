/*
 * A learning page with a two-column grid of color buttons. Start sizes the layout and builds the
 * buttons, and a button click runs Animation. Animation turns a brush of that color; when the turn
 * completes, the page shows the big splash in that color and plays the splash sound followed by
 * the color name. Clicking the big splash replays the color stored by the last completed turn.
 * Arriving on the page hides the splash and brush, and leaving stops all sounds.
 */
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.Pages;
using Assets.FenvilorLib.Unity3D.Animations.EasingFunction;
using Assets.Scripts.Pages.Learn;
using UnityEngine;

namespace Assets.Scripts.Pages
{
    public class LearnPage : PageBase
    {
		public UITexture Bg;
		private bool _firstStart;

        public GameObject ColoredButtonPrefub;
        public UIButtonSimple BigSplashCollider;

        public UITexture Brush;
        public UITexture BigSplash;

        public UIWidget ButtonsPanel;

        private Vector3 _brushPosition;
        private Vector2 _brushSize;
        private Vector2 _parentSize;
        private Vector2 _part;
        private float _screenScale;
        private string _bigSplashColorName = string.Empty;
        private bool _animationInProcess;

        private readonly List<string> _colors = new List<string>(
            new[]{"black", "blue", "brown", "green", "orange", "pink", "purple", "red", "white", "yellow" });

        private int _amountButtonColumns;
        private int _amountButtonLines;

        private Storyboard _brashAnimation;

        protected override void Start()
        {
            base.Start();

            SetSize();
            CreateColoredButtons();

            BigSplashCollider.Click += delegate
                                       {
                                           ApplicationBase.MediaPlayer.StopAllSounds();
                                           ApplicationBase.MediaPlayer.PlaySound(_bigSplashColorName);
                                       };
        }

        public override void OnNavigatedTo(object arg)
        {
			if (!_firstStart && Screen.width > 1920)
			{
				_firstStart = true;
				Bg.mainTexture = Resources.Load("Images/BG/room_bg_2560") as Texture2D; 
			}

            // Arriving hides any splash or brush left from an earlier visit.
            if (BigSplash.gameObject.activeSelf)
                BigSplash.gameObject.SetActive(false);

			if (Brush.gameObject.activeSelf)
				Brush.gameObject.SetActive(false);

            base.OnNavigatedTo(arg);
        }

        public override void OnNavigatedFrom()
        {
            ApplicationBase.MediaPlayer.StopAllSounds();
            ApplicationBase.MediaPlayer.Finalize();

			// The storyboard is removed on leaving, with any brush still moving; Animation builds
			// a new one only while it is null.
			if(_brashAnimation != null)
				Destroy(_brashAnimation);
			_animationInProcess = false;
            
            base.OnNavigatedFrom();
        }

        private void SetSize()
        {
            // Brush size and position are scaled from a 600-pixel-high layout. On a 1080-high
            // screen the scale is 1.8, so a 100 by 200 brush becomes 180 by 360.
            _screenScale = Screen.height/600f;
            _brushSize = new Vector2(Brush.width, Brush.height)*_screenScale;
            _brushPosition = Brush.transform.localPosition*_screenScale;
            _parentSize = new Vector2(Screen.width*0.21f, Screen.height);

            _amountButtonColumns = 2;
            // Ten colors in two columns give five lines, so every color gets a button.
            _amountButtonLines = _colors.Count/_amountButtonColumns;

            // Each grid cell takes an equal share of the panel. On 1920 by 1080 the panel is 403.2
            // by 1080 and each cell is 201.6 by 216.
            _part = new Vector2(_parentSize.x/_amountButtonColumns, _parentSize.y/_amountButtonLines);
        }

        private void CreateColoredButtons()
        {
            for(int i = 0; i < _amountButtonLines; i++)
            {
                for(int j = 0; j < _amountButtonColumns; j++)
                {
                    var button = Instantiate(ColoredButtonPrefub) as GameObject;
                    button.transform.parent = ButtonsPanel.transform;

                    var buttonScript = button.GetComponent<ColoredButton>();
                    // Buttons sit at cell centers and fill row by row. Row 0 gets black at x 100.8
                    // and blue at x 302.4, both at y 108.
                    var buttonPos = new Vector3(_part.x * (j + 0.5f), _part.y * (i + 0.5f), 0);
                    buttonScript.Init(_colors[i*_amountButtonColumns + j], buttonPos, _amountButtonColumns, _amountButtonLines, _parentSize);
                    buttonScript.OnButtonClick += OnButtonClick;
                }
            }
        }

        private void Animation(string color)
        {
			if (_brashAnimation == null)
			{
                _brashAnimation = gameObject.AddComponent<Storyboard>();
				var brushRotation = new DoubleAnimation()
				{
					Duration = System.TimeSpan.FromMilliseconds(400),
					From = 380,
					To = 250,
					EasingFunction = new QuarticEase()
				};

				// Each tick also activates the brush, so the brush appears only once the turn
				// starts.
				brushRotation.Tick += delegate(object value) {
					Brush.gameObject.SetActive(true);
					
					Brush.transform.localEulerAngles = new Vector3(0, 0, (float)value);
				};

				_brashAnimation.Children.Add(brushRotation);

				// Completion stores the color for the splash click handler and clears the busy
				// flag.
				_brashAnimation.Completed += delegate {
					_bigSplashColorName = color;
					BigSplash.mainTexture = Resources.Load("Images/Learn/splash_" + color) as Texture2D;

					ApplicationBase.MediaPlayer.StopAllSounds();
					ApplicationBase.MediaPlayer.PlaySoundsLine("splash", color);

					if (!BigSplash.gameObject.activeSelf)
						BigSplash.gameObject.SetActive(true);
					Brush.gameObject.SetActive(false);
					_animationInProcess = false;
				};

				// A turn begins only while the busy flag is clear. The flag is set here and
				// cleared on completion or on leaving the page.
				if (!_animationInProcess)
				{
					_animationInProcess = true;
					ApplicationBase.MediaPlayer.StopAllSounds();
					Brush.mainTexture = Resources.Load("Images/Learn/brush_" + color) as Texture2D;
					// Before each turn the brush is reset to its scaled position and size.
					Brush.transform.localPosition = _brushPosition;
                    Brush.width = (int)_brushSize.x;
                    Brush.height = (int)_brushSize.y;
					_brashAnimation.Begin();
				}
			}
        }

        private void OnButtonClick(string color)
        {
            Animation(color);
        }
    }
}
