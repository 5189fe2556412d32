// Plain stand-in for the phone's Silverlight runtime (System.Windows.*): only what the app uses, plus
// the device's side (Raise... methods and DispatcherTimer.Elapse) for the stand-in phone and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Resources;

namespace System.Windows
{
    public class Application
    {
        public static Application Current { get; private set; }
        public Host Host { get; } = new Host();
        public UIElement RootVisual { get; set; }
        public IList ApplicationLifetimeObjects { get; } = new List<object>();
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public Application()
        {
            Current = this;
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            // Only the URI's last segment names the resource here; the runtime also reads the
            // assembly and folder parts of a component URI.
            XamlReader.Load(component, resourceLocator.OriginalString.Split('/').Last());
        }

        // The build output folder stands for the app's package.
        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            string path = Path.Combine(AppContext.BaseDirectory, uriResource.OriginalString.TrimStart('/'));
            return File.Exists(path) ? new StreamResourceInfo(new MemoryStream(File.ReadAllBytes(path))) : null;
        }

        // Returns whether a handler marked the exception handled.
        public bool RaiseUnhandledException()
        {
            ApplicationUnhandledExceptionEventArgs e = new ApplicationUnhandledExceptionEventArgs();
            UnhandledException?.Invoke(this, e);
            return e.Handled;
        }
    }

    public class Host
    {
        public Settings Settings { get; } = new Settings();
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }

    public class RoutedEventArgs : EventArgs { }

    public enum Visibility { Visible, Collapsed }

    public class UIElement
    {
        public Visibility Visibility { get; set; }
        public event EventHandler<GestureEventArgs> Tap;
        public event EventHandler<ManipulationCompletedEventArgs> ManipulationCompleted;

        /// <summary>
        /// Only this element's own Tap handlers run; on the phone Tap is a routed event that also
        /// reaches the element's parents.
        /// </summary>
        public void RaiseTap() => Tap?.Invoke(this, new GestureEventArgs());
        public void RaiseManipulationCompleted() => ManipulationCompleted?.Invoke(this, new ManipulationCompletedEventArgs());
    }

    public class FrameworkElement : UIElement
    {
        public string Name { get; set; }
        public event EventHandler<RoutedEventArgs> Unloaded;

        public void RaiseUnloaded() => Unloaded?.Invoke(this, new RoutedEventArgs());
    }
}

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
        public Brush Background { get; set; }
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class UserControl : ContentControl { }
    public class ScrollViewer : ContentControl { }

    public class Button : ContentControl
    {
        public event EventHandler<RoutedEventArgs> Click;

        public void RaiseClick() => Click?.Invoke(this, new RoutedEventArgs());
    }

    public class Panel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
    }

    public class Grid : Panel { }
    public class StackPanel : Panel { }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class Image : FrameworkElement
    {
        public Uri Source { get; set; }
    }

    public class ProgressBar : Control
    {
        public double Minimum { get; set; }
        public double Maximum { get; set; }
        /// <summary>
        /// Value is not kept between Minimum and Maximum here, as the real ProgressBar keeps it.
        /// </summary>
        public double Value { get; set; }
    }
}

namespace System.Windows.Media
{
    public record struct Color(byte A, byte R, byte G, byte B);

    /// <summary>
    /// Only three colors are defined here; the real Colors class has many more.
    /// </summary>
    public static class Colors
    {
        public static Color Black => new Color(255, 0, 0, 0);
        public static Color Red => new Color(255, 255, 0, 0);
        public static Color Green => new Color(255, 0, 128, 0);
    }

    public class Brush { }

    public class SolidColorBrush : Brush
    {
        public Color Color { get; }

        public SolidColorBrush(Color color)
        {
            Color = color;
        }
    }
}

namespace System.Windows.Input
{
    public class GestureEventArgs : EventArgs { }
    public class ManipulationCompletedEventArgs : EventArgs { }
}

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs { }
    public class NavigationFailedEventArgs : EventArgs { }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
        public Stream Stream { get; }

        public StreamResourceInfo(Stream stream)
        {
            Stream = stream;
        }
    }
}

namespace System.Windows.Threading
{
    // One clock for all timers: Elapse lets time pass and raises each running timer's Tick as it falls due.
    public class DispatcherTimer
    {
        static readonly List<DispatcherTimer> running = new List<DispatcherTimer>();
        static TimeSpan now;
        TimeSpan due;

        public TimeSpan Interval { get; set; }
        public bool IsEnabled => running.Contains(this);
        public event EventHandler Tick;

        public void Start()
        {
            due = now + Interval;
            if (!IsEnabled)
                running.Add(this);
        }

        public void Stop()
        {
            running.Remove(this);
        }

        /// <summary>
        /// No time passes between calls: unlike the phone's timer, which follows the wall clock, a
        /// started timer here waits until something calls Elapse.
        /// </summary>
        public static void Elapse(TimeSpan time)
        {
            TimeSpan end = now + time;
            DispatcherTimer next;
            while ((next = running.Where(t => t.due <= end).OrderBy(t => t.due).FirstOrDefault()) != null)
            {
                now = next.due;
                next.due += next.Interval;
                next.Tick?.Invoke(next, EventArgs.Empty);
            }
            now = end;
        }
    }
}
