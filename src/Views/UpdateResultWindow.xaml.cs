/*
 * Reports the result of an update check for the keymap tool and the firmware, and opens the URL
 * stored for whichever one has a newer version. SetUrls chooses the labels for each item
 * separately. An empty URL shows the current-newest label, and any other value is stored and shows
 * the newer-version label. RequestNavigateCommand later opens one of the stored URLs, chosen by
 * the clicked hyperlink's name. The window is placed over the main window using the view model
 * taken from DataContext.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Navigation;

using PelreNor.ViewModels;

namespace PelreNor.Views
{
    public partial class UpdateResultWindow
    {
        private UpdateResultWindowViewModel viewModel = null;
        /// <summary>
        /// These fields are set only by SetUrls, and only for a non-empty argument; otherwise they
        /// stay null.
        /// </summary>
        string keymapToolUrl;
        string firmUrl;

        public UpdateResultWindow()
        {
            InitializeComponent();
            if (DataContext != null)
            {
                // 継承先のビューモデルを設定
                viewModel = DataContext as UpdateResultWindowViewModel;
            }

            // StartupLocation reads viewModel, so this call must come after the assignment above.
            WindowStartupLocation = StartupLocation();
            Owner = Application.Current.MainWindow;

            Loaded += (s, e) => {
                OKButton.Focus();
            };
        }

        public void ClickOkButton(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void ClickEscCommand(object sender, ExecutedRoutedEventArgs e)
        {
            Close();
        }

        private void RequestNavigateCommand(object sender, RequestNavigateEventArgs e)
        {
            Hyperlink hyperlink = sender as Hyperlink;

            if (hyperlink != null)
            {
                // Any hyperlink with a different name opens the firmware URL.
                if (hyperlink.Name == "KeymapFindNewerVersionHyperlink")
                {
                    Process.Start(new ProcessStartInfo(keymapToolUrl));
                }
                else
                {
                    Process.Start(new ProcessStartInfo(firmUrl));
                }
            }
            // Marking the event handled stops it from routing further. This happens even when the
            // sender is not a Hyperlink and nothing was opened.
            e.Handled = true;
        }

        public void SetUrls(string keymapToolUrl, string firmUrl)
        {
            // The keymap tool and the firmware are checked independently. For example, the keymap
            // tool can show current-newest while the firmware shows the newer-version label.
            if (keymapToolUrl == "")
            {
                KeymapCurrentNewestVersionLabel.Visibility = Visibility.Visible;
                // Hidden, not Collapsed, keeps the label's layout space reserved.
                KeymapFindNewerVersionLabel.Visibility = Visibility.Hidden;
            }
            else
            {
                KeymapCurrentNewestVersionLabel.Visibility = Visibility.Hidden;
                KeymapFindNewerVersionLabel.Visibility = Visibility.Visible;     
                this.keymapToolUrl = keymapToolUrl;
            }

            if (firmUrl == "")
            {
                FirmCurrentNewestVersionLabel.Visibility = Visibility.Visible;
                FirmFindNewerVersionLabel.Visibility = Visibility.Hidden;
            }
            else
            {
                FirmCurrentNewestVersionLabel.Visibility = Visibility.Hidden;
                FirmFindNewerVersionLabel.Visibility = Visibility.Visible;
                this.firmUrl = firmUrl;
            }
        }

        /// <summary>
        /// ウィンドウの開始位置を決める関数。メインウィンドウと同じ位置・サイズにする
        /// </summary>
        /// <returns>ウィンドウの開始位置</returns>
        public WindowStartupLocation StartupLocation()
        {
            var defaultStartupLocation = WindowStartupLocation.Manual;

            // Dpi値取得
            var presentationSource = PresentationSource.FromVisual(Application.Current.MainWindow);
            var transformToDevice = presentationSource.CompositionTarget.TransformToDevice;
            double dpi = viewModel.screenManager.GetDpiByGraphics();

            // 親ウィンドウのDpiをもとにrectのサイズを計算
            Top = Application.Current.MainWindow.Top * transformToDevice.M22 / dpi;
            Left = Application.Current.MainWindow.Left * transformToDevice.M11 / dpi;

            Height = Application.Current.MainWindow.Height;
            Width = Application.Current.MainWindow.Width;

            // Manual keeps the Top and Left values set above.
            return defaultStartupLocation;
        }
    }
}
