// Stand-in for RxCommonUI's Valletra.WPF.Windows.MessageBoxWindow: a modal message box window that
// shows the caption, text, icon and buttons it is given (optionally a "don't show again" check box)
// and returns the button clicked.
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using Image = System.Windows.Controls.Image;

namespace Valletra.WPF.Windows
{
    public class MessageBoxWindow : Window
    {
        /// <summary>
        /// The zero-based position of the button to focus; Invalid leaves the first button focused.
        /// </summary>
        public enum ButtonIdx
        {
            Invalid = -1
        }

        private readonly Image _Image = new Image();
        private readonly TextBlock _Text = new TextBlock();
        private readonly StackPanel _Buttons = new StackPanel();
        private readonly CheckBox _DontShowAgain = new CheckBox();
        private MessageBoxButton _ButtonStyle;
        private MessageBoxImage _ImageStyle;
        private ButtonIdx _FocusedButton = ButtonIdx.Invalid;

        public MessageBoxWindow()
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            MinWidth = 300;
            MaxWidth = 600;

            _Image.Margin = new Thickness(0, 0, 12, 0);
            _Image.VerticalAlignment = VerticalAlignment.Top;
            _Text.TextWrapping = TextWrapping.Wrap;
            _Text.VerticalAlignment = VerticalAlignment.Center;
            _Buttons.Orientation = Orientation.Horizontal;
            _Buttons.HorizontalAlignment = HorizontalAlignment.Right;
            _DontShowAgain.Content = "Don't show this message again";
            _DontShowAgain.Margin = new Thickness(0, 0, 12, 0);
            _DontShowAgain.VerticalAlignment = VerticalAlignment.Center;
            _DontShowAgain.Visibility = Visibility.Collapsed;

            DockPanel bottom = new DockPanel();
            bottom.Margin = new Thickness(0, 16, 0, 0);
            DockPanel.SetDock(_Buttons, Dock.Right);
            bottom.Children.Add(_Buttons);
            bottom.Children.Add(_DontShowAgain);

            DockPanel root = new DockPanel();
            root.Margin = new Thickness(12);
            DockPanel.SetDock(bottom, Dock.Bottom);
            DockPanel.SetDock(_Image, Dock.Left);
            root.Children.Add(bottom);
            root.Children.Add(_Image);
            root.Children.Add(_Text);
            Content = root;

            ButtonStyle = MessageBoxButton.OK;
            ImageStyle = MessageBoxImage.None;
            Loaded += delegate { FocusButton(); };
        }

        public string MessageText
        {
            get { return _Text.Text; }
            set { _Text.Text = value; }
        }

        /// <summary>
        /// The button clicked. Closing the window without a click gives Cancel where there is a
        /// Cancel button, OK for a lone OK button, and None for Yes/No.
        /// </summary>
        public MessageBoxResult MessageBoxResult { get; set; }

        public MessageBoxButton ButtonStyle
        {
            get { return _ButtonStyle; }
            set
            {
                _ButtonStyle = value;
                _Buttons.Children.Clear();
                switch (value)
                {
                    case MessageBoxButton.OKCancel:
                        AddButton("OK", MessageBoxResult.OK);
                        AddButton("Cancel", MessageBoxResult.Cancel);
                        MessageBoxResult = MessageBoxResult.Cancel;
                        break;
                    case MessageBoxButton.YesNo:
                        AddButton("_Yes", MessageBoxResult.Yes);
                        AddButton("_No", MessageBoxResult.No);
                        MessageBoxResult = MessageBoxResult.None;
                        break;
                    case MessageBoxButton.YesNoCancel:
                        AddButton("_Yes", MessageBoxResult.Yes);
                        AddButton("_No", MessageBoxResult.No);
                        AddButton("Cancel", MessageBoxResult.Cancel);
                        MessageBoxResult = MessageBoxResult.Cancel;
                        break;
                    default:
                        AddButton("OK", MessageBoxResult.OK);
                        MessageBoxResult = MessageBoxResult.OK;
                        break;
                }
            }
        }

        public MessageBoxImage ImageStyle
        {
            get { return _ImageStyle; }
            set
            {
                _ImageStyle = value;
                Icon icon = null;
                switch (value)
                {
                    case MessageBoxImage.Error: icon = SystemIcons.Error; break;
                    case MessageBoxImage.Question: icon = SystemIcons.Question; break;
                    case MessageBoxImage.Warning: icon = SystemIcons.Warning; break;
                    case MessageBoxImage.Information: icon = SystemIcons.Information; break;
                }
                _Image.Source = icon == null ? null :
                    Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                _Image.Visibility = icon == null ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public static MessageBoxResult Show(string title, string text, MessageBoxButton buttonStyle, MessageBoxImage imageStyle)
        {
            bool dontShowAgain;
            return Show(title, text, buttonStyle, imageStyle, ButtonIdx.Invalid, false, out dontShowAgain);
        }

        public static MessageBoxResult Show(string title, string text, MessageBoxButton buttonStyle, MessageBoxImage imageStyle, out bool dontShowAgain)
        {
            return Show(title, text, buttonStyle, imageStyle, ButtonIdx.Invalid, true, out dontShowAgain);
        }

        public static MessageBoxResult Show(string title, string text, MessageBoxButton buttonStyle, MessageBoxImage imageStyle, ButtonIdx focusedButton)
        {
            bool dontShowAgain;
            return Show(title, text, buttonStyle, imageStyle, focusedButton, false, out dontShowAgain);
        }

        private static MessageBoxResult Show(string title, string text, MessageBoxButton buttonStyle, MessageBoxImage imageStyle,
            ButtonIdx focusedButton, bool promptDontShowAgain, out bool dontShowAgain)
        {
            MessageBoxWindow box = new MessageBoxWindow();
            box.Title = title;
            box.MessageText = text;
            box.ButtonStyle = buttonStyle;
            box.ImageStyle = imageStyle;
            box._FocusedButton = focusedButton;
            box._DontShowAgain.Visibility = promptDontShowAgain ? Visibility.Visible : Visibility.Collapsed;

            // The box is centred on the main window once that window exists; before, on the screen.
            Window owner = Application.Current != null ? Application.Current.MainWindow : null;
            if (owner != null && owner != box && new WindowInteropHelper(owner).Handle != IntPtr.Zero)
            {
                box.Owner = owner;
            }
            else
            {
                box.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            box.ShowDialog();
            dontShowAgain = promptDontShowAgain && box._DontShowAgain.IsChecked == true;
            return box.MessageBoxResult;
        }

        private void AddButton(string label, MessageBoxResult result)
        {
            Button button = new Button();
            button.Content = label;
            button.MinWidth = 75;
            button.Margin = new Thickness(8, 0, 0, 0);
            button.IsCancel = result == MessageBoxResult.Cancel;
            button.Click += delegate
            {
                MessageBoxResult = result;
                Close();
            };
            _Buttons.Children.Add(button);
        }

        private void FocusButton()
        {
            int index = (int)_FocusedButton;
            if (index < 0 || index >= _Buttons.Children.Count)
            {
                index = 0;
            }
            Button button = (Button)_Buttons.Children[index];
            button.IsDefault = true;
            button.Focus();
        }
    }
}
