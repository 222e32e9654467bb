/*
 * Drives the game end to end through the GameTest helpers. Each game test starts the app,
 * sometimes changing its settings through a callback, then taps, holds, types, waits and goes
 * back. It then asserts on two outputs: the text dump of the scene tree from Scene.Screen and the
 * log returned by Printed. Many tests call Printed once and drop the result, clearing what was
 * logged so far, so that the next exact comparison sees only the step under test. The later tests
 * build library components on new GameObjects and advance time with Scene.Wait or Engine.Step, to
 * check animations, resource loading, scaling rules and screen fitting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.Animations.EasingFunction;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.ResourcesHelpers;
using Assets.Scripts;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// One test for each job the game does, driven as a player drives it.
    /// </summary>
    public class JobTests : GameTest
    {
        [Fact]
        public void Start_ShowsTheMenuAndRunsTheChecksOnceTheSplashHasPreloadedThePages()
        {
            // The callback sets options before the app runs. Turning on both the splash and
            // all-in-one mode checks that the all-in-one warning stays hidden until the splash is
            // gone.
            Start(app =>
            {
                app.ShowSplashScreen = true;
                app.AllInOne = true;
            });
            Assert.Contains("Flurry: start session COLORS_GOOGLE", Printed());
            Assert.Contains("Splash(Clone)", Scene.Screen());
            Assert.DoesNotContain("Warning!", Scene.Screen());
            // Tap reports false here, so the Learn button cannot be reached while the splash
            // covers the menu.
            Assert.False(Scene.Tap("Learn", 1));

            // Four seconds is enough for the splash to finish and leave the menu with its warning.
            Scene.Wait(4);

            var screen = Scene.Screen();
            Assert.DoesNotContain("Splash(Clone)", screen);
            Assert.Contains("Title \"Warning!\"", screen);
            Assert.StartsWith("App\n  MenuPage\n", screen);
            // The multiline pattern matches lines indented by exactly two spaces, the direct
            // children of App. One match means MenuPage is the only page left open; the other
            // pages do not linger beside it.
            Assert.Single(Regex.Matches(screen, "^  \\S", RegexOptions.Multiline));
        }

        [Fact]
        public void Learn_PaintsTheTappedColourAndSaysIt_AlsoAfterLeavingWhileTheBrushMoves()
        {
            Start();
            Scene.Tap("Learn", 1);
            // The Learn page offers ten colour buttons.
            Assert.Equal(10, OnScreen("Button").Count);
            // Clears the log so the exact comparison below sees only the sounds caused by the tap.
            Printed();

            Scene.Tap("Button red", 1);
            // The brush appears at once with the tapped colour's sprite. The sounds and the big
            // splash come only after the one-second wait.
            Assert.Contains("Brush [brush_red]", Scene.Screen());
            Scene.Wait(1);
            // Order matters: the splash sound is logged before the colour's name.
            Assert.Equal("Sound: splash\nSound: red\n", Printed());
            Assert.Contains("BigSplash [splash_red]", Scene.Screen());

            Scene.Tap("BigSplash", 1);
            // Tapping the big splash repeats only the colour's name, without the splash sound.
            Assert.Equal("Sound: red\n", Printed());

            // Leaving right after tapping blue, while the brush is still moving, must not break
            // the page. On return, a new tap plays its two sounds as usual.
            Scene.Tap("Button blue", 1);
            Scene.Back();
            Scene.Tap("Learn", 1);
            Printed();
            Scene.Tap("Button pink", 1);
            Scene.Wait(1);
            Assert.Equal("Sound: splash\nSound: pink\n", Printed());
        }

        [Fact]
        public void Find_PairsVanishThenAnAnimalShowsAndATapDealsANewBoard()
        {
            Start();
            Scene.Tap("Find", 1);
            var colours = OnScreen("ButtonFind");
            // Six cards make three pairs, so the HashSet yields each colour once and the loop taps
            // both cards of each pair.
            Assert.Equal(6, colours.Count);

            foreach (var colour in new HashSet<string>(colours))
            {
                Scene.Tap("ButtonFind " + colour, 1);
                Scene.Tap("ButtonFind " + colour, 2);
                // Each matched pair plays a numbered correct sound; the pattern accepts any
                // number.
                Assert.Matches("Sound: correct\\d+\n$", Printed());
                // The pause gives the matched pair time to vanish before the next pair is tapped.
                Scene.Wait(1.2f);
            }
            Scene.Wait(1);
            // Once every pair is gone, the bell plays and an animal sprite is shown.
            Assert.Contains("Sound: magic_bell", Printed());
            Assert.Contains("Animal [animal_", Scene.Screen());

            Scene.Tap("Animal", 1);
            // A tap on the animal removes it and deals a fresh board of six cards.
            Assert.DoesNotContain("Animal", Scene.Screen());
            Assert.Equal(6, OnScreen("ButtonFind").Count);
        }

        [Fact]
        public void Pick_AWrongJellyfishSaysWhatIsNeededAndThreeRightOnesWinAFish()
        {
            Start();
            Scene.Tap("Pick", 1);
            for (var round = 0; round < 3; round++)
            {
                // The first question sound names the colour asked for. Group 1 captures that name,
                // which is then looked up among the jellyfish labels.
                var asked = Regex.Match(Printed(), "Sound: question_(\\w+)_1\n").Groups[1].Value;
                var jellyfish = OnScreen("Jellyfish");
                Assert.Equal(4, jellyfish.Count);
                Assert.Contains(asked, jellyfish);

                // Only the first round taps a wrong jellyfish. It answers with what it is and what
                // is needed, and the round then continues.
                if (round == 0)
                {
                    // Picks the first jellyfish whose colour differs from the one asked for.
                    var wrong = jellyfish.Find(c => c != asked);
                    Scene.Tap("Jellyfish " + wrong, 1);
                    Scene.Wait(1);
                    Assert.Equal("Sound: found_" + wrong + "\nSound: need_" + asked + "\n", Printed());
                }
                Scene.Tap("Jellyfish " + asked, 1);
                // The anchored pattern shows that a right answer plays only the correct sound,
                // with no new question in the same step.
                Assert.Matches("^Sound: correct\\d+\n$", Printed());
                // The two-second wait lets the next question be asked; its sound is read at the
                // top of the next round.
                Scene.Wait(2);
            }
            // After the third right answer, only the bell plays, not another question.
            Assert.Equal("Sound: magic_bell\n", Printed());
            Assert.Contains("Fish [fish_", Scene.Screen());

            Scene.Tap("Fish", 1);
            // Tapping the fish starts a new round with a fresh first question.
            Assert.Matches("^Sound: question_\\w+_1\n$", Printed());
        }

        [Fact]
        public void MoreGames_ListsTheSisterAppsAndHoldingOneOpensItsStorePage()
        {
            Start();
            Scene.Tap("MoreGames", 1);
            var screen = Scene.Screen();
            Assert.Contains("Label \"Shapes for Kids\"", screen);
            Assert.Contains("Label \"Numbers for Kids\"", screen);
            // The list shows the other apps and leaves out Colors for Kids.
            Assert.DoesNotContain("Colors for Kids", screen);
            Printed();

            // Holding the second list item for three seconds opens the numbers app's store page.
            Scene.Hold("Item(Clone)", 3, 2);
            Assert.Equal("OpenURL: market://details?id=com.example.numbers\n", Printed());
        }

        [Fact]
        public void Market_OpensThePublishersStoreSearchOnlyWhenHeldThreeSeconds()
        {
            Start();
            Printed();
            Scene.Tap("Market", 1);
            // Neither a tap nor a hold of 2.5 seconds opens anything, which the exact empty log
            // proves.
            Scene.Hold("Market", 2.5f, 1);
            Assert.Equal("", Printed());
            // A hold of three seconds is enough.
            Scene.Hold("Market", 3, 1);
            Assert.Equal("OpenURL: market://search?q=pub:Fenvilor\n", Printed());
        }

        [Fact]
        public void Rate_TheMenuButtonAsksAndHoldingRateItOpensTheStore()
        {
            Start();
            // A three-second hold on Rate brings up the question popup.
            Scene.Hold("Rate", 3, 1);
            Assert.Contains("Title \"Like This App?\"", Scene.Screen());
            Printed();

            // Holding OK opens this game's store page and closes the popup.
            Scene.Hold("OkButton", 3, 1);
            Assert.Equal("OpenURL: market://details?id=com.example.colors\n", Printed());
            Assert.DoesNotContain("PopUp", Scene.Screen());
        }

        [Fact]
        public void Activation_CoversTheGameBlocksAnEmptyCodeAndRefusesAWrongOne()
        {
            Start(app => app.UseActivationCode = true);
            Assert.Contains("Title \"Please Activate Your Copy\"", Scene.Screen());
            // While the activation popup is up, the menu cannot be used. OK with an empty input
            // does nothing either.
            Assert.False(Scene.Tap("Learn", 1));
            Assert.DoesNotContain("LearnPage", Scene.Screen());
            Assert.False(Scene.Tap("OkButton", 1));

            // A made-up code lets OK through, but it is checked and refused with a second popup.
            Scene.Type("Input", "ABC-123");
            Assert.True(Scene.Tap("OkButton", 1));
            Assert.Contains("Title \"Invalid activation code\"", Scene.Screen());

            // Back does not close the error popup. Only its OK does, returning to the activation
            // request.
            Scene.Back();
            Assert.Contains("Invalid activation code", Scene.Screen());
            Assert.True(Scene.Tap("OkButton", 1));
            var screen = Scene.Screen();
            Assert.DoesNotContain("Invalid activation code", screen);
            Assert.Contains("Please Activate Your Copy", screen);
            // The game stays unactivated after the refused code.
            Assert.False(ApplicationBase.Options.IsActivated);
        }

        [Fact]
        public void AllInOne_WarnsThatThePackIsMissing_DownloadOpensItAndExitQuits()
        {
            Start(app => app.AllInOne = true);
            Assert.Contains("Title \"Warning!\"", Scene.Screen());
            Printed();

            // Download opens the pack's store page. Cancel then logs Quit and sets the engine's
            // quit flag.
            Scene.Tap("OkButton", 1);
            Assert.Contains("OpenURL: market://details?id=com.fenvilor.pack\n", Printed());
            Scene.Tap("CancelButton", 1);
            Assert.EndsWith("Quit\n", Printed());
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void News_ANoticeShowsOnceAndItsOkOpensTheAction()
        {
            using (var server = new NewsServer())
            {
                // The notice is served at the path the app requests for its news.
                server.Files["/google/colors/notification.json"] = NewsServer.TextNotice;
                // The same settings are reused so that the second start reads the same notice.
                Action<App> news = app =>
                {
                    app.NewsNotify = true;
                    app.NewsUrl = server.Url;
                };
                Start(news);
                // A short wait lets the app fetch the notice over HTTP before the screen is
                // checked.
                Scene.Wait(0.2f);
                Assert.Contains("Title \"Hello\"", Scene.Screen());
                Printed();

                // Holding OK opens the notice's action URL and closes the notice.
                Scene.Hold("OkButton", 3, 1);
                Assert.Equal("OpenURL: market://details?id=com.example.shapes\n", Printed());
                Assert.DoesNotContain("Hello", Scene.Screen());

                // Starting again with the same notice shows nothing, so the app remembers that
                // this notice was already shown.
                Start(news);
                Scene.Wait(0.2f);
                Assert.DoesNotContain("Hello", Scene.Screen());
            }
        }

        [Fact]
        public void Back_ReturnsToTheMenuAndThereOffersASisterAppBeforeQuitting()
        {
            // With promotion on, Back from the menu offers a sister app instead of quitting at
            // once.
            Start(app => app.ShowPromotion = true);
            Scene.Tap("Learn", 1);
            // Back from Learn returns to the menu and removes LearnPage.
            Scene.Back();
            Assert.StartsWith("App\n  MenuPage\n", Scene.Screen());
            Assert.DoesNotContain("LearnPage", Scene.Screen());

            Scene.Back();
            Assert.Contains("Picture [shapes]", Scene.Screen());
            Printed();
            // Yes opens the free shapes app's page, then quits. Both the lower-case and the
            // capitalised quit lines are expected, in that order.
            Scene.Hold("YesButton", 3, 1);
            Assert.Equal("OpenURL: market://details?id=com.example.shapes.free\nquit\nQuit\n", Printed());
        }

        [Fact]
        public void Animations_AStoryboardTicksEveryKindToItsEndAndCompletesOnce()
        {
            var storyboard = new GameObject("Animated").AddComponent<Storyboard>();
            var animations = new SimpleAnimationBase[]
            {
                new DoubleAnimation { From = 0, To = 10, Duration = TimeSpan.FromSeconds(0.5) },
                new Vector2Animation { To = Vector2.one, Duration = TimeSpan.FromSeconds(1), EasingFunction = new CubicEase() },
                new Vector3Animation { To = Vector3.one, Duration = TimeSpan.FromSeconds(0.2), AutoReverse = true },
                new Vector4Animation { To = new Vector4(1, 2, 3, 4), Duration = TimeSpan.FromSeconds(0.3) },
                new QuaternionAnimation { To = new Quaternion(0, 0, 1, 1), Duration = TimeSpan.FromSeconds(0.4) }
            };
            // Each animation's latest Tick value is kept at its own index. Copying i into index
            // binds each handler to its own slot, because a for loop shares one loop variable
            // across iterations.
            var last = new object[animations.Length];
            for (var i = 0; i < animations.Length; i++)
            {
                var index = i;
                animations[i].Tick += value => last[index] = value;
                storyboard.Children.Add(animations[i]);
            }
            var completed = 0;
            storyboard.Completed += delegate { completed++; };
            storyboard.Begin();

            // At 0.2 s the 0.4-second quaternion animation is about half way, so z lies near 0.5.
            Scene.Wait(0.2f);
            Assert.InRange(((Quaternion)last[4]).z, 0.4f, 0.6f);
            // At 0.9 s the one-second cubic Vector2 animation has not ended, so the storyboard has
            // not completed.
            Scene.Wait(0.7f);
            Assert.Equal(0, completed);
            Assert.True(((Vector2)last[1]).x < 1);
            // At 1.2 s every child has ended. The auto-reversing Vector3 animation, 0.2 s each
            // way, is back at zero, and Completed has fired once.
            Scene.Wait(0.3f);

            Assert.Equal(1, completed);
            Assert.Equal(10f, last[0]);
            Assert.Equal(Vector2.one, last[1]);
            Assert.Equal(Vector3.zero, last[2]);
            Assert.Equal(new Vector4(1, 2, 3, 4), last[3]);
            Assert.Equal(1f, ((Quaternion)last[4]).z);
            // Unity's overloaded == treats a destroyed object as null, so the storyboard component
            // is destroyed once it completes.
            Assert.True(storyboard == null);
        }

        [Fact]
        public void ResourcesLoader_LoadsItsTextureWhileEnabledAndFindsThePathInsideResources()
        {
            var holder = new GameObject("Holder");
            // The holder starts inactive so that the texture loads only when the holder becomes
            // active.
            holder.SetActive(false);
            var texture = new GameObject("Picture").AddComponent<UITexture>();
            texture.transform.parent = holder.transform;
            var loader = texture.gameObject.AddComponent<ResourcesLoader>();
            loader.TargetTexture = texture;
            loader.FullPath = "Assets/Resources/Images/Pick/fish_3.png";
            // The asset path is cut to the part under Resources, without its extension, which is
            // the form Resources.Load takes.
            loader.UpdatePathForLoad();
            Assert.Equal(PathStatus.CorrectPath, loader.CurrentPathStatus);
            Assert.Equal("Images/Pick/fish_3", loader.PathForLoading);

            // Activating loads the texture; deactivating clears it again.
            holder.SetActive(true);
            Assert.Equal("fish_3", texture.mainTexture.name);
            holder.SetActive(false);
            Assert.Null(texture.mainTexture);
        }

        [Fact]
        public void GraphicCoefficient_ReadsTheScaleFromScalingRulesAndIsOneWithoutIt()
        {
            // With no rules file, the coefficient is 1.
            Assert.Equal(1f, GraphicCoefficient.GetCoefficient());

            var assets = Path.Combine(DataDir, "Assets");
            Directory.CreateDirectory(Path.Combine(assets, "Resources"));
            // Writes the rules file under a fresh Assets folder and points dataPath at it. The
            // scale is stored as a string.
            File.WriteAllText(Path.Combine(assets, "Resources", "ScalingRules.json"), "{ \"scaleCoeff\": \"1.5\" }");
            Application.dataPath = assets;
            Assert.Equal(1.5f, GraphicCoefficient.GetCoefficient());
        }

        [Fact]
        public void ScaleObjectAndReScaleReposition_FitObjectsToTheScreenAtStart()
        {
            var covered = new GameObject("Cover").AddComponent<ScaleObject>();
            covered.Width = 640;
            covered.Height = 720;
            var moved = new GameObject("Moved");
            moved.transform.localPosition = new Vector3(100, 50, 0);
            var reposition = new GameObject("Layout").AddComponent<ReScaleReposition>();
            reposition.ScreenWidth = 640;
            reposition.ScreenHeight = 720;
            reposition.GameObjectstList = new List<GameObject> { moved };

            // One engine step runs the start-up code of both components.
            Engine.Step(Scene.FrameTime);

            // The scale of 2 comes from the test screen's size measured against the 640 by 720
            // design. The repositioned object keeps its scale, and only its x is doubled.
            Assert.Equal(2f, covered.Scale);
            Assert.Equal(new Vector3(2, 2, 2), covered.transform.localScale);
            Assert.Equal(Vector3.one, moved.transform.localScale);
            Assert.Equal(new Vector3(200, 50, 0), moved.transform.localPosition);
        }
    }
}
