/*
 * Runs a pairs-matching game of colored cards that ends each round with an animal picture.
 * StartParametrs sizes the card panel and calls CreateColorsRange, which deals each color twice in
 * shuffled order and has CreateColoredButton lay the cards out in a grid. OnButtonBlockClick keeps
 * up to two face-up cards in _buttonsMemory. A matching pair starts a hide animation, and when the
 * pair counter _amoutActiveButtons reaches zero, a one-shot timer shows the next animal. Tapping
 * the animal deals a new round, while the sliding settings panel sets _blockPageControl so card
 * taps are ignored.
 */
using System;
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.Pages;
using Assets.FenvilorLib.Unity3D.StandardClassesExtended;
using Assets.FenvilorLib.Unity3D.Timer;
using Assets.Scripts.Pages.Find;
using UnityEngine;

namespace Assets.Scripts.Pages
{
    public class MemoryGamePage : PageBase
    {
        private int _numberAmimal;
        /// <summary>
        /// Animal picture numbers 1 to 18 in shuffled order; _numberAmimal walks through them and
        /// keeps its value across rounds and navigations.
        /// </summary>
        private readonly List<int> _animalRange = new List<int>();
        private int _correctSounds;
        private Vector2 _parentSize;
        /// <summary>
        /// Face-up cards not yet matched, holding zero to two entries; the last entry is the most
        /// recently revealed card.
        /// </summary>
        private readonly List<MemoryButton> _buttonsMemory = new List<MemoryButton>();
        private System.Random _random = new System.Random();
        private const int AmountAnimals = 18;
        private const int CorrectAmountSounds = 12;
        /// <summary>
        /// Pairs still on the board, set in CreateColorsRange and decremented by each
        /// hide-animation completion.
        /// </summary>
        private int _amoutActiveButtons;
        public int AmountButtonLines = 2;
        public int AmountButtonColumns = 3;
        private Storyboard _animation;
        public UITexture Bg;
        private bool _firstStart;

        private readonly List<string> _colors = new List<string>
        {
            "black",
            "blue",
            "brown",
            "green",
            "orange",
            "pink",
            "purple",
            "red",
            "white",
            "yellow"
        };

        private List<string> _colorsRange = new List<string>();
        public GameObject FindButtonColorPrefub;
        public UIWidget ButtonsPanel;
        public UITexture Animal;
        public GameObject Container;
        private bool _blockPageControl;
        public bool OnOffColorNameSounds;
        public UIWidget PanelSetting;
        public UIButtonSimple ButtonSetting;
        protected override void Start()
        {
            base.Start();
            ButtonSetting.Click += (sender, args) => ButtonSetingClick();
            var boxCollider = Animal.GetComponent<BoxCollider>();
            // The animal's collider spans the whole screen, so a tap anywhere while the picture
            // shows dismisses it and deals a new round.
            boxCollider.size = new Vector3(Screen.width, Screen.height, 0);
            var animalClick = Animal.GetComponent<UIButtonSimple>();
            animalClick.Click += (sender, args) =>
            {
                Animal.gameObject.SetActive(false);
                CreateColorsRange();
            };
        }

        private void CreateAnimalsRange()
        {
            _animalRange.Clear();
            for (var i = 0; i < AmountAnimals; i++)
            {
                _animalRange.Add(i + 1);
            }
            _animalRange.Shuffle();
        }

        private void ButtonSetingClick()
        {
            Container.SetActive(true);
            _blockPageControl = true;
            ButtonSetting.gameObject.SetActive(false);
            var scaleObject = PanelSetting.GetComponent<ScaleObject>();
            var scale = scaleObject.Scale;
            // Slides the panel from x = Screen.width/2 to its own scaled width left of that. For a
            // 1920-pixel screen, width 400 and scale 1.5, it goes from 960 to 360. Scale comes
            // from ScaleObject, which sets it in its Start.
            PanelSettingShift(Screen.width/2f, Screen.width/2f - (PanelSetting.width*scale));
        }

        private void StartParametrs()
        {
            CreateAnimalsRange();
            // Cards occupy 70% of the screen width and its full height; CreateColoredButton
            // divides this size into cells.
            _parentSize = new Vector2(Screen.width*0.7f, Screen.height);
            ButtonsPanel.width = (int) _parentSize.x;
            ButtonsPanel.height = (int) _parentSize.y;
            ButtonsPanel.transform.localPosition = new Vector3(-_parentSize.x/2, -Screen.height/2f, 0);
            ButtonSetting.gameObject.SetActive(true);
            _blockPageControl = false;
            // Parks the settings panel at x = Screen.width/2, the start point of the slide in
            // ButtonSetingClick.
            PanelSetting.transform.localPosition = new Vector3(Screen.width/2f, 0f, 0f);
            CreateColorsRange();
        }

        public void PanelSettingShift(float from, float to)
        {
            // Each call adds a new Storyboard component; _animation holds only the latest one,
            // which OnNavigatedFrom destroys.
            _animation = gameObject.AddComponent<Storyboard>();
            var animationTwo = new DoubleAnimation
            {
               Duration = TimeSpan.FromMilliseconds(500),
                From = from,
               To = to,
            };
            animationTwo.Tick += value => PanelSetting.transform.localPosition = new Vector3((float)value, 0);
            _animation.Children.Add(animationTwo);
            _animation.Begin();
        }

        public override void OnNavigatedTo(object arg)
        {
            // The larger background loads at most once per page instance, and only on screens
            // wider than 1920 pixels.
            if (!_firstStart && Screen.width > 1920)
            {
                _firstStart = true;
                Bg.mainTexture = Resources.Load("Images/BG/blocks_bg_2560") as Texture2D;
            }
            Container.SetActive(false);
            StartParametrs();
            base.OnNavigatedTo(arg);
        }

        public void SettingClosing()
        {
            _blockPageControl = false;
            ButtonSetting.gameObject.SetActive(true);
            // Slides back from the panel's current x to the parked position Screen.width/2.
            PanelSettingShift(PanelSetting.transform.localPosition.x, Screen.width/2f);
        }

        public override void OnNavigatedFrom()
        {
            ButtonsPanel.gameObject.RemoveAllChild();
            ApplicationBase.MediaPlayer.StopAllSounds();
            ApplicationBase.MediaPlayer.Finalize();
            if (Animal.gameObject.activeSelf) Animal.gameObject.SetActive(false);
            base.OnNavigatedFrom();
            if (_animation != null) Destroy(_animation);
        }

        public void CreateColorsRange()
        {
            _colorsRange.Clear();
            var tempColorList = new List<string>(_colors);
            tempColorList.Shuffle();
            // Pairs are (columns * lines) / 2 with integer division. A 2 by 3 grid gives 3 pairs,
            // so three shuffled colors are each added twice for 6 cards; a 3 by 3 grid gives 4
            // pairs and 8 cards.
            _amoutActiveButtons = AmountButtonColumns * AmountButtonLines/2;
            for (var i = 0; i < _amoutActiveButtons; i++)
            {
                // The modulo reuses colors once the pairs exceed the 10 colors, so a color can
                // then appear on four cards.
                _colorsRange.Add(tempColorList[i % tempColorList.Count]);
                _colorsRange.Add(tempColorList[i % tempColorList.Count]);
            }
            // Shuffling again scatters the two copies of each color across the grid.
            _colorsRange.Shuffle();
            CreateColoredButton();
        }

        public void CreateColoredButton()
        {
            // Forgets any face-up cards from the previous round before the old card objects are
            // removed.
            _buttonsMemory.Clear();
            ButtonsPanel.gameObject.RemoveAllChild();
            var buttonSize = new Vector2(_parentSize.x / AmountButtonColumns,
                        _parentSize.y / AmountButtonLines);
            for (var i = 0; i < AmountButtonLines; i++)
            {
                for (var j = 0; j < AmountButtonColumns; j++)
                {
                    // An odd cell count leaves the last cell without a card.
                    if (i * AmountButtonColumns + j >= _colorsRange.Count) continue;
                    var buttonShowColor = Instantiate(FindButtonColorPrefub) as GameObject;
                    buttonShowColor.transform.parent = ButtonsPanel.transform;
                    var button = buttonShowColor.GetComponent<MemoryButton>();
                    // Each card sits at the center of its cell. On a 1920 by 1080 screen, the
                    // panel is 1344 by 1080, cells are 448 by 540, and the card in row 0, column 0
                    // sits at (224, 270).
                    var buttonPosition = new Vector3(buttonSize.x * (j + 0.5f),
                                                        buttonSize.y * (i + 0.5f), 0);
                    button.Init(_colorsRange[i * AmountButtonColumns + j], buttonPosition, _parentSize, AmountButtonLines, AmountButtonColumns);
                    // Both card events route back to this page: clicks go to the pairing logic,
                    // and animation completion goes to the round counter.
                    button.OnButtonBlockClick += OnButtonBlockClick;
                    button.OnAnimationComleted += HideButtonAnimationCompleted;
                }
            }
        }

        private void HideButtonAnimationCompleted()
        {
            _amoutActiveButtons--;
            // The round ends only when this decrement brings the pair count to zero.
            if (_amoutActiveButtons != 0) return;
            ButtonsPanel.gameObject.RemoveAllChild();
            var interval = TimeSpan.FromMilliseconds(600);
            // A one-shot 600 ms timer, added as a component, delays the reward picture after the
            // last cards disappear.
            var timer = gameObject.AddComponent<DispatcherTimer>();
            timer.Interval = interval;
            timer.IsLooped = false;
            timer.Tick += (sender, args) =>
                              {
                                  ApplicationBase.MediaPlayer.PlaySound("magic_bell");
                                  var texture = Resources.Load("Images/Find/animal_" + _animalRange[_numberAmimal]) as Texture;
                                  // Height is fixed at half the screen and width follows the
                                  // texture's aspect ratio. An 800 by 600 texture on a
                                  // 1080-pixel-high screen gives ratio 0.75, height 540 and width
                                  // 720.
                                  var heightMultWidth = (float)texture.height / (float)texture.width;
                                  Animal.mainTexture = texture;
                                  Animal.height = Screen.height / 2;
                                  Animal.width = (int)(Animal.height / heightMultWidth);
                                  _numberAmimal++;
                                  // After all 18 animals have been shown, the order restarts from
                                  // a fresh shuffle.
                                  if (_numberAmimal >= _animalRange.Count)
                                  {
                                      _numberAmimal = 0;
                                      _animalRange.Shuffle();
                                  }
                                  Animal.gameObject.SetActive(true);
                              };
            timer.Begin();
        }

        private void OnButtonBlockClick(MemoryButton button)
        {
            // Sounds stop on every tap, even while the settings panel blocks the game.
            PlaySound();
            if (_blockPageControl) return;
            // Two cards still face up means the last pair did not match, so both are flipped back
            // before the new card is revealed.
            if (_buttonsMemory.Count >= 2)
            {
                ButtonActivOrInactiv(_buttonsMemory.Count - 2);
                ButtonActivOrInactiv(_buttonsMemory.Count - 1);
                _buttonsMemory.Clear();
                ButtonProcessing(button);
            }
            else
                if (_buttonsMemory.Count < 1)
                {
                    ButtonProcessing(button);
                }
                else
                    if (_buttonsMemory[_buttonsMemory.Count - 1] != button)
                {
                    // Reached only with one card face up and a different card tapped; a tap on the
                    // face-up card itself falls through and does nothing.
                    if (_buttonsMemory[_buttonsMemory.Count - 1].ColorName == button.ColorName)
                    {
                        _buttonsMemory.Add(button);
                        ButtonActivOrInactiv(_buttonsMemory.Count - 1);
                        // Random.Next excludes its upper bound, so this picks one of correct1 to
                        // correct12.
                        _correctSounds = _random.Next(1, CorrectAmountSounds + 1);
                        PlaySound("correct" + _correctSounds);
                        // Removing the colliders stops further taps on the matched cards.
                        foreach (var memoryButton in _buttonsMemory)
                            Destroy(memoryButton.gameObject.GetComponent<BoxCollider>());
                        // Only the earlier card runs the hide animation, and it is given the later
                        // card's color widget.
                        _buttonsMemory[_buttonsMemory.Count - 2].HideButtonAnimation(_buttonsMemory[_buttonsMemory.Count - 1].ButtonBlockColor);
                        _buttonsMemory.Clear();
                    }
                    else
                    {
                        // A mismatched card stays face up beside the first one until the next tap
                        // flips both back.
                        ButtonProcessing(button);
                    }
                }
        }
        

    private void PlaySound(string sound)
        {
            // This flag gates both color-name and correct-answer sounds; stopping sounds does not
            // depend on it.
            if (OnOffColorNameSounds)
                ApplicationBase.MediaPlayer.PlaySound(sound);
        }

        private static void PlaySound()
        {
            ApplicationBase.MediaPlayer.StopAllSounds();
        }

        private void ButtonProcessing(MemoryButton button)
        {
            PlaySound(button.ColorName);
            _buttonsMemory.Add(button);
            ButtonActivOrInactiv(_buttonsMemory.Count - 1);
        }

        private void ButtonActivOrInactiv(int index)
        {
            // Swaps which of the back and the color is shown: the color takes the back's old state
            // and the back is inverted, so after the call the two are always opposite.
            var tempState = _buttonsMemory[index].ButtonBlockBg.enabled;
            _buttonsMemory[index].ButtonBlockBg.enabled = !tempState;
            _buttonsMemory[index].ButtonBlockColor.enabled = tempState;
        }
    }
}
