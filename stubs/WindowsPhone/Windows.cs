// Stands in for the Windows Phone 8 platform (System.Windows): a plain, headless element tree with
// no rendering, holding only the types and members the app uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Resources;
using System.Windows.Threading;

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }

    public enum TextWrapping { NoWrap, Wrap }

    public enum MessageBoxButton { OK, OKCancel }

    public enum MessageBoxResult { None, OK, Cancel }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs : EventArgs
    {
    }

    public sealed class DependencyProperty
    {
        internal DependencyProperty()
        {
        }
    }

    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        public Dispatcher Dispatcher
        {
            get { return Deployment.Current.Dispatcher; }
        }

        /// <summary>
        /// An unset property gives null in this stub, where the platform gives the default value
        /// registered for the property. SetValue here only stores the value and runs no
        /// property-changed callbacks, unlike the platform.
        /// </summary>
        public object GetValue(DependencyProperty dp)
        {
            object value;
            return values.TryGetValue(dp, out value) ? value : null;
        }

        public void SetValue(DependencyProperty dp, object value)
        {
            values[dp] = value;
        }
    }

    /// <summary>Takes the children written inside an element in XAML.</summary>
    internal interface IAddChild
    {
        void AddChild(object child);
    }

    public class UIElement : DependencyObject
    {
        private static readonly UIElement[] none = new UIElement[0];

        public Visibility Visibility { get; set; }

        public event EventHandler<GestureEventArgs> Tap;

        public event RoutedEventHandler GotFocus;

        public event RoutedEventHandler LostFocus;

        internal virtual IList<UIElement> VisualChildren
        {
            get { return none; }
        }

        internal void RaiseTap(GestureEventArgs e)
        {
            if (Tap != null) Tap(this, e);
        }

        internal void RaiseGotFocus()
        {
            if (GotFocus != null) GotFocus(this, new RoutedEventArgs());
        }

        internal void RaiseLostFocus()
        {
            if (LostFocus != null) LostFocus(this, new RoutedEventArgs());
        }
    }

    public class FrameworkElement : UIElement
    {
        private object dataContext;
        private bool hasDataContext;

        public string Name { get; set; }

        public object Tag { get; set; }

        public DependencyObject Parent { get; internal set; }

        /// <summary>Inherited from the parent unless set on the element itself.</summary>
        public object DataContext
        {
            get
            {
                if (hasDataContext) return dataContext;
                FrameworkElement parent = InheritanceParent;
                return parent == null ? null : parent.DataContext;
            }
            set
            {
                dataContext = value;
                hasDataContext = true;
            }
        }

        internal virtual FrameworkElement InheritanceParent
        {
            get { return Parent as FrameworkElement; }
        }

        /// <summary>Names of the XAML this element is the root of.</summary>
        internal Dictionary<string, object> NameScope;

        public event RoutedEventHandler Loaded;

        public object FindName(string name)
        {
            for (FrameworkElement e = this; e != null; e = e.Parent as FrameworkElement)
            {
                if (e.NameScope != null)
                {
                    object found;
                    return name != null && e.NameScope.TryGetValue(name, out found) ? found : null;
                }
            }
            return null;
        }

        internal void RaiseLoaded()
        {
            if (Loaded != null) Loaded(this, new RoutedEventArgs());
        }

        internal static void Adopt(UIElement child, DependencyObject parent)
        {
            FrameworkElement element = child as FrameworkElement;
            if (element != null) element.Parent = parent;
        }
    }

    /// <summary>An item template: the XAML it was written as, built anew for each item.</summary>
    public sealed class DataTemplate
    {
        private readonly Func<object, UIElement> build;

        internal DataTemplate(Func<object, UIElement> build)
        {
            this.build = build;
        }

        internal UIElement Build(object item)
        {
            return build(item);
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex)
        {
            ExceptionObject = ex;
        }

        public Exception ExceptionObject { get; private set; }

        public bool Handled { get; set; }
    }

    public class Application
    {
        public Application()
        {
            Current = this;
            ApplicationLifetimeObjects = new List<object>();
        }

        public static Application Current { get; private set; }

        public UIElement RootVisual { get; set; }

        public IList ApplicationLifetimeObjects { get; private set; }

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.Load(component, resourceLocator);
        }

        /// <summary>A content file shipped beside the app, or null when there is none.</summary>
        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            // The platform reads content files from the installed app package, but this stub looks
            // on disk in the folder of the assembly defining the running Application subclass,
            // with the URI's leading slashes removed. For example, "/Data/a.db" becomes Data/a.db
            // in that folder. Application.Current must already be set.
            string folder = Path.GetDirectoryName(Current.GetType().Assembly.Location);
            string path = Path.Combine(folder, uriResource.OriginalString.TrimStart('/'));
            return File.Exists(path) ? new StreamResourceInfo(File.OpenRead(path)) : null;
        }

        internal bool RaiseUnhandled(Exception ex)
        {
            ApplicationUnhandledExceptionEventArgs args = new ApplicationUnhandledExceptionEventArgs(ex);
            if (UnhandledException != null) UnhandledException(this, args);
            return args.Handled;
        }
    }

    public sealed class Deployment
    {
        private static readonly Deployment current = new Deployment();

        private Deployment()
        {
            Dispatcher = new Dispatcher();
        }

        public static Deployment Current
        {
            get { return current; }
        }

        public Dispatcher Dispatcher { get; private set; }
    }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            return Show(messageBoxText, null, MessageBoxButton.OK);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            PhoneScreen.Report("message", caption == null ? messageBoxText : caption + ": " + messageBoxText);
            // The platform shows a modal box and waits for the user's choice; this stub shows
            // nothing and returns at once. It gives OK for an OK-only box and PhoneScreen.Answer
            // for OKCancel.
            return button == MessageBoxButton.OK ? MessageBoxResult.OK : PhoneScreen.Answer;
        }
    }
}

namespace System.Windows.Resources
{
    public sealed class StreamResourceInfo
    {
        internal StreamResourceInfo(Stream stream)
        {
            Stream = stream;
        }

        public Stream Stream { get; private set; }
    }
}

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, Globalization.CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, Globalization.CultureInfo culture);
    }
}

namespace System.Windows.Input
{
    public class GestureEventArgs : RoutedEventArgs
    {
        public bool Handled { get; set; }
    }

    public class MouseEventArgs : RoutedEventArgs
    {
    }

    public class MouseButtonEventArgs : MouseEventArgs
    {
    }
}
