// Stands in for the Windows Phone 8 platform's XAML parser: builds the element tree of a component
// from the XAML carried at its component path. Elements of the platform's and the app's types,
// x:Name, plain attribute values, {Binding Path} read once from the DataContext, events wired to
// the component's methods by name, item templates and attached context menus; resources and
// layout attributes are left out.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class XamlLoader
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        private static readonly string[] PresentationNamespaces = { "System.Windows.Controls", "System.Windows", "System.Windows.Media.Imaging" };

        internal static void Load(object component, Uri resourceLocator)
        {
            // "/Assembly;component/path.xaml"
            string[] parts = resourceLocator.OriginalString.TrimStart('/').Split(new[] { ";component/" }, 2, StringSplitOptions.None);
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == parts[0]) ?? Assembly.Load(parts[0]);
            Stream stream = assembly.GetManifestResourceStream(parts[1]);
            if (stream == null)
            {
                throw new IOException("Cannot locate resource '" + parts[1] + "'.");
            }
            XElement root;
            using (stream)
            {
                root = XElement.Load(stream);
            }
            Dictionary<string, object> scope = new Dictionary<string, object>();
            FrameworkElement element = component as FrameworkElement;
            Apply(component, scope, component, root, element == null ? null : element.DataContext);
            if (element != null) element.NameScope = scope;
        }

        /// <summary>Reads a property path such as "Name" or "Items.Count" from an object.</summary>
        internal static object Eval(object source, string path)
        {
            foreach (string name in path.Split('.'))
            {
                if (source == null) return null;
                PropertyInfo property = source.GetType().GetProperty(name);
                source = property == null ? null : property.GetValue(source);
            }
            return source;
        }

        private static object Create(object component, Dictionary<string, object> scope, XElement e, object dataContext)
        {
            if (e.Name.LocalName == "DataTemplate")
            {
                XElement body = e.Elements().First();
                return new DataTemplate(item =>
                {
                    Dictionary<string, object> own = new Dictionary<string, object>();
                    FrameworkElement built = (FrameworkElement)Create(component, own, body, item);
                    built.DataContext = item;
                    built.NameScope = own;
                    return built;
                });
            }
            object created = Activator.CreateInstance(ResolveType(e.Name));
            Apply(component, scope, created, e, dataContext);
            return created;
        }

        private static void Apply(object component, Dictionary<string, object> scope, object target, XElement e, object dataContext)
        {
            foreach (XAttribute attribute in e.Attributes())
            {
                if (attribute.IsNamespaceDeclaration) continue;
                if (attribute.Name == X + "Name")
                {
                    scope[attribute.Value] = target;
                    if (target is FrameworkElement) ((FrameworkElement)target).Name = attribute.Value;
                }
                else if (attribute.Name.Namespace == XNamespace.None && !attribute.Name.LocalName.Contains("."))
                {
                    SetMember(component, target, attribute.Name.LocalName, attribute.Value, dataContext);
                }
            }
            foreach (XElement child in e.Elements())
            {
                if (child.Name.LocalName.Contains("."))
                {
                    SetPropertyElement(component, scope, target, child, dataContext);
                }
                else
                {
                    ((IAddChild)target).AddChild(Create(component, scope, child, dataContext));
                }
            }
            if (!e.HasElements && !string.IsNullOrWhiteSpace(e.Value) && target is IAddChild)
            {
                ((IAddChild)target).AddChild(e.Value.Trim());
            }
        }

        private static void SetMember(object component, object target, string name, string value, object dataContext)
        {
            EventInfo ev = target.GetType().GetEvent(name);
            if (ev != null)
            {
                ev.AddEventHandler(target, Delegate.CreateDelegate(ev.EventHandlerType, component, value));
                return;
            }
            PropertyInfo property = target.GetType().GetProperty(name);
            // Attributes that name no event and no writable property are skipped silently, where
            // the platform parser fails on them.
            if (property == null || !property.CanWrite) return;
            object converted;
            if (value.StartsWith("{Binding"))
            {
                string path = value.Substring(8).TrimEnd('}').Trim();
                if (path.StartsWith("Path=")) path = path.Substring(5);
                // Only the text before the first comma is taken as the path, so Converter, Mode
                // and any other binding setting are ignored, where the platform applies them; a
                // bare {Binding} gives the DataContext itself. For example, {Binding Path=Name,
                // Converter={StaticResource c}} loses both closing braces to TrimEnd, drops
                // "Path=", and reads Name.
                converted = path.Length == 0 ? dataContext : Eval(dataContext, path.Split(',')[0].Trim());
                if (converted != null && property.PropertyType == typeof(string)) converted = converted.ToString();
            }
            else if (value.StartsWith("{"))
            {
                // Any other markup extension, such as {StaticResource} or {x:Null}, leaves the
                // property unset here, while the platform resolves it.
                return;
            }
            else if (!TryConvert(value, property.PropertyType, out converted))
            {
                return;
            }
            property.SetValue(target, converted);
        }

        private static bool TryConvert(string value, Type type, out object converted)
        {
            Type plain = Nullable.GetUnderlyingType(type) ?? type;
            converted = null;
            if (plain == typeof(string) || plain == typeof(object)) converted = value;
            else if (plain.IsEnum) converted = Enum.Parse(plain, value);
            else if (plain == typeof(Uri)) converted = new Uri(value, UriKind.RelativeOrAbsolute);
            else if (plain.IsPrimitive) converted = Convert.ChangeType(value, plain, CultureInfo.InvariantCulture);
            // Types outside these cases, such as brushes or thicknesses, give false and the
            // attribute is dropped, where the platform converts them with its type converters.
            return converted != null;
        }

        /// <summary>
        /// &lt;Owner.Property&gt;: the element's own property (set, or added to when it is a list),
        /// or an attached one through Owner.SetProperty; anything else is layout and left out.
        /// </summary>
        private static void SetPropertyElement(object component, Dictionary<string, object> scope, object target, XElement e, object dataContext)
        {
            string[] parts = e.Name.LocalName.Split('.');
            PropertyInfo property = target.GetType().GetProperty(parts[1]);
            Type owner = ResolveType(e.Name.Namespace + parts[0], false);
            MethodInfo setter = owner == null ? null : owner.GetMethod("Set" + parts[1]);
            if (property == null && setter == null) return;
            List<object> values = e.Elements().Select(c => Create(component, scope, c, dataContext)).ToList();
            if (property == null)
            {
                setter.Invoke(null, new[] { target, values[0] });
            }
            else if (property.CanWrite && values.Count == 1 && property.PropertyType.IsInstanceOfType(values[0]))
            {
                property.SetValue(target, values[0]);
            }
            else
            {
                IList list = (IList)property.GetValue(target);
                foreach (object value in values) list.Add(value);
            }
        }

        private static Type ResolveType(XName name)
        {
            return ResolveType(name, true);
        }

        private static Type ResolveType(XName name, bool required)
        {
            string ns = name.NamespaceName;
            IEnumerable<string> candidates;
            if (ns.StartsWith("clr-namespace:"))
            {
                candidates = new[] { ns.Substring(14).Split(';')[0] };
            }
            else
            {
                candidates = PresentationNamespaces;
            }
            foreach (string clr in candidates)
            {
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type type = assembly.GetType(clr + "." + name.LocalName);
                    if (type != null) return type;
                }
            }
            if (required) throw new InvalidOperationException("The type '" + name.LocalName + "' was not found.");
            return null;
        }
    }
}
