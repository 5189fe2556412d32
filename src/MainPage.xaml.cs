/*
 * Hosts a set of countdown Timer controls, starting with one and adding another on each app bar
 * button click, up to eight. On construction it turns application idle detection off so the page
 * keeps running under the lock screen, and it tries to turn it back on when the page unloads. Both
 * attempts ignore an InvalidOperationException from the phone service.
 */
using System;
using System.Windows;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
namespace KitchenTimer
{
    public partial class MainPage : PhoneApplicationPage
    {
        App app = Application.Current as App;

        // Constructor
        public MainPage()
        {
            InitializeComponent();
            TryDisableApplicationIdleDetection();

            TimerContainer.Children.Add(new Timer());
            

            
        }

        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            // With eight timers already shown, a click adds nothing.
            if(TimerContainer.Children.Count < 8)
            {
                TimerContainer.Children.Add(new Timer());

            }
        }

        public void TryDisableApplicationIdleDetection()
        {
            try
            {
                // Records whether detection was on before this page turned it off.
                didEnable = PhoneApplicationService.Current.ApplicationIdleDetectionMode == IdleDetectionMode.Enabled;
                PhoneApplicationService.Current.ApplicationIdleDetectionMode = IdleDetectionMode.Disabled;
            }
            catch (InvalidOperationException)
            {
            }
        }

        public void TryReenableApplicationIdleDetection()
        {
            try
            {
                PhoneApplicationService.Current.ApplicationIdleDetectionMode = IdleDetectionMode.Enabled;
                didEnable = true;
            }
            catch (InvalidOperationException)
            {
            }
        }

        private bool didEnable;

        private void PhoneApplicationPage_Unloaded(object sender, RoutedEventArgs e)
        {
            TryReenableApplicationIdleDetection();
        }
    }
}
