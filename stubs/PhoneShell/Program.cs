// The phone shell: stands in for the phone that hosts the app. It starts the app in a store folder,
// opens the start page its manifest names, prints the screen, and takes typed commands, one a line:
//   show | tap NAME-OR-TEXT | type NAME TEXT | pick NAME INDEX | appbar INDEX
//   menu LIST ROW ITEM | answer ok|cancel | back | quit
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

public static class Program
{
    private static readonly TimeSpan ReplyTimeout = TimeSpan.FromSeconds(20);

    public static int Main(string[] args)
    {
        string folder = Path.GetDirectoryName(typeof(App.Screens.PhoneApp).Assembly.Location);
        string store = Path.GetFullPath(args.Length > 0 ? args[0] : "store");
        Directory.CreateDirectory(store);
        Directory.SetCurrentDirectory(store);
        SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext());

        new App.Screens.PhoneApp();
        PhoneScreen.Guard(() => PhoneApplicationService.Current.RaiseLaunching());
        XElement manifest = XElement.Load(Path.Combine(folder, "Properties", "WMAppManifest.xml"));
        string start = manifest.Descendants().First(e => e.Name.LocalName == "DefaultTask").Attribute("NavigationPage").Value;
        PhoneScreen.Guard(() => PhoneScreen.Frame.Navigate(new Uri("/" + start, UriKind.Relative)));
        Settle();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (Console.IsInputRedirected) Console.WriteLine("> " + line);
            // What follows the verb stays as typed, so that text typed into a box keeps its spaces.
            string[] words = line.TrimStart().Split(new[] { ' ' }, 2);
            if (words[0].Length == 0) continue;
            string rest = words.Length > 1 ? words[1] : string.Empty;
            if (words[0] == "quit" || (words[0] == "back" && !PhoneScreen.Frame.CanGoBack))
            {
                PhoneScreen.Guard(() => PhoneApplicationService.Current.RaiseClosing());
                Console.WriteLine("(the app is closed)");
                return 0;
            }
            if (words[0] == "answer")
            {
                PhoneScreen.Answer = rest.Trim() == "cancel" ? MessageBoxResult.Cancel : MessageBoxResult.OK;
                continue;
            }
            try
            {
                PhoneScreen.Guard(Command(words[0], rest));
            }
            catch (ArgumentException ex)
            {
                Console.WriteLine("(" + ex.Message + ")");
            }
            PhoneScreen.Answer = MessageBoxResult.OK;
            Settle();
        }
        return 0;
    }

    /// <summary>Finds what the command acts on (ArgumentException when it is not there) and gives the action.</summary>
    private static Action Command(string verb, string typed)
    {
        string rest = typed.Trim();
        string[] args = rest.Split(' ');
        switch (verb)
        {
            case "show":
                return () => { };
            case "tap":
                UIElement target = Find(rest);
                return () => Tap(target);
            case "type":
                UIElement box = Find(args[0]);
                string text = typed.Length > args[0].Length ? typed.Substring(args[0].Length + 1) : string.Empty;
                // A password box gets no GotFocus or LostFocus here, unlike on the phone, where a
                // box takes focus before it can be typed into.
                if (box is PasswordBox) return () => ((PasswordBox)box).Password = text;
                return () =>
                {
                    box.RaiseGotFocus();
                    ((TextBox)box).Text = text;
                    box.RaiseLostFocus();
                };
            case "pick":
                Selector list = (Selector)Find(args[0]);
                return () => list.SelectedIndex = int.Parse(args[1]);
            case "appbar":
                ApplicationBarIconButton button = (ApplicationBarIconButton)Page.ApplicationBar.Buttons[int.Parse(rest)];
                if (!button.IsEnabled) throw new ArgumentException("that button is disabled");
                return button.RaiseClick;
            case "menu":
                UIElement row = ((ItemsControl)Find(args[0])).VisualChildren[int.Parse(args[1])];
                ContextMenu menu = Walk(row, false).Select(e => ContextMenuService.GetContextMenu(e)).First(m => m != null);
                return menu.Items.Cast<MenuItem>().First(m => (string)m.Header == args[2]).RaiseClick;
            case "back":
                return PhoneScreen.Frame.GoBack;
            default:
                throw new ArgumentException("commands: show, tap NAME-OR-TEXT, type NAME TEXT, pick NAME INDEX, appbar INDEX, menu LIST ROW ITEM, answer ok|cancel, back, quit");
        }
    }

    private static PhoneApplicationPage Page
    {
        get { return (PhoneApplicationPage)PhoneScreen.Frame.Content; }
    }

    /// <summary>Runs the work the command queued, waits for replies the page waits for, prints the screen.</summary>
    private static void Settle()
    {
        Deployment.Current.Dispatcher.Run(ReplyTimeout);
        Console.WriteLine("== " + Page.GetType().Name + " " + Page.Source);
        foreach (string line in Render(Page)) Console.WriteLine("  " + line);
        if (Page.ApplicationBar != null)
        {
            Console.WriteLine("  appbar: " + string.Join("  ", Page.ApplicationBar.Buttons.Cast<ApplicationBarIconButton>().Select((b, i) => i + " (" + b.Text + ")" + (b.IsEnabled ? string.Empty : " disabled"))));
        }
    }

    /// <summary>A tap raises Tap on the element and then on each parent until one handles it, then a button's Click.</summary>
    private static void Tap(UIElement target)
    {
        GestureEventArgs gesture = new GestureEventArgs();
        ButtonBase button = null;
        for (DependencyObject d = target; d != null; d = VisualTreeHelper.GetParent(d))
        {
            Control control = d as Control;
            if (control != null && !control.IsEnabled) return;
            if (!gesture.Handled) ((UIElement)d).RaiseTap(gesture);
            button = button ?? d as ButtonBase;
        }
        if (button != null) button.RaiseClick();
    }

    /// <summary>The visible element with that name, else the first button, then text, that shows that text.</summary>
    private static UIElement Find(string key)
    {
        List<UIElement> shown = Walk(Page, true).ToList();
        UIElement found = shown.FirstOrDefault(e => e is FrameworkElement && ((FrameworkElement)e).Name == key)
            ?? shown.FirstOrDefault(e => e is ButtonBase && Text(e) == key) ?? shown.FirstOrDefault(e => Text(e) == key);
        if (found == null) throw new ArgumentException("Nothing named or showing '" + key + "' is on this page.");
        return found;
    }

    private static IEnumerable<UIElement> Walk(UIElement e, bool visibleOnly)
    {
        if (visibleOnly && e.Visibility == Visibility.Collapsed) yield break;
        yield return e;
        IEnumerable<UIElement> children = e is Pivot ? new[] { (UIElement)((Pivot)e).SelectedItem } : e.VisualChildren;
        foreach (UIElement child in children.Where(c => c != null))
        {
            foreach (UIElement d in Walk(child, visibleOnly)) yield return d;
        }
    }

    private static string Text(UIElement e)
    {
        if (e is TextBlock) return ((TextBlock)e).Text;
        if (e is ButtonBase) return ((ButtonBase)e).Content as string;
        return null;
    }

    private static IEnumerable<string> Render(UIElement e)
    {
        if (e.Visibility == Visibility.Collapsed) return new string[0];
        string label = Label(e);
        IEnumerable<string> inner = e is ItemsControl ? RenderItems((ItemsControl)e) : e.VisualChildren.SelectMany(Render);
        return label == null ? inner : new[] { label }.Concat(inner.Select(l => "  " + l));
    }

    private static IEnumerable<string> RenderItems(ItemsControl items)
    {
        Selector selector = items as Selector;
        if (items is Pivot)
        {
            PivotItem selected = (PivotItem)selector.SelectedItem;
            yield return "pivot: " + string.Join("  ", items.Items.Cast<PivotItem>().Select((p, i) => (p == selected ? "*" : string.Empty) + i + " " + p.Header));
            if (selected != null)
            {
                foreach (string line in Render(selected)) yield return line;
            }
            yield break;
        }
        for (int i = 0; i < items.VisualChildren.Count; i++)
        {
            List<string> lines = Render(items.VisualChildren[i]).ToList();
            string mark = selector != null && selector.SelectedIndex == i ? "*#" : "#";
            yield return mark + i + " " + (lines.Count > 0 ? lines[0].Trim() : string.Empty);
            foreach (string line in lines.Skip(1)) yield return "    " + line;
        }
    }

    private static string Label(UIElement e)
    {
        // Names the page's own XAML gives; those inside a control or an item template are its own.
        string name = e is FrameworkElement && Page.FindName(((FrameworkElement)e).Name) == e ? ((FrameworkElement)e).Name + ": " : string.Empty;
        string disabled = e is Control && !((Control)e).IsEnabled ? " (disabled)" : string.Empty;
        if (e is TextBlock) return string.IsNullOrEmpty(((TextBlock)e).Text) ? null : name + ((TextBlock)e).Text;
        if (e is TextBox) return name + "[" + ((TextBox)e).Text + "]" + disabled;
        if (e is PasswordBox) return name + "[" + new string('*', ((PasswordBox)e).Password.Length) + "]";
        if (e is CheckBox) return name + (((CheckBox)e).IsChecked == true ? "[x] " : "[ ] ") + ((CheckBox)e).Content;
        if (e is ButtonBase && ((ButtonBase)e).Content is string) return name + "(" + ((ButtonBase)e).Content + ")" + disabled;
        if (e is DatePicker) return name + "[" + ((DatePicker)e).Value + "]";
        if (e is ItemsControl) return name.Length > 0 ? name.Trim() + (((ItemsControl)e).Items.Count == 0 ? " (empty)" : string.Empty) : null;
        return null;
    }
}
