// Plays the Unity editor's and player's part: builds the scene and the prefabs the game's scripts
// name, as the editor would hold them, and feeds taps, holds and Escape to the running game.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Assets;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.MoreGames;
using Assets.FenvilorLib.Unity3D.Pages;
using Assets.FenvilorLib.Unity3D.Popup;
using Assets.FenvilorLib.Unity3D.SplashScreen;
using Assets.Scripts;
using Assets.Scripts.Pages;
using Assets.Scripts.Pages.Find;
using Assets.Scripts.Pages.Learn;
using Assets.Scripts.Pages.Pick;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Scene builds the game's object tree in code and stands in for the finger and the Escape key.
    /// Every player action advances the game only through Engine.Step, in frames of FrameTime.
    /// </summary>
    public static class Scene
    {
        /// <summary>
        /// One frame of game time. Wait, Hold, Type and Back all advance the game in steps of this
        /// size.
        /// </summary>
        public const float FrameTime = 1 / 30f;

        /// <summary>
        /// src/Assets, found from the folder the program runs in.
        /// </summary>
        public static string AssetsPath()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            // The search climbs parent folders until one holds src/Assets/Resources. If no
            // ancestor has it, dir becomes null at the file-system root and the loop throws.
            while (!Directory.Exists(Path.Combine(dir.FullName, "src", "Assets", "Resources")))
                dir = dir.Parent;
            return Path.Combine(dir.FullName, "src", "Assets");
        }

        /// <summary>
        /// Builds the scene inactive, lets configure set the App's inspector fields, then
        /// activates it and runs the first frame.
        /// </summary>
        public static App Build(Action<App> configure)
        {
            // Engine state and the static game state are reset, so a second Build starts from the
            // same point as the first: no page queued to enable and no notification fetched or
            // shown.
            Engine.Reset();
            ApplicationBase.CurrentPageToEnable = -1;
            NotificationManager.Instance.Notification = null;
            NotificationManager.Instance.IsFetched = false;
            NotificationManager.Instance.IsShowed = false;

            var root = new GameObject("App");
            // The root stays inactive until every field is set and configure has run, so the
            // game's scripts first run against the finished tree.
            root.SetActive(false);
            var prefabs = Child(root, "Prefabs");
            // Prefabs stays inactive even after the root is activated. Its templates stay hidden
            // from Screen and are never matched by tap or type, because Collect and Describe skip
            // inactive objects and their subtrees.
            prefabs.SetActive(false);

            var app = root.AddComponent<App>();
            app.ShortName = "colors";
            app.BuildName = "google";
            // These defaults can be overwritten by configure, which is how Program applies
            // name=value arguments.
            app.NewsUrl = "http://127.0.0.1:8000";
            app.PopUpPrefab = TextPopUp<TextPopUp>(prefabs, "PopUp").gameObject;
            var inputPopUp = TextPopUp<InputPopUp>(prefabs, "InputPopUp");
            inputPopUp.Input = Add<UIInput>(inputPopUp.gameObject, "Input");
            // The collider makes the input count as something a finger can press in WithCollider.
            inputPopUp.Input.gameObject.AddComponent<BoxCollider>();
            inputPopUp.Input.label = Add<UILabel>(inputPopUp.Input.gameObject, "Label");
            app.InputPopUpPrefab = inputPopUp.gameObject;
            app.ImagePopUpPrefab = ImagePopUp(prefabs);
            app.SplashScreenPrefab = Add<SplashScreenPage>(prefabs, "Splash").gameObject;
            app.ChildLockPrefab = Add<UILabel>(prefabs, "ChildLock").gameObject;
            // The text is given so that Screen shows the child-lock prompt by name.
            app.ChildLockPrefab.GetComponent<UILabel>().text = "Hold for 3 seconds";
            app.MoreGamesPrefab = MoreGames(prefabs);

            // The menu is the start page. Each NavigateOnClick below adds a tappable child of the
            // menu that navigates to a page built as a sibling of the menu under root.
            var menu = Add<MenuPage>(root, "MenuPage");
            app.StartPage = menu.gameObject;
            menu.Bg = Add<UITexture>(menu.gameObject, "Bg");
            menu.RateAppButton = Child(menu.gameObject, "Rate");
            menu.RateAppButton.AddComponent<BoxCollider>();
            var market = Child(menu.gameObject, "Market");
            market.AddComponent<BoxCollider>();
            market.AddComponent<OpenPlayMarket>();
            NavigateOnClick(menu.gameObject, "Learn", LearnPage(root, prefabs));
            NavigateOnClick(menu.gameObject, "Find", MemoryGamePage(root, prefabs));
            NavigateOnClick(menu.gameObject, "Pick", JellyfishGamePage(root, prefabs));
            NavigateOnClick(menu.gameObject, "MoreGames", Add<MoreGamesPages>(root, "MoreGamesPage"));

            // configure runs while the tree is still inactive. Activation then happens, and one
            // frame is stepped, so Build returns with the game already started.
            if (configure != null) configure(app);
            root.SetActive(true);
            Engine.Step(FrameTime);
            return app;
        }

        private static PageBase LearnPage(GameObject root, GameObject prefabs)
        {
            var page = Add<LearnPage>(root, "LearnPage");
            page.Bg = Add<UITexture>(page.gameObject, "Bg");
            page.ButtonsPanel = Add<UIWidget>(page.gameObject, "ButtonsPanel");
            page.Brush = Add<UITexture>(page.gameObject, "Brush");
            page.Brush.width = 100;
            page.Brush.height = 300;
            page.Brush.transform.localPosition = new Vector3(300, 0, 0);
            page.BigSplash = Add<UITexture>(page.gameObject, "BigSplash");
            page.BigSplashCollider = Button(page.BigSplash.gameObject, false);

            // The button template lives under the inactive Prefabs object; the page is given only
            // its GameObject.
            var colored = Add<ColoredButton>(prefabs, "Button");
            colored.Background = colored.gameObject.AddComponent<UITexture>();
            colored.Button = Button(colored.gameObject, false);
            colored.Splash = Add<UITexture>(colored.gameObject, "Splash");
            page.ColoredButtonPrefub = colored.gameObject;
            return page;
        }

        private static PageBase MemoryGamePage(GameObject root, GameObject prefabs)
        {
            var panel = Add<UIPanel>(root, "FindPage");
            // The page sits on the UIPanel's own object, so settings.MainPanel is that same page's
            // panel.
            var page = panel.gameObject.AddComponent<MemoryGamePage>();
            page.Bg = Add<UITexture>(page.gameObject, "Bg");
            page.ButtonsPanel = Add<UIWidget>(page.gameObject, "ButtonsPanel");
            page.Animal = Add<UITexture>(page.gameObject, "Animal");
            Button(page.Animal.gameObject, false);
            // Animal starts hidden, and Screen skips it until it is shown.
            page.Animal.gameObject.SetActive(false);
            page.Container = Child(page.gameObject, "Container");
            page.ButtonSetting = Button(Child(page.gameObject, "Settings"), false);

            page.PanelSetting = Add<UIWidget>(page.gameObject, "SettingsPanel");
            page.PanelSetting.width = 300;
            var scale = page.PanelSetting.gameObject.AddComponent<ScaleObject>();
            // 1280x720 matches the resolution Program sets with Screen.SetResolution.
            scale.Width = 1280;
            scale.Height = 720;
            var settings = page.PanelSetting.gameObject.AddComponent<SettingMemory>();
            settings.Animal = page.Animal.gameObject;
            settings.MainPanel = panel;
            settings.Container = Button(page.Container, false);
            // Three toggles are added to FieldSizeChecks in the order 3x2, 4x3, 4x4.
            foreach (var size in new[] { "Size3x2", "Size4x3", "Size4x4" })
                settings.FieldSizeChecks.Add(Toggle(page.PanelSetting.gameObject, size));
            settings.SoundCheck = Toggle(page.PanelSetting.gameObject, "Sound");
            // Sound starts switched on.
            settings.SoundCheck.startsActive = true;
            settings.Restart = Add<UIButton>(page.PanelSetting.gameObject, "Restart");
            settings.Restart.gameObject.AddComponent<BoxCollider>();
            settings.SettingClosingButton = Button(Child(page.PanelSetting.gameObject, "Close"), false);

            var card = Add<MemoryButton>(prefabs, "ButtonFind");
            card.ButtonBlock = Button(card.gameObject, false);
            card.ButtonBlockBg = Add<UITexture>(card.gameObject, "Back");
            card.ButtonBlockColor = Add<UITexture>(card.gameObject, "Color");
            card.ButtonBlockColor.gameObject.AddComponent<BoxCollider>();
            // The Color texture starts disabled, so Screen omits its texture name until it is
            // enabled.
            card.ButtonBlockColor.enabled = false;
            page.FindButtonColorPrefub = card.gameObject;
            return page;
        }

        private static PageBase JellyfishGamePage(GameObject root, GameObject prefabs)
        {
            var page = Add<JellyfishGamePage>(root, "PickPage");
            page.Bg = Add<UITexture>(page.gameObject, "Bg");
            page.JellyfishPanel = Add<UIWidget>(page.gameObject, "JellyfishPanel");
            page.Fish = Add<UITexture>(page.gameObject, "Fish");
            Button(page.Fish.gameObject, false);
            page.Fish.gameObject.SetActive(false);

            var jellyfish = Add<JellyfishButton>(prefabs, "Jellyfish");
            jellyfish.JellyFish = jellyfish.gameObject.AddComponent<UITexture>();
            jellyfish.JellyFish.width = 200;
            jellyfish.JellyFish.height = 300;
            jellyfish.Button = Button(jellyfish.gameObject, false);
            // Unlike the other pages, this prefab is handed over as the UITexture component rather
            // than as a GameObject.
            page.JellyfishPrefab = jellyfish.JellyFish;
            return page;
        }

        private static GameObject MoreGames(GameObject prefabs)
        {
            var moreGames = Add<UIMoreGames>(prefabs, "MoreGames");
            moreGames.ItemsList = Add<ItemsList>(moreGames.gameObject, "List");
            var item = Child(prefabs, "Item");
            // This item is the only button built here with child lock switched on.
            Button(item, true);
            Add<UILabel>(item, "Label");
            moreGames.ItemPrefab = item;
            return moreGames.gameObject;
        }

        private static T TextPopUp<T>(GameObject prefabs, string name) where T : TextPopUp
        {
            var popUp = Add<T>(prefabs, name);
            popUp.gameObject.AddComponent<UIPanel>();
            popUp.PopUpWidget = Add<UIWidget>(popUp.gameObject, "Widget");
            popUp.PopUpWidget.gameObject.AddComponent<UIStretch>();
            popUp.HeaderPanel = Add<UIPanel>(popUp.gameObject, "Header");
            popUp.Title = Add<UILabel>(popUp.HeaderPanel.gameObject, "Title");
            popUp.Title.gameObject.AddComponent<UIAnchor>();
            popUp.Message = Add<UILabel>(popUp.gameObject, "Message");
            popUp.Message.gameObject.AddComponent<UIAnchor>();
            popUp.OkButton = PopUpButton(popUp.gameObject, "OkButton");
            popUp.OkButton.GetComponent<UIAnchor>().relativeOffset = new Vector2(0.2f, 0);
            popUp.OkButtonLable = Add<UILabel>(popUp.OkButton, "Label");
            popUp.CancelButton = PopUpButton(popUp.gameObject, "CancelButton");
            popUp.CancelButtonLable = Add<UILabel>(popUp.CancelButton, "Label");
            return popUp;
        }

        private static GameObject PopUpButton(GameObject parent, string name)
        {
            var button = Add<UISprite>(parent, name).gameObject;
            button.AddComponent<UIAnchor>();
            Button(button, false);
            return button;
        }

        private static GameObject ImagePopUp(GameObject prefabs)
        {
            var popUp = Add<ImagePopUp>(prefabs, "ImagePopUp");
            popUp.Message = Add<UITexture>(popUp.gameObject, "Picture");
            popUp.YesButton = Add<UISprite>(popUp.gameObject, "YesButton").gameObject;
            popUp.YesButton.AddComponent<BoxCollider>();
            popUp.CancelButton = Add<UISprite>(popUp.gameObject, "CancelButton").gameObject;
            popUp.CancelButton.AddComponent<BoxCollider>();
            popUp.LaterButton = Add<UISprite>(popUp.gameObject, "LaterButton").gameObject;
            popUp.LaterButton.AddComponent<BoxCollider>();
            return popUp.gameObject;
        }

        private static void NavigateOnClick(GameObject menu, string name, PageBase page)
        {
            // The page is captured by the delegate, so every click on that menu child navigates to
            // the same page object.
            Button(Child(menu, name), false).Click += delegate
            {
                ApplicationBase.NavigationController.Navigate(page, null);
            };
        }

        private static UIToggle Toggle(GameObject parent, string name)
        {
            var toggle = Add<UIToggle>(parent, name);
            Button(toggle.gameObject, false);
            return toggle;
        }

        private static UIButtonSimple Button(GameObject go, bool useChildLock)
        {
            // Every tappable object gets a BoxCollider, because that is what WithCollider looks
            // for when choosing the object to press.
            go.AddComponent<BoxCollider>();
            var button = go.AddComponent<UIButtonSimple>();
            button.UseChildLock = useChildLock;
            return button;
        }

        private static T Add<T>(GameObject parent, string name) where T : Component
        {
            return Child(parent, name).AddComponent<T>();
        }

        private static GameObject Child(GameObject parent, string name)
        {
            // Names need not be unique. Tap and hold tell repeats apart by their position in
            // depth-first order.
            var go = new GameObject(name);
            go.transform.parent = parent.transform;
            return go;
        }

        // The player's part.

        public static void Wait(float seconds)
        {
            // Each pass steps one frame. The half-frame margin keeps float accumulation from
            // adding an extra frame: 0.1 s steps at times 0, 1/30 and 2/30, which is 3 frames.
            // Zero or negative seconds steps nothing, and FrameTime steps exactly one frame.
            for (var time = 0f; time < seconds - FrameTime / 2; time += FrameTime)
                Engine.Step(FrameTime);
        }

        /// <summary>
        /// Presses the n-th object of that name a finger could reach (or its first active
        /// descendant with an enabled collider), holds it for the given time and releases it, as
        /// NGUI does: OnPress true, OnPress false, OnClick. False when there is nothing to press.
        /// </summary>
        public static bool Hold(string name, float seconds, int n)
        {
            // Find gives null when there are fewer than n reachable matches, or when the match's
            // active subtree has no enabled collider.
            var target = Find(name, n);
            if (target == null)
                return false;
            // Every message goes to the object that carries the collider, which may be a
            // descendant of the named object.
            target.SendMessage("OnPress", true);
            // The frame in which the finger lifts comes on top, so a hold lasts at least seconds.
            Wait(seconds + FrameTime);
            target.SendMessage("OnPress", false);
            target.SendMessage("OnClick");
            // One more frame after the click lets its effects run before the next command or
            // Screen.
            Engine.Step(FrameTime);
            return true;
        }

        public static bool Tap(string name, int n)
        {
            // A tap is press, one frame (Wait of FrameTime), release, click, and one more frame.
            return Hold(name, 0, n);
        }

        public static bool Type(string name, string text)
        {
            // Type takes the first active object of that name without checking whether a finger
            // could reach it. UIInput must sit on that same object, not on a descendant.
            var found = Active(name);
            var input = found.Count > 0 ? found[0].GetComponent<UIInput>() : null;
            if (input == null)
                return false;
            input.value = text;
            Engine.Step(FrameTime);
            return true;
        }

        public static void Back()
        {
            // Escape is pressed and then one frame is stepped, so the game handles the key before
            // the next command.
            Engine.PressKey(KeyCode.Escape);
            Engine.Step(FrameTime);
        }

        /// <summary>
        /// Each active object, indented by depth, with its label text or texture name.
        /// </summary>
        public static string Screen()
        {
            var text = new StringBuilder();
            // Roots are walked in Engine.Roots order, depth-first.
            foreach (var root in Engine.Roots)
                Describe(root.transform, 0, text);
            return text.ToString();
        }

        private static void Describe(Transform transform, int depth, StringBuilder text)
        {
            var go = transform.gameObject;
            if (!go.activeSelf)
                return;
            // Each level of depth indents two spaces. Newlines in a label are escaped as \n so
            // each object stays on one line, for example: two spaces, then Title "Hi".
            text.Append(' ', depth * 2).Append(go.name);
            var label = go.GetComponent<UILabel>();
            if (label != null && !string.IsNullOrEmpty(label.text))
                text.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
            var texture = go.GetComponent<UITexture>();
            // A texture name shows only when the UITexture is enabled and has a main texture.
            if (texture != null && texture.enabled && texture.mainTexture != null)
                text.Append(" [").Append(texture.mainTexture.name).Append(']');
            text.AppendLine();
            for (var i = 0; i < transform.childCount; i++)
                Describe(transform.GetChild(i), depth + 1, text);
        }

        private static GameObject Find(string name, int n)
        {
            // n counts from 1 among reachable matches, in depth-first order over the roots. n
            // below 1, or beyond the count, finds nothing.
            var found = Active(name).FindAll(Reachable());
            if (n < 1 || found.Count < n)
                return null;
            return WithCollider(found[n - 1].transform);
        }

        /// <summary>
        /// What a finger could reach now: while the splash shows, nothing under it; while popups
        /// are open, only what lies in the newest, as its full-screen back stops the touch.
        /// </summary>
        private static Predicate<GameObject> Reachable()
        {
            // A popup opens as the last child of the page on screen, so the newest comes last.
            PopUpBase newest = null;
            // The predicate is built fresh on each call, so it reflects the popups and splash open
            // right now. While a SplashScreenPage is active under any root, the predicate rejects
            // everything.
            foreach (var root in Engine.Roots)
            {
                if (root.GetComponentInChildren<SplashScreenPage>() != null)
                    return go => false;
                // Only active popups are collected. The last one found across all roots becomes
                // the newest.
                foreach (var popUp in root.GetComponentsInChildren<PopUpBase>(false))
                    newest = popUp;
            }
            // With no popup open, every active match can be pressed.
            if (newest == null)
                return go => true;
            return go =>
            {
                // An object is reachable when the newest popup is the object itself or one of its
                // ancestors.
                for (var t = go.transform; t != null; t = t.parent)
                {
                    if (t == newest.transform)
                        return true;
                }
                return false;
            };
        }

        private static GameObject WithCollider(Transform transform)
        {
            // The search is depth-first and pre-order, and inactive subtrees are skipped. The
            // object itself wins if its own collider is enabled; otherwise the first matching
            // descendant is used.
            if (!transform.gameObject.activeSelf)
                return null;
            var collider = transform.GetComponent<BoxCollider>();
            if (collider != null && collider.enabled)
                return transform.gameObject;
            for (var i = 0; i < transform.childCount; i++)
            {
                var found = WithCollider(transform.GetChild(i));
                if (found != null)
                    return found;
            }
            return null;
        }

        private static List<GameObject> Active(string name)
        {
            var found = new List<GameObject>();
            foreach (var root in Engine.Roots)
                Collect(root.transform, name, found);
            return found;
        }

        private static void Collect(Transform transform, string name, List<GameObject> found)
        {
            // An inactive object hides its whole subtree, so nothing under Prefabs or a hidden
            // page ever matches.
            if (!transform.gameObject.activeSelf)
                return;
            // The whole subtree is searched at every depth, and matches are added in pre-order,
            // parents before their children.
            if (transform.gameObject.name == name)
                found.Add(transform.gameObject);
            for (var i = 0; i < transform.childCount; i++)
                Collect(transform.GetChild(i), name, found);
        }
    }
}
