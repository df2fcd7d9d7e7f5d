// Stands in for the Windows Phone 8 platform (System.Windows.Controls and System.Windows.Media):
// headless controls that keep their state and raise their events, nothing drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public enum Orientation { Vertical, Horizontal }

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
        public SelectionChangedEventArgs(IList removedItems, IList addedItems)
        {
            RemovedItems = removedItems;
            AddedItems = addedItems;
        }

        public IList RemovedItems { get; private set; }

        public IList AddedItems { get; private set; }
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public sealed class UIElementCollection : Collection<UIElement>
    {
        private readonly DependencyObject owner;

        internal UIElementCollection(DependencyObject owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, UIElement item)
        {
            FrameworkElement.Adopt(item, owner);
            base.InsertItem(index, item);
        }
    }

    public class Control : FrameworkElement
    {
        public Control()
        {
            IsEnabled = true;
        }

        /// <summary>
        /// IsEnabled is a plain flag in this stub. On the platform, a disabled parent also disables
        /// the controls inside it.
        /// </summary>
        public bool IsEnabled { get; set; }
    }

    public class ContentControl : Control, IAddChild
    {
        private object content;

        public object Content
        {
            get { return content; }
            set
            {
                content = value;
                UIElement element = value as UIElement;
                if (element != null) Adopt(element, this);
            }
        }

        internal override IList<UIElement> VisualChildren
        {
            get { return content is UIElement ? new[] { (UIElement)content } : base.VisualChildren; }
        }

        void IAddChild.AddChild(object child)
        {
            Content = child;
        }
    }

    public class UserControl : ContentControl
    {
    }

    public class ButtonBase : ContentControl
    {
        public event RoutedEventHandler Click;

        internal virtual void RaiseClick()
        {
            if (Click != null) Click(this, new RoutedEventArgs());
        }
    }

    public class Button : ButtonBase
    {
    }

    public class CheckBox : ButtonBase
    {
        public bool? IsChecked { get; set; }

        internal override void RaiseClick()
        {
            // A click sets IsChecked to false only when it was true, and to true otherwise. The
            // stub has no IsThreeState, so there is no three-state cycle through null.
            IsChecked = IsChecked != true;
            base.RaiseClick();
        }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class TextBox : Control
    {
        public TextBox()
        {
            Text = string.Empty;
        }

        public string Text { get; set; }
    }

    public class PasswordBox : Control
    {
        public PasswordBox()
        {
            Password = string.Empty;
        }

        public string Password { get; set; }
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
    }

    public class ProgressBar : Control
    {
    }

    public class Border : FrameworkElement, IAddChild
    {
        private UIElement child;

        public UIElement Child
        {
            get { return child; }
            set
            {
                child = value;
                Adopt(value, this);
            }
        }

        internal override IList<UIElement> VisualChildren
        {
            get { return child != null ? new[] { child } : base.VisualChildren; }
        }

        void IAddChild.AddChild(object child)
        {
            Child = (UIElement)child;
        }
    }

    public class ScrollViewer : ContentControl
    {
        /// <summary>
        /// Both are plain settable values here that nothing computes. On the platform they are
        /// read-only and follow layout, and scrolling goes through ScrollToVerticalOffset.
        /// </summary>
        public double VerticalOffset { get; set; }

        public double ScrollableHeight { get; set; }
    }

    public class Panel : FrameworkElement, IAddChild
    {
        public Panel()
        {
            Children = new UIElementCollection(this);
        }

        public UIElementCollection Children { get; private set; }

        internal override IList<UIElement> VisualChildren
        {
            get { return Children; }
        }

        void IAddChild.AddChild(object child)
        {
            Children.Add((UIElement)child);
        }
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public sealed class ItemCollection : Collection<object>
    {
        private readonly ItemsControl owner;

        internal ItemCollection(ItemsControl owner)
        {
            this.owner = owner;
        }

        internal bool Quiet;

        protected override void InsertItem(int index, object item)
        {
            base.InsertItem(index, item);
            if (!Quiet) owner.Refresh();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            if (!Quiet) owner.Refresh();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            if (!Quiet) owner.Refresh();
        }
    }

    /// <summary>
    /// Holds its items and builds one element per item: the item template with the item as its
    /// DataContext, the item itself when it is an element, else a TextBlock of its display text.
    /// </summary>
    public class ItemsControl : Control, IAddChild
    {
        private readonly List<UIElement> containers = new List<UIElement>();
        private IEnumerable itemsSource;
        private DataTemplate itemTemplate;

        public ItemsControl()
        {
            Items = new ItemCollection(this);
        }

        public ItemCollection Items { get; private set; }

        public string DisplayMemberPath { get; set; }

        public IEnumerable ItemsSource
        {
            get { return itemsSource; }
            set
            {
                itemsSource = value;
                Items.Quiet = true;
                Items.Clear();
                if (value != null)
                {
                    foreach (object item in value) Items.Add(item);
                }
                Items.Quiet = false;
                Refresh();
            }
        }

        public DataTemplate ItemTemplate
        {
            get { return itemTemplate; }
            set
            {
                itemTemplate = value;
                Refresh();
            }
        }

        internal override IList<UIElement> VisualChildren
        {
            get { return containers; }
        }

        /// <summary>
        /// Each item's element goes straight into the children list. Unlike the platform, no
        /// container such as a ListBoxItem or ContentPresenter wraps it.
        /// </summary>
        internal virtual void Refresh()
        {
            containers.Clear();
            foreach (object item in Items)
            {
                UIElement element = item as UIElement;
                if (itemTemplate != null)
                {
                    element = itemTemplate.Build(item);
                }
                else if (element == null)
                {
                    element = new TextBlock { Text = DisplayText(item), DataContext = item };
                }
                Adopt(element, this);
                containers.Add(element);
            }
        }

        internal string DisplayText(object item)
        {
            if (item == null || string.IsNullOrEmpty(DisplayMemberPath)) return item == null ? string.Empty : item.ToString();
            object value = XamlLoader.Eval(item, DisplayMemberPath);
            return value == null ? string.Empty : value.ToString();
        }

        void IAddChild.AddChild(object child)
        {
            Items.Add(child);
        }
    }

    public class ListBox : Primitives.Selector
    {
    }
}

namespace System.Windows.Controls.Primitives
{
    /// <summary>Selection by index over the items; a picker or pivot always has one selected.</summary>
    public class Selector : ItemsControl
    {
        private int selectedIndex = -1;

        public event SelectionChangedEventHandler SelectionChanged;

        internal virtual bool AlwaysSelects
        {
            get { return false; }
        }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (value == selectedIndex) return;
                object removed = SelectedItem;
                selectedIndex = value;
                if (SelectionChanged != null)
                {
                    SelectionChanged(this, new SelectionChangedEventArgs(removed == null ? new object[0] : new[] { removed }, SelectedItem == null ? new object[0] : new[] { SelectedItem }));
                }
            }
        }

        public object SelectedItem
        {
            get { return selectedIndex >= 0 && selectedIndex < Items.Count ? Items[selectedIndex] : null; }
            set { SelectedIndex = Items.IndexOf(value); }
        }

        public IList SelectedItems
        {
            get { return SelectedItem == null ? new object[0] : new[] { SelectedItem }; }
        }

        internal override void Refresh()
        {
            base.Refresh();
            // Any change to the items drops the selection, or resets it to the first item for a
            // picker or pivot. This happens even when the selected item is still there, and
            // SelectionChanged is not raised. The platform keeps a surviving selection and raises
            // the event when a selection is lost.
            if (selectedIndex >= Items.Count || !AlwaysSelects)
            {
                selectedIndex = -1;
            }
            if (AlwaysSelects && selectedIndex < 0 && Items.Count > 0)
            {
                selectedIndex = 0;
            }
        }
    }
}

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A, R, G, B;

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }
    }

    public static class Colors
    {
        public static Color Red { get { return Color.FromArgb(255, 255, 0, 0); } }

        public static Color Green { get { return Color.FromArgb(255, 0, 128, 0); } }

        public static Color Gray { get { return Color.FromArgb(255, 128, 128, 128); } }

        public static Color Yellow { get { return Color.FromArgb(255, 255, 255, 0); } }
    }

    public class Brush : DependencyObject
    {
    }

    public sealed class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }

    public class ImageSource : DependencyObject
    {
    }

    public static class VisualTreeHelper
    {
        public static DependencyObject GetParent(DependencyObject reference)
        {
            FrameworkElement element = reference as FrameworkElement;
            return element == null ? null : element.Parent;
        }

        public static int GetChildrenCount(DependencyObject reference)
        {
            UIElement element = reference as UIElement;
            return element == null ? 0 : element.VisualChildren.Count;
        }

        public static DependencyObject GetChild(DependencyObject reference, int childIndex)
        {
            // The children here are the content and items themselves. On the platform, a control's
            // visual children come from its template, such as a Border or ContentPresenter.
            return ((UIElement)reference).VisualChildren[childIndex];
        }
    }
}

namespace System.Windows.Media.Imaging
{
    public sealed class BitmapImage : ImageSource
    {
        /// <summary>
        /// The uri is ignored and no image is loaded.
        /// </summary>
        public BitmapImage(Uri uriSource)
        {
        }
    }
}
