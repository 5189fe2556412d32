using System;
using System.Linq;
using Microsoft.Phone.Shell;
using Xunit;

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

        [Fact]
        public void LaunchShowsOneTimerAtFiveMinutes()
        {
            MainPage page = Launch();
            Timer timer = Assert.Single(page.TimerContainer.Children.Cast<Timer>());
            Assert.Equal(TimeSpan.FromMinutes(5), timer.Timer1.Value);
            Assert.Equal("Start", timer.cmdStartTimer1.Content);
            Assert.Equal(IdleDetectionMode.Disabled, PhoneApplicationService.Current.ApplicationIdleDetectionMode);
        }
    }
}
