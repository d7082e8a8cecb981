// Stand-in for RxCommonUI's Valletra.WPF.Windows.Controls: the controls that the program's and the
// plugins' XAML and code name (PushPin, WebContentFrame, PathTextBlock, PathTextBox, InfoTextBox,
// ReorderableListBox, ListViewCtrl, NumericSpinner), as plain WPF controls.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using System.Windows.Shapes;

namespace Valletra.WPF.Windows.Controls
{
    /// <summary>
    /// A toggle button drawn as a push pin; checked means pinned.
    /// </summary>
    public class PushPin : ToggleButton
    {
        public static readonly DependencyProperty EnableAnimationsProperty =
            DependencyProperty.Register("EnableAnimations", typeof(bool), typeof(PushPin));

        public PushPin()
        {
            Path pin = new Path();
            pin.Data = Geometry.Parse("M4,0 L8,0 L8,6 L11,9 L7,9 L6,14 L5,9 L1,9 L4,6 Z");
            pin.SetBinding(Shape.FillProperty, new System.Windows.Data.Binding("Foreground") { Source = this });
            Content = pin;
        }

        public bool EnableAnimations
        {
            get { return (bool)GetValue(EnableAnimationsProperty); }
            set { SetValue(EnableAnimationsProperty, value); }
        }
    }

    /// <summary>
    /// Shows the page at OnlineContent while EnableOnline is set, otherwise the local file at
    /// OfflineContent; with neither, it shows nothing. With EnableAnimations each new page fades in.
    /// </summary>
    public class WebContentFrame : Frame
    {
        private string _OnlineContent;
        private string _OfflineContent;
        private bool _EnableOnline;

        public WebContentFrame()
        {
            NavigationUIVisibility = NavigationUIVisibility.Hidden;
            Navigated += delegate
            {
                if (EnableAnimations)
                {
                    BeginAnimation(OpacityProperty, new DoubleAnimation(0.0, 1.0, TimeSpan.FromMilliseconds(300)));
                }
            };
        }

        public string OnlineContent
        {
            get { return _OnlineContent; }
            set { _OnlineContent = value; ShowContent(); }
        }

        public string OfflineContent
        {
            get { return _OfflineContent; }
            set { _OfflineContent = value; ShowContent(); }
        }

        public bool EnableOnline
        {
            get { return _EnableOnline; }
            set { _EnableOnline = value; ShowContent(); }
        }

        public bool EnableAnimations { get; set; }

        private void ShowContent()
        {
            string content = EnableOnline ? OnlineContent : OfflineContent;
            Uri uri;
            Uri target = !string.IsNullOrEmpty(content) && Uri.TryCreate(content, UriKind.Absolute, out uri) ? uri : null;
            if (target != Source)
            {
                Source = target;
            }
        }
    }

    /// <summary>
    /// A one-line, read-only display of a path: a text box without border or background that takes
    /// no focus or mouse input, so it can sit in a menu item header or beside a Browse button.
    /// </summary>
    public class PathTextBlock : TextBox
    {
        public PathTextBlock()
        {
            IsReadOnly = true;
            Focusable = false;
            IsHitTestVisible = false;
            BorderThickness = new Thickness(0);
            Background = Brushes.Transparent;
            TextWrapping = TextWrapping.NoWrap;
        }
    }

    /// <summary>
    /// Shows a path that its owner sets (e.g. from a folder picker); the user does not type it.
    /// </summary>
    public class PathTextBox : TextBox
    {
        public PathTextBox()
        {
            IsReadOnly = true;
        }
    }

    /// <summary>
    /// A text box for search text.
    /// </summary>
    public class InfoTextBox : TextBox
    {
    }

    /// <summary>
    /// A list box whose items the user reorders by dragging. While such a drag is under way,
    /// IndexRemoved is the dragged item's index and InsertionIndex the index of the item under the
    /// mouse (the last item below the end of the list); the owner's Drop handler reads both. Both
    /// are -1 otherwise.
    /// </summary>
    public class ReorderableListBox : ListBox
    {
        private Point _DragStart;
        private int _PressedIndex = -1;

        public ReorderableListBox()
        {
            IndexRemoved = -1;
            InsertionIndex = -1;
        }

        public int IndexRemoved { get; private set; }

        public int InsertionIndex { get; private set; }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            _DragStart = e.GetPosition(this);
            _PressedIndex = IndexAt(e.OriginalSource as DependencyObject);
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);
            if (e.LeftButton != MouseButtonState.Pressed || _PressedIndex < 0)
            {
                return;
            }
            Vector moved = e.GetPosition(this) - _DragStart;
            if (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance &&
                Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }

            IndexRemoved = _PressedIndex;
            InsertionIndex = _PressedIndex;
            _PressedIndex = -1;
            try
            {
                DragDrop.DoDragDrop(this, new DataObject(typeof(ReorderableListBox), this), DragDropEffects.Move);
            }
            finally
            {
                IndexRemoved = -1;
                InsertionIndex = -1;
            }
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            TrackInsertion(e);
            base.OnDragOver(e);
        }

        protected override void OnDrop(DragEventArgs e)
        {
            TrackInsertion(e);
            base.OnDrop(e);
        }

        private void TrackInsertion(DragEventArgs e)
        {
            if (IndexRemoved >= 0 && e.Data.GetData(typeof(ReorderableListBox)) == this)
            {
                int index = IndexAt(e.OriginalSource as DependencyObject);
                InsertionIndex = index >= 0 ? index : Items.Count - 1;
                e.Effects = DragDropEffects.Move;
            }
        }

        private int IndexAt(DependencyObject element)
        {
            ListBoxItem item = element == null ? null : ContainerFromElement(this, element) as ListBoxItem;
            return item == null ? -1 : ItemContainerGenerator.IndexFromContainer(item);
        }
    }

    /// <summary>
    /// A list view that tells whether the mouse is over one of its items.
    /// </summary>
    public class ListViewCtrl : ListView
    {
        public bool IsMouseOverItems(out ListViewItem item)
        {
            DependencyObject hit = InputHitTest(Mouse.GetPosition(this)) as DependencyObject;
            item = hit == null ? null : ContainerFromElement(this, hit) as ListViewItem;
            return item != null;
        }
    }

    /// <summary>
    /// A number box with up and down buttons that keep Value between Minimum and Maximum in steps
    /// of 1. A value set from code may lie outside the range; the value named with
    /// SetOutofRangeDisplayString is then shown as its text.
    /// </summary>
    public class NumericSpinner : UserControl
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(decimal), typeof(NumericSpinner),
                new FrameworkPropertyMetadata(0m, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    delegate(DependencyObject d, DependencyPropertyChangedEventArgs e) { ((NumericSpinner)d).ShowValue(); }));

        private readonly TextBox _Text = new TextBox();
        private string _OutOfRangeText;
        private decimal? _OutOfRangeValue;

        public NumericSpinner()
        {
            Minimum = 0m;
            Maximum = 100m;

            RepeatButton up = new RepeatButton();
            up.Content = "\u25B2";
            up.FontSize = 7;
            up.Click += delegate { Value = Clamp(Value + 1); };
            RepeatButton down = new RepeatButton();
            down.Content = "\u25BC";
            down.FontSize = 7;
            down.Click += delegate { Value = Clamp(Value - 1); };

            _Text.MinWidth = 40;
            _Text.VerticalContentAlignment = VerticalAlignment.Center;
            _Text.LostFocus += delegate { TakeText(); };
            _Text.KeyDown += delegate(object sender, KeyEventArgs e)
            {
                if (e.Key == Key.Enter) TakeText();
                else if (e.Key == Key.Up) Value = Clamp(Value + 1);
                else if (e.Key == Key.Down) Value = Clamp(Value - 1);
            };

            Grid buttons = new Grid();
            buttons.RowDefinitions.Add(new RowDefinition());
            buttons.RowDefinitions.Add(new RowDefinition());
            Grid.SetRow(down, 1);
            buttons.Children.Add(up);
            buttons.Children.Add(down);

            DockPanel panel = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Right);
            panel.Children.Add(buttons);
            panel.Children.Add(_Text);
            Content = panel;
            ShowValue();
        }

        public decimal Value
        {
            get { return (decimal)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public decimal Minimum { get; set; }

        public decimal Maximum { get; set; }

        /// <summary>
        /// Shows text in place of the number while Value equals value.
        /// </summary>
        public void SetOutofRangeDisplayString(string text, int value)
        {
            _OutOfRangeText = text;
            _OutOfRangeValue = value;
            ShowValue();
        }

        private decimal Clamp(decimal value)
        {
            return Math.Max(Minimum, Math.Min(Maximum, value));
        }

        private void ShowValue()
        {
            _Text.Text = (_OutOfRangeValue.HasValue && Value == _OutOfRangeValue.Value)
                ? _OutOfRangeText
                : Value.ToString(CultureInfo.CurrentCulture);
        }

        private void TakeText()
        {
            decimal typed;
            if (decimal.TryParse(_Text.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out typed))
            {
                Value = Clamp(typed);
            }
            ShowValue();
        }
    }
}
