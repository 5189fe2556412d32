/*
 * Exercises the kitchen timer app on the stubbed phone without the emulator: each test builds a
 * new App, navigates its frame to MainPage and acts on controls through the stubs' Raise methods
 * in place of touches. Time moves only when a test calls Wait, so countdown, pause and alarm
 * checks come out exact to the second.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Phone.Shell;
using Xunit;

// The tests share the stand-in's one clock and Application.Current.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace KitchenTimer.Tests
{
    public class JobTests
    {
        // Creates App as the phone does and opens its first page.
        static MainPage Launch()
        {
            App app = new App();
            app.RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
            return (MainPage)app.RootFrame.Content;
        }

        /// <summary>
        /// A background that is not a SolidColorBrush ends the test with a cast exception rather
        /// than an assert failure.
        /// </summary>
        static void AssertButton(Timer timer, string content, Color color)
        {
            Assert.Equal(content, timer.cmdStartTimer1.Content);
            Assert.Equal(color, ((SolidColorBrush)timer.cmdStartTimer1.Background).Color);
        }

        /// <summary>
        /// Elapse runs every Tick falling due within the span before it returns, so asserts right
        /// after see the effect.
        /// </summary>
        static void Wait(int seconds) => DispatcherTimer.Elapse(TimeSpan.FromSeconds(seconds));

        [Fact]
        public void LaunchShowsOneTimerAtFiveMinutes()
        {
            Timer timer = (Timer)Assert.Single(Launch().TimerContainer.Children);
            Assert.Equal(TimeSpan.FromMinutes(5), timer.Timer1.Value);
            AssertButton(timer, "Start", Colors.Black);
            Assert.Equal(IdleDetectionMode.Disabled, PhoneApplicationService.Current.ApplicationIdleDetectionMode);
        }

        [Fact]
        public void AddButtonAddsTimersUpToEight()
        {
            MainPage page = Launch();
            // Starting from the one timer shown at launch, eight clicks would give nine timers
            // without a cap, so expecting 8 means the last click must add nothing.
            for (int i = 0; i < 8; i++)
                page.ApplicationBar.Buttons[0].RaiseClick();
            Assert.Equal(8, page.TimerContainer.Children.Count);
            Assert.Equal(TimeSpan.FromMinutes(5), ((Timer)page.TimerContainer.Children[7]).Timer1.Value);
        }

        [Fact]
        public void StartCountsDownAndSecondPressPauses()
        {
            Timer timer = (Timer)Launch().TimerContainer.Children[0];
            timer.cmdStartTimer1.RaiseClick();
            AssertButton(timer, "Stop", Colors.Green);
            Wait(2);
            // Five minutes is 300 s, so 2 s later the picker should read 4:58 and the bar 298 of
            // 300, the bar tracking the seconds left.
            Assert.Equal((new TimeSpan(0, 4, 58), 298, 300), (timer.Timer1.Value, timer.prgTime.Value, timer.prgTime.Maximum));
            timer.cmdStartTimer1.RaiseClick();
            AssertButton(timer, "Start", Colors.Red);
            Wait(5);
            timer.cmdStartTimer1.RaiseClick();
            Wait(1);
            // The 5 s spent paused must not count: only the 1 s after resuming takes 4:58 to 4:57.
            Assert.Equal(new TimeSpan(0, 4, 57), timer.Timer1.Value);
        }

        [Fact]
        public void AlarmPlaysAfterZeroAndTapHidesIt()
        {
            Timer timer = (Timer)Launch().TimerContainer.Children[0];
            timer.Timer1.Value = TimeSpan.FromSeconds(2);
            timer.cmdStartTimer1.RaiseClick();
            TextWriter console = Console.Out;
            StringWriter speaker = new StringWriter();
            // The stub's SoundEffect.Play writes a "(speaker)" line to Console.Out, so capturing
            // it shows whether the alarm sounded.
            Console.SetOut(speaker);
            Wait(2);
            // Reaching zero after 2 s sounds nothing yet; the alarm is expected one second later.
            Assert.Equal("", speaker.ToString());
            Wait(1);
            Console.SetOut(console);
            Assert.StartsWith("(speaker)", speaker.ToString());
            Assert.Equal(TimeSpan.FromSeconds(2), timer.Timer1.Value);
            AssertButton(timer, "Start", Colors.Black);
            Assert.Equal(Visibility.Visible, timer.Alarm.Visibility);
            timer.Alarm.RaiseTap();
            Assert.Equal(Visibility.Collapsed, timer.Alarm.Visibility);
        }

        [Fact]
        public void TouchingPickerStopsAndChosenTimeBecomesStartTime()
        {
            Timer timer = (Timer)Launch().TimerContainer.Children[0];
            timer.cmdStartTimer1.RaiseClick();
            timer.Timer1.RaiseManipulationCompleted();
            // Touching a running timer's picker should stop it outright: Black, not the Red of a
            // pause, and no countdown in the next second.
            AssertButton(timer, "Start", Colors.Black);
            Wait(1);
            Assert.Equal(TimeSpan.FromMinutes(5), timer.Timer1.Value);
            timer.Timer1.Value = TimeSpan.FromMinutes(2);
            timer.cmdStartTimer1.RaiseClick();
            Wait(1);
            Assert.Equal(120, timer.prgTime.Maximum);
        }

        [Fact]
        public void LeavingPageEnablesIdleDetection()
        {
            // Unloaded stands in for leaving the page; idle detection should go back to Enabled,
            // the reverse of the launch check.
            Launch().RaiseUnloaded();
            Assert.Equal(IdleDetectionMode.Enabled, PhoneApplicationService.Current.ApplicationIdleDetectionMode);
        }
    }
}
