/*
 * Tests the library pieces on their own, without the game: JSON parsing, quadratic easing in every
 * mode, auto-reversing animations and DispatcherTimer. Animations are advanced by calling OnTick
 * directly. The timer is a component, so it is advanced by stepping the engine frame by frame
 * through Wait.
 */
using System;
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.Animations.EasingFunction;
using Assets.FenvilorLib.Unity3D.Timer;
using Boomlagoon.JSON;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The library's rules that the jobs rest on: JSON, easing, animations and timers.
    /// </summary>
    public class LibraryTests
    {
        /// <summary>
        /// Thirty frames per second, so Wait(15) covers half a second.
        /// </summary>
        private const float FrameTime = 1 / 30f;

        private static void Wait(int frames)
        {
            for (var i = 0; i < frames; i++)
                Engine.Step(FrameTime);
        }

        [Fact]
        public void Json_ParsesNestingEscapesAndNumbers_AndMalformedTextGivesNull()
        {
            // The text mixes nested objects, an array holding every kind of value, an exponent and
            // all the escapes, with spaces around it.
            var json = JSONObject.Parse(" {\"a\": {\"b\": [1, -1.5e2, true, null, {\"c\": \"x\"}]}, \"s\": \"q\\\"\\\\\\/\\n\\u00e9\"} ");
            var values = new List<JSONValue>(json.GetObject("a").GetArray("b"));
            Assert.Equal(1, values[0].Number);
            Assert.Equal(-150, values[1].Number);
            Assert.True(values[2].Boolean);
            Assert.Equal(JSONValueType.Null, values[3].Type);
            Assert.Equal("x", values[4].Obj.GetString("c"));
            Assert.Equal("q\"\\/\n\u00e9", json.GetString("s"));
            // Reading a key as the wrong kind, or reading a missing key, gives null rather than
            // throwing.
            Assert.Null(json.GetString("a"));
            Assert.Null(json.GetObject("missing"));
            Assert.Empty(JSONArray.Parse("[]"));

            // Each text is malformed in one way: empty, missing value, missing colon, unclosed
            // array, trailing text, unknown escape, misspelt literal, trailing comma. An array is
            // not accepted as an object either.
            foreach (var text in new[] { "", "{\"a\":}", "{\"a\" 1}", "[1,2", "{\"a\":1}x", "{\"a\":\"\\q\"}", "{\"a\":tru}", "{\"a\":1,}", "[1]" })
                Assert.Null(JSONObject.Parse(text));
            Assert.Null(JSONArray.Parse("{}"));
        }

        /// <summary>
        /// For the quadratic curve, EaseIn at 0.25 gives 0.25 squared, 0.0625. EaseOut mirrors it
        /// as 1 minus (0.75 squared), 0.4375. The in-out modes join two half curves at 0.5.
        /// </summary>
        [Theory]
        [InlineData(EasingMode.EaseIn, 0.0625f, 0.25f, 0.5625f)]
        [InlineData(EasingMode.EaseOut, 0.4375f, 0.75f, 0.9375f)]
        [InlineData(EasingMode.EaseInOut, 0.125f, 0.5f, 0.875f)]
        [InlineData(EasingMode.EaseOutIn, 0.375f, 0.5f, 0.625f)]
        public void Easing_EachModeRunsFromZeroToOneBendingTheCurveItsWay(EasingMode mode, float atQuarter, float atHalf, float atThreeQuarters)
        {
            var ease = new QuadraticEase { EasingMode = mode };
            Assert.Equal(0f, ease.FunctionAndMode(0), 5);
            Assert.Equal(atQuarter, ease.FunctionAndMode(0.25f), 5);
            Assert.Equal(atHalf, ease.FunctionAndMode(0.5f), 5);
            Assert.Equal(atThreeQuarters, ease.FunctionAndMode(0.75f), 5);
            Assert.Equal(1f, ease.FunctionAndMode(1), 5);
        }

        [Fact]
        public void AutoReverse_PlaysBackOnceOrForever()
        {
            foreach (var forever in new[] { false, true })
            {
                var animation = new DoubleAnimation { From = 0, To = 10, Duration = TimeSpan.FromSeconds(0.1), AutoReverse = true, RepeatForever = forever };
                var values = new List<object>();
                animation.Tick += values.Add;
                // Six ticks of 0.05 s cover three legs of 0.1 s each; the first four values go up
                // and then back down.
                animation.InitAnimation();
                for (var i = 0; i < 6; i++)
                    animation.OnTick(0.05f);

                Assert.Equal(new object[] { 5f, 10f, 5f, 0f }, values.GetRange(0, 4));
                // Only the looping animation is still enabled after going up and coming back.
                Assert.Equal(forever, animation.IsEnabled);
            }
        }

        [Fact]
        public void DispatcherTimer_TicksOnceOrEachIntervalUntilStopped()
        {
            Engine.Reset();
            foreach (var looped in new[] { false, true })
            {
                var timer = new GameObject("Timer").AddComponent<DispatcherTimer>();
                timer.Interval = TimeSpan.FromSeconds(0.25);
                timer.IsLooped = looped;
                var ticks = 0;
                timer.Tick += delegate { ticks++; };
                timer.Begin();

                // Six frames are 0.2 s, short of the 0.25 s interval. Fifteen more bring the total
                // to 0.7 s, enough for two ticks when looped but one otherwise.
                Wait(6);
                Assert.Equal(0, ticks);
                Wait(15);
                Assert.Equal(looped ? 2 : 1, ticks);
                // After Stop, further frames add no ticks.
                timer.Stop();
                Wait(15);
                Assert.Equal(looped ? 2 : 1, ticks);
            }
        }
    }
}
