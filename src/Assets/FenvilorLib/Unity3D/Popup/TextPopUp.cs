/*
 * NGUI popup with a title, a message, and OK and cancel buttons. Awake sets font sizes from the
 * screen height and keeps both panels transparent for 100 ms through a DispatcherTimer. Every
 * Update writes PopupRelativeSize into the widget's UIStretch. The SizeType and alignment setters
 * move the labels through their pivots and UIAnchors, and the Set methods fill in the text.
 */
using System;
using Assets.FenvilorLib.Unity3D.Timer;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Popup
{
    public class TextPopUp : PopUpBase
    {
        public GameObject CancelButton;
        public UILabel CancelButtonLable;
        public GameObject OkButton;
        public UILabel OkButtonLable;
        public UILabel Title;
        public UILabel Message;
        public UIWidget PopUpWidget;
        public UIPanel HeaderPanel;

        //Bases Variables
        public Vector2 PopupRelativeSize = new Vector2(0.75f, 0.65f);
        /// <summary>
        /// These defaults match the CenteredPopup preset. The alignment fields start at Center, but
        /// their setters, which move the anchors, are not run for these defaults.
        /// </summary>
        private TextPopupType _sizeType = TextPopupType.CenteredPopup;
        private TextAlignment _messageAlignment = TextAlignment.Center;
        private TextAlignment _titleAlignment = TextAlignment.Center;
        private byte _buttonsCount = 2;


        //Properties
        public TextPopupType SizeType
        {
            get { return _sizeType; }
            // Each preset overwrites PopupRelativeSize and runs the MessageAlignment setter, so
            // Message must already have a UIAnchor. FullScreenPopup gives 0.94 by 0.94 with
            // left-aligned text; CenteredPopup gives 0.75 by 0.65 with centered text.
            set
            {
                _sizeType = value;
                switch (_sizeType)
                {
                    case TextPopupType.FullScreenPopup:
                        PopupRelativeSize = new Vector2(0.94f, 0.94f);
                        MessageAlignment = TextAlignment.Left;
                        break;
                    case TextPopupType.CenteredPopup:
                        PopupRelativeSize = new Vector2(0.75f, 0.65f);
                        MessageAlignment = TextAlignment.Center;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public TextAlignment MessageAlignment
        {
            get { return _messageAlignment; }
            set
            {
                _messageAlignment = value;
                var anchor = Message.GetComponent<UIAnchor>();

                // Left and Right set a horizontal relative offset of 0.1 or -0.1 and keep the
                // vertical one. Center sets both offsets to zero.
                switch (_messageAlignment)
                {
                    case TextAlignment.Left:
                        Message.pivot = UIWidget.Pivot.Left;
                        anchor.side = UIAnchor.Side.Left;
                        anchor.relativeOffset = new Vector2(0.1f, anchor.relativeOffset.y);
                        break;
                    case TextAlignment.Center:
                        Message.pivot = UIWidget.Pivot.Center;
                        anchor.side = UIAnchor.Side.Center;
                        anchor.relativeOffset = new Vector2(0f, 0f);
                        break;
                    case TextAlignment.Right:
                        Message.pivot = UIWidget.Pivot.Right;
                        anchor.side = UIAnchor.Side.Right;
                        anchor.relativeOffset = new Vector2(-0.1f, anchor.relativeOffset.y);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public TextAlignment TitleAlignment
        {
            get { return _titleAlignment; }
            set
            {
                // Same placement rules as MessageAlignment, applied to Title and its UIAnchor.
                _titleAlignment = value;
                Title.pivot = UIWidget.Pivot.Left;
                var anchor = Title.GetComponent<UIAnchor>();

                switch (_titleAlignment)
                {
                    case TextAlignment.Left:
                        Title.pivot = UIWidget.Pivot.Left;
                        anchor.side = UIAnchor.Side.Left;
                        anchor.relativeOffset = new Vector2(0.1f, anchor.relativeOffset.y);
                        break;
                    case TextAlignment.Center:
                        Title.pivot = UIWidget.Pivot.Center;
                        anchor.side = UIAnchor.Side.Center;
                        anchor.relativeOffset = new Vector2(0f, 0f);
                        break;
                    case TextAlignment.Right:
                        Title.pivot = UIWidget.Pivot.Right;
                        anchor.side = UIAnchor.Side.Right;
                        anchor.relativeOffset = new Vector2(-0.1f, anchor.relativeOffset.y);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public byte ButtonsCount
        {
            get { return _buttonsCount; }
            set
            {
                // Values of 0 and 1 both mean one button: Cancel is deactivated and OK's anchor x
                // offset is set to zero. Any value of 2 or more is stored as 2.
                if (value <= 1)
                {
                    _buttonsCount = 1;
                    CancelButton.SetActive(false);
                    OkButton.GetComponent<UIAnchor>().relativeOffset.x = 0f;
                }
                else if (value >= 2)
                {
                    _buttonsCount = 2;
                }
            }
        }

        public int Depth
        {
            set
            {
                // The header panel goes one depth above the popup's own UIPanel so that it draws
                // over it; a depth of 10 gives the header 11.
                GetComponent<UIPanel>().depth = value;
                HeaderPanel.depth = value + 1;
            }
        }

        protected override void Awake()
        {
            base.Awake();

            // On a landscape screen 1080 high, the title size is 1080*0.055+1 = 60.4, truncated to
            // 60. On a portrait screen 1920 high, it is 76.8, truncated to 76.
            Title.fontSize = Screen.width > Screen.height
                ? (int) (Screen.height*0.055f + 1)
                : (int) (Screen.height*0.04f);
                
            // Message is one size smaller than the title, the cancel label three smaller, and the
            // OK label the same as the title: at 60 that gives 59, 57 and 60.
            Message.fontSize = Title.fontSize - 1;
            CancelButtonLable.fontSize = Message.fontSize - 2;
            OkButtonLable.fontSize = Title.fontSize;

            SettingStretch();
            var panel = gameObject.GetComponent<UIPanel>();
            // Both panels start fully transparent. The timer makes them opaque after 100 ms, then
            // stops and destroys itself, so it fires only once.
            panel.alpha = HeaderPanel.alpha = 0f;

            var dt = this.gameObject.AddComponent<DispatcherTimer>();
            dt.Interval = new TimeSpan(0,0,0,0,100);
            dt.Tick += (sender, args) =>
            {
                panel.alpha = HeaderPanel.alpha = 1f;
                dt.Stop();
                Destroy(dt);
            };
            dt.Begin();
        }

        protected override void Start()
        {
            base.Start();
        }

        protected override void Update()
        {
            // Runs every frame, so any change to PopupRelativeSize, such as one made through
            // SizeType, reaches the UIStretch.
            SettingStretch();

            base.Update();
        }

        private void SettingStretch()
        {
            var strech = PopUpWidget.GetComponent<UIStretch>();
            strech.relativeSize = PopupRelativeSize;
        }


        /// <summary>
        /// Disabling the popup destroys its GameObject, so a popup is never hidden and shown again;
        /// a new one is created each time.
        /// </summary>
        private void OnDisable()
        {
            Destroy(gameObject);
        }

        //Методы
        public void SetTitle(string text)
        {
            Title.text = text;
        }

        public void SetMessage(string text)
        {
            Message.text = text;
        }

        public void SetOkButtonLable(string text)
        {
            OkButtonLable.text = text;
        }

        public void SetCancelButtonLable(string text)
        {
            CancelButtonLable.text = text;
        }
    }

}
