/*
 * Message window with an optional icon and up to three labelled buttons. The constructor positions
 * and sizes it from the main window, makes that window its owner, and resets message, icon and all
 * button labels to empty, which hides every button and the icon grid until callers set the
 * properties. Clicking left or center records that choice in Result and closes; the right button,
 * Esc and any other close keep the default RightOrClose. On load, focus goes to the first visible
 * button from left to right.
 */
using System;
using System.Windows;
using System.Windows.Media;
using PelreNor.Models;
using PelreNor.ViewModels;

namespace PelreNor.Views
{
    public partial class MessageWindow : Window
    {
        /// <summary>
        /// View Model
        /// </summary>
        private MessageWindowViewModel viewModel;
        /// <summary>
        /// Button Result
        /// </summary>
        public MessageWindowResult Result;

        /// <summary>
        /// Constructor
        /// </summary>
        public MessageWindow()
        {
            InitializeComponent();
            if (DataContext != null)
            {
                viewModel = DataContext as MessageWindowViewModel;
            }

            // StartupLocation reads viewModel.screenManager, so it has to run after viewModel is
            // taken from DataContext above.
            WindowStartupLocation = StartupLocation();
            Owner = Application.Current.MainWindow;
            Result = MessageWindowResult.RightOrClose;

            // Each variable is assigned from the previous one, so all five are String.Empty and
            // every setter below takes its empty branch.
            String message = String.Empty;
            String iconPath = message;
            String leftButtonLabel = iconPath;
            String centerButtonLabel = leftButtonLabel;
            String rightButtonLabel = centerButtonLabel;
            Message = message;
            IconPath = iconPath;
            LeftButtonLabel = leftButtonLabel;
            CenterButtonLabel = centerButtonLabel;
            RightButtonLabel = rightButtonLabel;

            /// <summary>
            /// Load event
            /// </summary>
            Loaded += (s, e) =>
            {
                // If neither left nor center is visible, the right button gets focus even when it
                // is hidden too.
                if (LeftButton.Visibility == Visibility.Visible)
                {
                    LeftButton.Focus();
                }
                else if (CenterButton.Visibility == Visibility.Visible)
                {
                    CenterButton.Focus();
                }
                else
                {
                    RightButton.Focus();
                }
            };
        }

        /// <summary>
        /// Left Button command
        /// </summary>
        public void ClickLeftCommand(object sender, RoutedEventArgs e)
        {
            Result = MessageWindowResult.Left;
            this.Close();
        }
        /// <summary>
        /// Center Button command
        /// </summary>
        public void ClickCenterCommand(object sender, RoutedEventArgs e)
        {
            Result = MessageWindowResult.Center;
            this.Close();
        }
        /// <summary>
        /// Right Button command
        /// </summary>
        public void ClickRightCommand(object sender, RoutedEventArgs e)
        {
            // Result stays at the RightOrClose value set in the constructor.
            this.Close();
        }
        /// <summary>
        /// Esc command
        /// </summary>
        public void ClickEscCommand(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Message表示部分が未使用なため、単純に代入する
        /// </summary>
        public string Message
        {
            set
            {
                // Both labels get the same text, so it appears in whichever grid IconPath leaves
                // visible.
                NoIconLabel.Text =
                WithIconLabel.Text = value;
            }
        }
        /// <summary>
        /// アイコン表示有無
        /// </summary>
        public string IconPath
        {
            set
            {
                // Only the empty string hides the icon; any other value, null included, goes to
                // the else branch and is passed to new Uri, which needs a valid absolute URI.
                if (value == "")
                {
                    WithIconGrid.Visibility = Visibility.Hidden;
                    NoIconGrid.Visibility = Visibility.Visible;
                }
                else
                {
                    WithIconGrid.Visibility = Visibility.Visible;
                    NoIconGrid.Visibility = Visibility.Hidden;
                    WithIconImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(value));
                }
            }
        }
        /// <summary>
        /// 左ボタン名表示有無
        /// </summary>
        public string LeftButtonLabel
        {
            set
            {
                if (value == "")
                {
                    // Hidden rather than Collapsed, so an unused button still keeps its space in
                    // the layout.
                    LeftButton.Visibility = Visibility.Hidden;
                }
                else
                {
                    LeftButton.Visibility = Visibility.Visible;
                    LeftButton.Content = value;
                }
            }
        }
        /// <summary>
        /// 中ボタン名表示有無
        /// </summary>
        public string CenterButtonLabel
        {
            set
            {
                if (value == "")
                {
                    CenterButton.Visibility = Visibility.Hidden;
                }
                else
                {
                    CenterButton.Visibility = Visibility.Visible;
                    CenterButton.Content = value;
                }
            }
        }
        /// <summary>
        /// 右ボタン名表示有無
        /// </summary>
        public string RightButtonLabel
        {
            set
            {
                if (value == "")
                {
                    RightButton.Visibility = Visibility.Hidden;
                }
                else
                {
                    RightButton.Visibility = Visibility.Visible;
                    RightButton.Content = value;
                }
            }
        }

        public WindowStartupLocation StartupLocation()
        {
            // Manual makes the window use the Top and Left set below as given.
            WindowStartupLocation windowStartupLocation = WindowStartupLocation.Manual;
            PresentationSource src = PresentationSource.FromVisual(Application.Current.MainWindow);
            Matrix m = src.CompositionTarget.TransformToDevice;
            var dpi = viewModel.screenManager.GetDpiByGraphics();

            // Main window coordinates are scaled by the device transform and divided by the DPI
            // from screenManager; e.g. Top 300 with M22 1.25 and a DPI value of 1.25 gives 300.
            Top = Application.Current.MainWindow.Top * m.M22 / dpi;
            Left = Application.Current.MainWindow.Left * m.M11 / dpi;
            // Height and Width are copied from the main window without scaling.
            Height = Application.Current.MainWindow.Height;
            Width = Application.Current.MainWindow.Width;

            return windowStartupLocation;
        }
    }
}
