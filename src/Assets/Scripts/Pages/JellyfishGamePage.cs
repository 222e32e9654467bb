/*
 * Runs a color quiz with jellyfish. When navigation completes, PreparationScene sizes the
 * jellyfish, clears the panel, shuffles the prize fish and starts a task. StartNewTask waits on a
 * one-shot timer, then asks a question and spawns four jellyfish, or after three questions shows a
 * prize fish instead. A correct tap animates every jellyfish toward Screen.height, plays a praise
 * sound and schedules the next task; a wrong tap plays the found and needed colors. Tapping the
 * prize fish hides it and starts the next task at once.
 */
using System;
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.Timer;
using Assets.FenvilorLib.Unity3D.Pages;
using Assets.FenvilorLib.Unity3D.StandardClassesExtended;
using Assets.Scripts.Pages.Pick;
using UnityEngine;
using Random = System.Random;

namespace Assets.Scripts.Pages
{
    public class JellyfishGamePage : PageBase
    {
        private const int AmountJellyfish = 4;
        private const int CorrectAmountSounds = 12;
        private const int AmountFish = 25;

        private bool _bgButtonBlock;
        public UITexture Bg;
        private bool _firstStart;
        public UIWidget JellyfishPanel;

        public UITexture JellyfishPrefab;
        private DispatcherTimer _timer;
        public UITexture Fish;
        private JellyfishButton _jellyfish;
        private List<UITexture> _jellyfishObj = new List<UITexture>();
        private int _correctSounds;
        private List<int> _numberFishRange = new List<int>();
        private Vector2 _parentPanelSize;
        private Vector2 _jellyfishSize;
        private string _questionColor;

        private int _amoutCorrectAnswer;
        /// <summary>
        /// These four durations are shuffled in place with each question and handed one per
        /// jellyfish to JellyfishButton.Init.
        /// </summary>
        private readonly int[] _durationTimeRange = new[] { 3000, 3500, 4000, 4500 };

        private TimeSpan _durationTimeNull = new TimeSpan(0);

        private Random _random = new Random();

        private List<string> _colorsRange = new List<string>();

        private readonly List<string> _colors = new List<string>(new[] 
        { "black", "blue", "light_blue", "brown", "green", "orange", "pink", "purple", "red", "white", "yellow" });


        protected override void Start()
        {
            base.Start();

            var fish = Fish.GetComponent<UIButtonSimple>();
            fish.Click += delegate {
                Fish.gameObject.SetActive(false);
                StartNewTask(_durationTimeNull);
            };
        }

        public override void OnNavigatedTo(object arg)
        {
            // The larger background loads once and only on screens wider than 1920 pixels; on
            // narrower screens _firstStart stays false.
            if (!_firstStart && Screen.width > 1920)
            {
                _firstStart = true;
                Bg.mainTexture = Resources.Load("Images/BG/sea_bg_2560") as Texture2D; 
            }

            base.OnNavigatedTo(arg);
        }

        public override void OnNavigatedToCompleted()
        {
            PreparationScene();

            base.OnNavigatedToCompleted();
        }

        private void PreparationScene()
        {
            var fishBox = Fish.GetComponent<BoxCollider>();
            fishBox.size = new Vector3(Screen.width, Screen.height);

            _parentPanelSize = new Vector2(Screen.width*0.88f, Screen.height);
            float spriteSize = JellyfishPrefab.width;
            // The panel width fits four jellyfish plus gaps. On a 1920 by 1080 screen the panel is
            // 1689.6 wide and each jellyfish is 384 wide, so a 200 by 300 prefab keeps its ratio
            // at 384 by 576.
            _jellyfishSize.x = _parentPanelSize.x/4.4f;
            _jellyfishSize.y = JellyfishPrefab.height*(_jellyfishSize.x/spriteSize);

            JellyfishPanel.gameObject.RemoveAllChild();
            _amoutCorrectAnswer = 0;
            _jellyfishObj.Clear();

            if(Fish.gameObject.activeSelf)
                Fish.gameObject.SetActive(false);

            CreateFishRange();

            StartNewTask(_durationTimeNull);
        }

        private void CreateFishRange()
        {
            _numberFishRange.Clear();

            for (int i = 0; i < AmountFish; i++)
            {
                _numberFishRange.Add(i+1);
            }

            _numberFishRange.Shuffle();
        }
        
        public override void OnNavigatedFrom()
        {
			JellyfishPanel.gameObject.RemoveAllChild();
            base.OnNavigatedFrom();

            ApplicationBase.MediaPlayer.StopAllSounds();
            ApplicationBase.MediaPlayer.Finalize();
        }

        private void CreateColorsRange()
        {
            _colorsRange.Clear();
            var colors = new List<string>(_colors);

            colors.Shuffle();
            // The question color is the first shuffled entry, and the first four entries fill
            // _colorsRange, so the asked color is always one of the four jellyfish.
            _questionColor = colors[0];

            for (int i = 0; i < AmountJellyfish; i++)
            {
                _colorsRange.Add(colors[i]);
            }

            _colorsRange.Shuffle();
            _durationTimeRange.Shuffle();
        }

        private void CreateJellyfish()
        {
            for (int i = 0; i < AmountJellyfish; i++)
            {
				_jellyfishObj.Add(Instantiate(JellyfishPrefab) as UITexture);
                _jellyfishObj[i].transform.parent = JellyfishPanel.transform;

                JellyfishButton button = _jellyfishObj[i].GetComponent<JellyfishButton>();

                // Jellyfish are spaced 1.1 widths apart, so 384-wide jellyfish sit at x 0, 422.4,
                // 844.8 and 1267.2. The last one ends at 1651.2, inside the 1689.6 panel.
                Vector3 buttonPos = new Vector3(i*_jellyfishSize.x*1.1f, Screen.height);
                button.Init(_colorsRange[i], buttonPos, _jellyfishSize, _durationTimeRange[i]);
            	button.OnButtonClick += OnButtonClick;
            }
        }

        private void OnButtonClick(JellyfishButton jellyfish)
        {
            if(jellyfish.ColorName != _questionColor)
            {
                jellyfish.AnimationTo(-jellyfish.JellyFish.height*0.7f, null, 500);
                ApplicationBase.MediaPlayer.StopAllSounds();
                ApplicationBase.MediaPlayer.PlaySoundsLine("found_" + jellyfish.ColorName, "need_" + _questionColor);
            }
            else
            {
                // The first correct answer plays correct1. After that, _correctSounds is drawn
                // from 1 to 11, so later answers play correct2 through correct12.
                string correct = "correct" + (_correctSounds + 1);

                var duration = ApplicationBase.MediaPlayer.GetSoundDuration(correct);

                for(int i = 0; i < _jellyfishObj.Count; i++)
                {
                    // Removing every collider stops further taps on this round's jellyfish while
                    // they animate.
                    Destroy(_jellyfishObj[i].GetComponent<BoxCollider>());
                    var jellyfishButton = _jellyfishObj[i].GetComponent<JellyfishButton>();
                     
                    Action<GameObject> onComplete = Destroy;

                    // Only the first jellyfish's completion starts the next task, so the new
                    // question waits for its 1000 ms animation plus the praise sound's duration.
                    if(i == 0)
                    {
                        onComplete = delegate(GameObject go) {
                            StartNewTask(duration);
                            Destroy(go);
                        };
                    }

                    jellyfishButton.AnimationTo(Screen.height, onComplete, 1000);
                }
                
                // CreateJellyfish indexes its new entries from zero, so the list must be empty
                // before the next round adds to it.
                _jellyfishObj.Clear();

                ApplicationBase.MediaPlayer.StopAllSounds();

                ApplicationBase.MediaPlayer.PlaySound(correct);
                _correctSounds = _random.Next(1, CorrectAmountSounds);
            }
        }

        private void StartNewTask(TimeSpan duration)
        {
			// Any pending timer is destroyed first, so only the latest task start stays queued.
			if(_timer != null)
				Destroy(_timer);

            _timer = gameObject.AddComponent<DispatcherTimer>();
            _timer.Interval = duration;
            _timer.IsLooped = false;
            _timer.Tick += delegate
            {
                // The counter rises when a question is asked. Starting from zero, the page asks
                // three questions, and the fourth tick shows the prize and resets the counter.
                if (_amoutCorrectAnswer == 3)
                {
                    ShowPrize(duration);

                    _amoutCorrectAnswer = 0;
                }
                else
                {
                    _amoutCorrectAnswer++;
                    CreateColorsRange();

                    string question = "question_" + _questionColor + "_" + _random.Next(1, 2);
                    ApplicationBase.MediaPlayer.PlaySound(question);

                    CreateJellyfish();
                }
            };

            _timer.Begin();
        }

        private void ShowPrize(TimeSpan duration)
        {
            ApplicationBase.MediaPlayer.PlaySound("magic_bell");

            var fishTexture = Resources.Load("Images/Pick/fish_" + _numberFishRange[0]) as Texture;

            // PREPARATIONS FOR DISPLAYING FISH
            float fishRatio = (float)fishTexture.height/fishTexture.width;

            Fish.mainTexture = fishTexture;
            Fish.height = (int)(Screen.height / 1.5f);
            Fish.width = (int) (Fish.height / fishRatio);
            
            // The fish is two thirds of the screen height, clamped to two thirds of the width. On
            // 1920 by 1080, a 400 by 200 texture gives 720 high by 1440 wide; that is over 1280,
            // so it becomes 1280 by 640.
            if(Screen.width/1.5f < Fish.width)
            {
                Fish.width = (int)(Screen.width/1.5f);
                Fish.height = (int)(Fish.width*fishRatio);
            }

            Fish.gameObject.SetActive(true);

            // The shown number is dropped. When it was the last one, the list is refilled and
            // reshuffled instead, so all 25 fish appear once per cycle.
            if ( _numberFishRange.Count <= 1 )
                CreateFishRange();
            else 
                _numberFishRange.RemoveAt(0);
        }

    }
}
