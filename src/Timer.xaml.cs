/*
 * Implements one countdown timer control: a time picker holding the remaining time, a start/stop
 * button, a progress bar and an alarm panel. A one-second DispatcherTimer takes one second off the
 * picker per tick. The picker's ValueChanged handler tells those ticks apart from user edits,
 * which set the start time used by the progress bar and by the reset. Reaching zero plays a wave
 * resource through XNA, restores the start time and shows the alarm.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Coding4Fun.Phone.Controls.Toolkit;
using Coding4Fun.Phone.Controls;
using Microsoft.Phone.Controls;
using System.Windows.Threading;
using System.Windows.Resources;
using System.IO;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;

namespace KitchenTimer
{
	public partial class Timer : UserControl
	{

        DispatcherTimer dt = new DispatcherTimer();
        
		public Timer()
		{
            InitializeComponent();
                      
            Timer1.Value = new TimeSpan(0,5,0);        

            // Each tick removes exactly one second, and Timer1_ValueChanged relies on that step
            // size.
            dt.Interval = new TimeSpan(0,0,0,0,1000);

            dt.Tick += new EventHandler(dt_Tick);

            
        }

        void dt_Tick(object sender, EventArgs e)
        {
            // The countdown only finishes on a tick where the picker already reads zero, so a 0:02
            // start plays the alarm on the third tick.
            if(Timer1.Value > TimeSpan.Zero)
            {
                Timer1.Value = Timer1.Value.Value.Subtract(new TimeSpan(0, 0, 1));

                prgTime.Minimum = 0;
                // The bar spans from startTime down to zero; with a 5:00 start, Maximum is 300 and
                // the first tick sets Value to 299.
                prgTime.Maximum = startTime.TotalSeconds;
                prgTime.Value = Timer1.Value.Value.TotalSeconds;
                
            }
            else
            {
                PlaySound("coyoteSound.wav");
                // We are done.  
                dt.Stop();

                // Restoring startTime raises Timer1_ValueChanged with a step other than one
                // second, which reassigns the same startTime and turns the button black.
                Timer1.Value = startTime;

                cmdStartTimer1.Content = "Start";

                cmdStartTimer1.Background = new SolidColorBrush(Colors.Black);
                Alarm.Visibility = Visibility.Visible;

            }

        }

        private TimeSpan startTime;

        

		private void cmdStartTimer1_Click(object sender, RoutedEventArgs e)
		{
            Alarm.Visibility = Visibility.Collapsed;

            // Stopping leaves the remaining time in the picker, so the next Start resumes from
            // there.
            if(dt.IsEnabled == true)
            {
                cmdStartTimer1.Content = "Start";

                cmdStartTimer1.Background = new SolidColorBrush(Colors.Red);
                dt.Stop();
            }
            else
            {
                cmdStartTimer1.Content = "Stop";

                cmdStartTimer1.Background = new SolidColorBrush(Colors.Green);

                dt.Start();
            }

            
        }

        private void Timer1_ValueChanged(object sender, ValueChangedEventArgs<TimeSpan> e)
        {
            // A drop of exactly one second counts as a tick. Any other change counts as a new
            // start time; for example, 5:00 to 3:00 sets startTime to 3:00.
            if(e.OldValue.Value.Subtract(e.NewValue.Value).TotalSeconds != 1)
            {
                startTime = Timer1.Value.Value;
                cmdStartTimer1.Content = "Start";

                cmdStartTimer1.Background = new SolidColorBrush(Colors.Black);
            }
        }

        private void PlaySound(string soundFile)
        {
            // get a stream for the sound file.
            Stream stream = Application.GetResourceStream(new Uri(soundFile, System.UriKind.Relative)).Stream;
            if (stream != null)
            {
                // create a sound effect instance from the stream.
                Microsoft.Xna.Framework.Audio.SoundEffect sound = Microsoft.Xna.Framework.Audio.SoundEffect.FromStream(stream);
                // The stream is closed once FromStream has read it. FrameworkDispatcher.Update
                // runs before Play because XNA audio needs it outside an XNA game loop.
                stream.Dispose();
                // ensure that the XNA framework is initialized.
                FrameworkDispatcher.Update();
                // play the sound.
                sound.Play();
            }
        }

        private void Alarm_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            Alarm.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Finishing a gesture on the picker halts any running countdown and resets the button.
        /// </summary>
        private void Timer1_ManipulationCompleted(object sender, System.Windows.Input.ManipulationCompletedEventArgs e)
        {
            // Code to clear Start button and stop countdown
            dt.Stop();

            cmdStartTimer1.Content = "Start";

            cmdStartTimer1.Background = new SolidColorBrush(Colors.Black);
        }

        
    }
}
