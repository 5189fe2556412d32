// The stand-in phone: starts the app from its manifests as the phone does, shows the screen as text
// and takes the user's touches typed on standard input, one a line.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml.Linq;
using Coding4Fun.Phone.Controls.Toolkit;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Emulator
{
    class Program
    {
        static PhoneApplicationPage page;

        static void Main()
        {
            XElement entry = XElement.Load(AppContext.BaseDirectory + "Properties/AppManifest.xml");
            XElement task = XElement.Load(AppContext.BaseDirectory + "Properties/WMAppManifest.xml").Descendants().First(e => e.Name.LocalName == "DefaultTask");
            for (string line = ""; ; line = Console.ReadLine()?.Trim() ?? "back")
            {
                // An exception from the app goes to its UnhandledException; where that leaves it unhandled, the app ends.
                try
                {
                    if (page == null)
                    {
                        object app = Activator.CreateInstance(Assembly.Load((string)entry.Attribute("EntryPointAssembly")).GetType((string)entry.Attribute("EntryPointType")));
                        PhoneApplicationService.Current.RaiseLaunching();
                        PhoneApplicationFrame frame = (PhoneApplicationFrame)app.GetType().GetProperty("RootFrame").GetValue(app);
                        frame.Navigate(new Uri("/" + (string)task.Attribute("NavigationPage"), UriKind.Relative));
                        page = (PhoneApplicationPage)frame.Content;
                    }
                    else if (line == "back")
                    {
                        page.RaiseUnloaded();
                        PhoneApplicationService.Current.RaiseClosing();
                        return;
                    }
                    else
                        Console.Write(Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)));
                    Show();
                }
                catch (Exception) when (Application.Current.RaiseUnhandledException())
                {
                }
            }
        }

        static string Command(string[] words)
        {
            int n = words.Length > 2 && int.TryParse(words[2], out int given) ? given : 0;
            int indexWords = n > 0 ? 1 : 0;
            UIElement element = words.Length > 1 ? Elements(page).OfType<FrameworkElement>().Where(e => e.Name == words[1]).ElementAtOrDefault(n - indexWords) : null;
            ApplicationBarIconButton button = page.ApplicationBar.Buttons.FirstOrDefault(b => words.Length > 1 && b.Text == words[1]);
            if (words.Length == 2 && words[0] == "wait" && double.TryParse(words[1], out double seconds))
                DispatcherTimer.Elapse(TimeSpan.FromSeconds(seconds));
            else if (words.Length == indexWords + 2 && words[0] == "tap" && (button != null || element != null))
            {
                if (button != null)
                    button.RaiseClick();
                else if (element is Button b)
                    b.RaiseClick();
                else
                    element.RaiseTap();
            }
            else if (words.Length == indexWords + 3 && words[0] == "pick" && element is TimeSpanPicker picker && TimeSpan.TryParse(words[^1], out TimeSpan time))
            {
                picker.RaiseManipulationCompleted();
                picker.Value = time;
            }
            else
                return "unknown here: tap NAME [N], pick NAME [N] H:MM:SS, wait SECONDS or back\n";
            return "";
        }

        static IEnumerable<UIElement> Elements(UIElement element)
        {
            IEnumerable<UIElement> children = element is Panel panel ? panel.Children
                : element is ContentControl control && control.Content is UIElement content ? new[] { content } : new UIElement[0];
            return children.SelectMany(Elements).Prepend(element);
        }

        static void Show()
        {
            Console.WriteLine(string.Concat(Elements(page).Select(e => e switch
            {
                UserControl => "\n",
                TextBlock t => t.Text,
                TimeSpanPicker p => p.Name + " " + p.Value?.ToString(@"h\:mm\:ss"),
                Button b => " | " + b.Name + " " + b.Content + " " + typeof(Colors).GetProperties().First(c => c.GetValue(null).Equals(((SolidColorBrush)b.Background).Color)).Name,
                ProgressBar p => " | " + p.Name + " " + p.Value + " of " + p.Maximum,
                Image i when i.Visibility == Visibility.Visible => " | " + i.Name + " " + i.Source,
                _ => ""
            })).Trim() + "\n" + string.Join(" ", page.ApplicationBar.Buttons.Select(b => "[" + b.Text + "]")) + "\n");
        }
    }
}
