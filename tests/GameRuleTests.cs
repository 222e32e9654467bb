/*
 * Checks the game's rules by running it: each check starts it with Start, acts through Scene taps,
 * holds, Back presses and waits, and reads the screen tree from Scene.Screen or the output since
 * the last Printed call. Options stay in one data folder per test, so a second Start within a test
 * stands for relaunching the game. Setting ExpectedError lets that one exception appear in the
 * output; GameTest.Dispose fails the test on any other.
 */
using System;
using System.Globalization;
using System.IO;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.MoreGames;
using Assets.FenvilorLib.Unity3D.Popup;
using Assets.FenvilorLib.Unity3D.ResourcesHelpers;
using Assets.Scripts;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules, branches and error paths that the jobs rest on, through the running game.
    /// </summary>
    public class GameRuleTests : GameTest
    {
        [Fact]
        public void Back_ClosesAPopUpBeforeItsPage_AndQuitsFromTheMenu()
        {
            Start();
            // The first Back takes away only the pop-up opened from Rate, so MenuPage stays App's
            // first child.
            Scene.Hold("Rate", 3, 1);
            Scene.Back();
            Assert.StartsWith("App\n  MenuPage\n", Scene.Screen());
            Assert.DoesNotContain("PopUp", Scene.Screen());

            // From a page, Back returns to the menu without quitting; a Back on the menu itself is
            // what sets QuitRequested.
            Scene.Tap("Find", 1);
            Scene.Back();
            Assert.DoesNotContain("FindPage", Scene.Screen());
            Assert.False(Engine.QuitRequested);
            Scene.Back();
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void ExitPromotion_IsOfferedOnceARun_AndAPromoMarkedShownOrWithNoStoreDataIsNotOffered()
        {
            Action<App> promote = app => app.ShowPromotion = true;
            // letters goes first in the promo list, yet the exit pop-up shows shapes, so a promo
            // with no store data is passed over.
            var promos = AppData.GetAllApps()[0].Promos;
            promos.Insert(0, "letters");
            Start(promote);
            Scene.Back();
            // Taken out as soon as the first run has shown its pop-up, so the later starts read
            // the list without it.
            promos.Remove("letters");
            Assert.Contains("Picture [shapes]", Scene.Screen());
            // Back closes the pop-up, and the next Back quits at once because the promotion has
            // already been offered in this run.
            Scene.Back();
            Assert.DoesNotContain("ImagePopUp", Scene.Screen());
            Scene.Back();
            Assert.True(Engine.QuitRequested);

            Start(promote);
            Scene.Back();
            Scene.Tap("LaterButton", 1);
            Assert.True(Engine.QuitRequested);

            // shapes is still offered on the third start; after Cancel there, the fourth start
            // offers numbers.
            Start(promote);
            Scene.Back();
            Assert.Contains("Picture [shapes]", Scene.Screen());
            Scene.Tap("CancelButton", 1);
            Assert.True(Engine.QuitRequested);

            Start(promote);
            Scene.Back();
            Assert.Contains("Picture [numbers]", Scene.Screen());
        }

        [Fact]
        public void Options_LastAcrossRestarts()
        {
            // Each Start reads the options the one before saved in the data folder, so three
            // starts count three launches.
            Start();
            Start();
            Start();
            Assert.Equal(3, ApplicationBase.Options.LaunchCount);
        }

        [Fact]
        public void RatePrompt_ComesByItselfAfterTheThirdLaunchMoreThanThreeDaysAfterTheFirst_AndOnlyOnce()
        {
            // Time passes by moving the first launch's stamp back.
            Action<int> daysPass = days =>
            {
                // The "o" format and RoundtripKind keep the stamp's kind; saving makes the next
                // Start read the moved date.
                var first = DateTime.Parse(PlayerPrefs.GetString("first_launch"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                PlayerPrefs.SetString("first_launch", first.AddDays(-days).ToString("o", CultureInfo.InvariantCulture));
                PlayerPrefs.Save();
            };
            Start();
            // Launches two to four come two days after the first, under the three-day wait, so
            // none of them prompts.
            daysPass(2);
            for (var launch = 2; launch <= 4; launch++)
            {
                Start();
                Assert.DoesNotContain("Like This App?", Scene.Screen());
            }

            // Two more days make four: the fifth launch prompts, Cancel closes it, and the sixth
            // stays quiet.
            daysPass(2);
            Start();
            Assert.Contains("Title \"Like This App?\"", Scene.Screen());
            Scene.Tap("CancelButton", 1);
            Assert.DoesNotContain("Like This App?", Scene.Screen());

            Start();
            Assert.DoesNotContain("Like This App?", Scene.Screen());
        }

        [Fact]
        public void News_APictureNoticeWaitsForItsPicture_AndABrokenNoticeShowsNothingAndTheGameGoesOn()
        {
            using (var server = new NewsServer())
            {
                Action<App> news = app =>
                {
                    app.NewsNotify = true;
                    app.NewsUrl = server.Url;
                    app.BuildName = "google_free";
                };
                // An image notice whose picture the server does not have yet gives no pop-up after
                // 0.2 s.
                server.Files["/google_free/colors/notification.json"] = System.Text.Encoding.UTF8.GetBytes(
                    "{\"id\": \"p1\", \"type\": \"image\", \"data\": {\"background_url\": \"" + server.Url + "/news.png\", \"action\": \"market://details?id=com.example.numbers\"}}");
                Start(news);
                Scene.Wait(0.2f);
                Assert.DoesNotContain("ImagePopUp", Scene.Screen());

                // Once news.png is served, the pop-up appears, its picture named news after the
                // last URL segment.
                server.Files["/news.png"] = File.ReadAllBytes(Path.Combine(Scene.AssetsPath(), "Resources", "Promotion", "shapes.png"));
                Start(news);
                Scene.Wait(0.2f);
                Assert.Contains("Picture [news]", Scene.Screen());
                Scene.Tap("CancelButton", 1);
                Assert.DoesNotContain("ImagePopUp", Scene.Screen());

                // Cut-off JSON shows nothing and, with ExpectedError unset, must print no
                // exception either.
                server.Files["/google_free/colors/notification.json"] = System.Text.Encoding.UTF8.GetBytes("{\"id\": ");
                Start(news);
                Scene.Wait(0.2f);
                Assert.DoesNotContain("PopUp", Scene.Screen());

                // A notice with a field missing throws in its script, which ends there as in Unity.
                ExpectedError = "System.NullReferenceException";
                // A text notice without data: its NullReferenceException is printed, no pop-up
                // appears, and Learn still opens its page.
                server.Files["/google_free/colors/notification.json"] = System.Text.Encoding.UTF8.GetBytes("{\"id\": \"x\", \"type\": \"text\"}");
                Start(news);
                Scene.Wait(0.2f);
                Assert.Contains("Error: " + ExpectedError, Printed());
                Assert.DoesNotContain("PopUp", Scene.Screen());
                Assert.True(Scene.Tap("Learn", 1));
                Assert.Contains("LearnPage", Scene.Screen());
            }
        }

        [Fact]
        public void MediaPlayer_PlaysALineSoundAfterSound_SkipsUnknownNames_AndStopDropsTheRest()
        {
            Start();
            var player = ApplicationBase.MediaPlayer;
            // red lasts 0.5 s and an unknown name counts as zero; the Printed() call then drops
            // the earlier output.
            Assert.Equal(TimeSpan.FromSeconds(0.5), player.GetSoundDuration("red"));
            Assert.Equal(TimeSpan.Zero, player.GetSoundDuration("no_such_sound"));
            Printed();

            // red prints at once and blue follows red's 0.5 s, so at 0.4 s only red is out and by
            // 0.7 s blue is too; the unknown name prints nothing.
            player.PlaySoundsLine("red", "no_such_sound", "blue");
            Scene.Wait(0.4f);
            Assert.Equal("Sound: red\n", Printed());
            Scene.Wait(0.3f);
            Assert.Equal("Sound: blue\n", Printed());

            player.PlaySoundsLine("red", "blue");
            // Stopping right after the start still lets the red already begun print, but blue
            // never comes, even a second later.
            player.StopAllSounds();
            Scene.Wait(1);
            Assert.Equal("Sound: red\n", Printed());
        }

        [Fact]
        public void Find_ThirdTapTurnsTwoUnmatchedCardsBack_AndSettingsResizeAndSilenceTheBoard()
        {
            Start();
            Scene.Tap("Find", 1);
            // other is the first colour on screen unlike the first card's, so the next two taps
            // turn up a pair that cannot match.
            var colours = OnScreen("ButtonFind");
            var other = colours.Find(c => c != colours[0]);
            Scene.Tap("ButtonFind " + colours[0], 1);
            Scene.Tap("ButtonFind " + other, 1);
            Assert.Contains("Color [block_" + other + "]", Scene.Screen());
            // A third tap turns the unmatched pair back, so block_other is gone.
            Scene.Tap("ButtonFind " + colours[0], 2);
            Assert.DoesNotContain("Color [block_" + other + "]", Scene.Screen());

            Scene.Tap("Settings", 1);
            Scene.Wait(0.6f);
            Scene.Tap("Size4x3", 1);
            // Size4x3 leaves 4 × 3 = 12 cards on screen.
            Assert.Equal(12, OnScreen("ButtonFind").Count);
            Scene.Tap("Settings", 1);
            Scene.Wait(0.6f);
            Scene.Tap("Sound", 1);
            Scene.Wait(0.6f);
            Printed();
            Scene.Tap("ButtonFind " + OnScreen("ButtonFind")[0], 1);
            // With Sound switched off, a card tap prints nothing.
            Assert.Equal("", Printed());
        }

        [Fact]
        public void TextPopUp_SizeTypeSetsSizeAndAlignment_AndOneButtonHidesCancel()
        {
            Start();
            var popUp = ApplicationBase.NavigationController.ActivPage().CreatePopUp();
            // A new pop-up starts transparent; the 0.2 s wait fades it in.
            Assert.Equal(0f, popUp.GetComponent<UIPanel>().alpha);
            popUp.SizeType = TextPopupType.FullScreenPopup;
            popUp.Depth = 40;
            Scene.Wait(0.2f);
            Assert.Equal(1f, popUp.GetComponent<UIPanel>().alpha);
            // The header sits one above the pop-up's depth of 40; full-screen means 94% of the
            // screen each way and a left-aligned message offset by a tenth.
            Assert.Equal(41, popUp.HeaderPanel.depth);
            Assert.Equal(new Vector2(0.94f, 0.94f), popUp.PopUpWidget.GetComponent<UIStretch>().relativeSize);
            Assert.Equal(UIWidget.Pivot.Left, popUp.Message.pivot);
            Assert.Equal(0.1f, popUp.Message.GetComponent<UIAnchor>().relativeOffset.x);

            popUp.SizeType = TextPopupType.CenteredPopup;
            Assert.Equal(UIAnchor.Side.Center, popUp.Message.GetComponent<UIAnchor>().side);

            // The count is kept between 1 and 2: 0 becomes 1, which hides Cancel and puts OK at
            // offset 0, and 5 becomes 2.
            popUp.ButtonsCount = 0;
            Assert.Equal(1, popUp.ButtonsCount);
            Assert.False(popUp.CancelButton.activeSelf);
            Assert.Equal(0f, popUp.OkButton.GetComponent<UIAnchor>().relativeOffset.x);
            popUp.ButtonsCount = 5;
            Assert.Equal(2, popUp.ButtonsCount);
        }

        [Fact]
        public void ImagePopUp_FitsThePictureInTheScreenMarginAndSharesItsWidthAmongTheButtons()
        {
            Start();
            var popUp = ApplicationBase.NavigationController.ActivPage().CreateImagePopUp();
            var picture = Resources.Load<Texture>("Promotion/shapes");

            // On the 1280 × 720 screen set by GameTest the picture fits at 592 × 592, and three
            // buttons share that width at 197 each, 592 / 3 rounded down.
            popUp.Init(picture, 3);
            Assert.Equal(592, popUp.Message.height);
            Assert.Equal(592, popUp.Message.width);
            Assert.Equal(197, popUp.LaterButton.GetComponent<UISprite>().width);
            Assert.Equal(118, popUp.YesButton.GetComponent<UISprite>().height);

            // With two buttons Cancel gets 592 / 2 = 296, while Later keeps the 197 from the
            // earlier call.
            popUp.Init(picture, 2);
            Assert.Equal(296, popUp.CancelButton.GetComponent<UISprite>().width);
            Assert.Equal(197, popUp.LaterButton.GetComponent<UISprite>().width);
        }

        [Fact]
        public void ResourcesLoader_RefusesAPathOutsideResourcesOrAMissingFile()
        {
            // Needs no Start: the loader runs on a bare GameObject.
            var loader = new GameObject("Loader").AddComponent<ResourcesLoader>();
            loader.FullPath = "Assets/Images/picture.png";
            loader.UpdatePathForLoad();
            Assert.Equal(PathStatus.OutsideOfResources, loader.CurrentPathStatus);
            Assert.Equal("", loader.PathForLoading);

            var texture = loader.gameObject.AddComponent<UITexture>();
            loader.TargetTexture = texture;
            loader.PathForLoading = "Images/none";
            Printed();
            // Switching the component off and on makes it load; the missing file leaves
            // mainTexture null, and its printed error does not match the Exception pattern that
            // Dispose checks.
            loader.enabled = false;
            loader.enabled = true;
            Assert.Null(texture.mainTexture);
            Assert.StartsWith("Error: ResourcesLoader on Loader: Can not load Texture.", Printed());
        }
    }
}
