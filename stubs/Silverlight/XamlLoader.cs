// Stand-in for Silverlight's XAML parser behind Application.LoadComponent: reads a part's XAML
// from the resource that the component URI names, sets the component's properties, builds its
// children, registers x:Name for FindName and hooks event attributes to the component's methods.
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class XamlLoader
    {
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        public static void Load(object component, Uri uri)
        {
            // "/Assembly;component/Path.xaml"
            string text = uri.OriginalString.TrimStart('/');
            int split = text.IndexOf(";component/", StringComparison.Ordinal);
            string assemblyName = text.Substring(0, split);
            string path = text.Substring(split + ";component/".Length);
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().First(a => a.GetName().Name == assemblyName);
            using (Stream stream = assembly.GetManifestResourceStream(path))
            {
                if (stream == null) throw new IOException("No XAML resource " + path + " in " + assemblyName);
                XElement root = XElement.Load(stream);
                Apply(component, root, component);
            }
        }

        private static void Apply(object target, XElement element, object component)
        {
            foreach (XAttribute attribute in element.Attributes())
            {
                if (attribute.IsNamespaceDeclaration) continue;
                if (attribute.Name.Namespace == X)
                {
                    if (attribute.Name.LocalName == "Name") Name(target, attribute.Value, component);
                    continue;
                }
                string name = attribute.Name.LocalName;
                int dot = name.IndexOf('.');
                if (dot > 0)
                {
                    // An attached property such as Grid.Row.
                    MethodInfo setter = FindType(name.Substring(0, dot)).GetMethod("Set" + name.Substring(dot + 1));
                    Type valueType = setter.GetParameters()[1].ParameterType;
                    setter.Invoke(null, new[] { target, Convert(attribute.Value, valueType) });
                    continue;
                }
                EventInfo ev = target.GetType().GetEvent(name);
                if (ev != null)
                {
                    MethodInfo handler = component.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    ev.AddEventHandler(target, Delegate.CreateDelegate(ev.EventHandlerType, component, handler));
                    continue;
                }
                if (name == "Name")
                {
                    Name(target, attribute.Value, component);
                    continue;
                }
                PropertyInfo property = target.GetType().GetProperty(name);
                property.SetValue(target, Convert(attribute.Value, property.PropertyType), null);
            }

            foreach (XElement child in element.Elements())
            {
                string local = child.Name.LocalName;
                int dot = local.IndexOf('.');
                if (dot > 0)
                {
                    // A property element such as Grid.RowDefinitions: its children fill the collection.
                    PropertyInfo property = target.GetType().GetProperty(local.Substring(dot + 1));
                    object value = property != null ? property.GetValue(target, null) : null;
                    foreach (XElement item in child.Elements())
                    {
                        ((IList)value).Add(Create(item, component));
                    }
                    continue;
                }
                object created = Create(child, component);
                // Picks Content if the type has such a property and otherwise Children, where
                // Silverlight uses the type's declared content property.
                PropertyInfo content = target.GetType().GetProperty("Content");
                if (content != null) content.SetValue(target, created, null);
                else ((IList)target.GetType().GetProperty("Children").GetValue(target, null)).Add(created);
            }
        }

        private static object Create(XElement element, object component)
        {
            object created = Activator.CreateInstance(FindType(element.Name.LocalName));
            Apply(created, element, component);
            return created;
        }

        private static void Name(object target, string name, object component)
        {
            var element = target as FrameworkElement;
            if (element != null) element.Name = name;
            var scope = component as FrameworkElement;
            if (scope != null) scope.Names[name] = target;
        }

        private static Type FindType(string name)
        {
            Assembly here = typeof(XamlLoader).Assembly;
            // Looks up element types only by local name in the stub's own System.Windows.Controls
            // and System.Windows namespaces, ignoring XML namespaces, whereas Silverlight maps
            // each element through its xmlns.
            Type type = here.GetType("System.Windows.Controls." + name) ?? here.GetType("System.Windows." + name);
            if (type == null) throw new NotSupportedException("No element type " + name);
            return type;
        }

        private static object Convert(string text, Type type)
        {
            if (type == typeof(Brush))
            {
                // Accepts only a name that Colors defines here, Red or White; Silverlight's parser
                // also takes other named colours and hex values.
                PropertyInfo color = typeof(Colors).GetProperty(text);
                return new SolidColorBrush((Color)color.GetValue(null, null));
            }
            if (type == typeof(double) && text == "Auto") return double.NaN;
            if (type.IsEnum) return Enum.Parse(type, text);
            if (type == typeof(object)) return text;
            return TypeDescriptor.GetConverter(type).ConvertFromString(null, CultureInfo.InvariantCulture, text);
        }
    }
}
