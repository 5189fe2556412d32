// Plain stand-in for the runtime's XAML reader: fills a component from its embedded page, skipping
// what a plain stand-in has no use for (resources, styles, layout, attached properties).
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class XamlReader
    {
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        public static string ClassOf(Stream page) => (string)XElement.Load(page).Attribute(X + "Class");

        public static void Load(object component, string page)
        {
            Fill(component, XElement.Load(component.GetType().Assembly.GetManifestResourceStream(page)), component);
        }

        static void Fill(object target, XElement element, object component)
        {
            Type type = target.GetType();
            foreach (XAttribute a in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                EventInfo e = type.GetEvent(a.Name.LocalName);
                PropertyInfo p = type.GetProperty(a.Name.LocalName);
                if (a.Name == X + "Name")
                {
                    ((FrameworkElement)target).Name = a.Value;
                    component.GetType().GetField(a.Value, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(component, target);
                }
                else if (a.Name.Namespace != XNamespace.None || a.Value.StartsWith("{"))
                    continue;
                else if (e != null)
                    e.AddEventHandler(target, Delegate.CreateDelegate(e.EventHandlerType, component, a.Value));
                else if (p != null)
                    p.SetValue(target, Parse(p.PropertyType, a.Value));
            }
            foreach (XElement c in element.Elements())
            {
                int dot = c.Name.LocalName.IndexOf('.');
                if (dot < 0)
                {
                    object child = Create(c, component);
                    object list = (type.GetProperty("Children") ?? type.GetProperty("Buttons"))?.GetValue(target);
                    if (list != null)
                        ((IList)list).Add(child);
                    else
                        type.GetProperty("Content").SetValue(target, child);
                }
                else if (type.GetProperty(c.Name.LocalName.Substring(dot + 1)) is PropertyInfo p)
                {
                    foreach (XElement v in c.Elements())
                    {
                        if (p.CanWrite)
                            p.SetValue(target, Create(v, component));
                        else
                            ((IList)p.GetValue(target)).Add(Create(v, component));
                    }
                }
            }
        }

        static object Create(XElement element, object component)
        {
            string ns = element.Name.NamespaceName;
            // Elements without a clr-namespace are looked up only in System.Windows.Controls here;
            // the runtime maps the default XAML namespace to more namespaces, such as
            // System.Windows.Shapes.
            string name = (ns.StartsWith("clr-namespace:") ? ns.Split(':', ';')[1] : "System.Windows.Controls") + "." + element.Name.LocalName;
            object created = Activator.CreateInstance(typeof(XamlReader).Assembly.GetType(name) ?? component.GetType().Assembly.GetType(name));
            Fill(created, element, component);
            return created;
        }

        static object Parse(Type type, string text)
        {
            if (type.IsEnum)
                return Enum.Parse(type, text);
            if (type == typeof(Uri))
                return new Uri(text, UriKind.RelativeOrAbsolute);
            // A brush is read only from a color name here; the runtime also reads hexadecimal
            // color values.
            if (type == typeof(Brush))
                return new SolidColorBrush((Color)typeof(Colors).GetProperty(text).GetValue(null));
            if (type == typeof(object))
                return text;
            return Convert.ChangeType(text, type, Globalization.CultureInfo.InvariantCulture);
        }
    }
}
