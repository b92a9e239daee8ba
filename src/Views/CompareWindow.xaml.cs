/*
 * Shows the DIP switch settings read from a keyboard next to those from a config file and flags
 * which switches differ. The constructor takes the view model from DataContext, sets the window
 * over the main window and sets up both switch controls for dialog use. SetDatas compares the two
 * sets and publishes each one as an UpdateDipSwitchEvent tagged with a target name. SetDatas and
 * StartupLocation both read viewModel, so DataContext must hold a CompareWindowViewModel.
 */
using System.Windows;
using System.Windows.Input;

using PelreNor.Events;
using PelreNor.Models;
using PelreNor.ViewModels;

namespace PelreNor.Views
{
    /// <summary>
    /// CompareWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class CompareWindow
    {
        CompareWindowViewModel viewModel = null;

        public CompareWindow()
        {
            InitializeComponent();
            if (DataContext != null)
            {
                // 継承先のビューモデルを設定
                viewModel = DataContext as CompareWindowViewModel;
            }

            // StartupLocation reads viewModel, so it has to run after the assignment above.
            WindowStartupLocation = StartupLocation();
            KeyboardDipSwitch.CoverImage.Visibility = Visibility.Collapsed;
            // Hidden keeps the keymap switch's layout space, while Collapsed on the cover image
            // gives its space up.
            KeyboardDipSwitch.KeymapDipSwitch.Visibility = Visibility.Hidden;
            KeyboardDipSwitch.ForDialogImage.Visibility = Visibility.Visible;
            ConfigFileDipSwitch.CoverImage.Visibility = Visibility.Collapsed;
            ConfigFileDipSwitch.KeymapDipSwitch.Visibility = Visibility.Hidden;
            ConfigFileDipSwitch.ForDialogImage.Visibility = Visibility.Visible;

            Owner = Application.Current.MainWindow;

            Loaded += (s, e) => {
                OKButton.Focus();
            };
        }

        private void ClickCloseButton(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void ClickEscCommand(object sender, ExecutedRoutedEventArgs e)
        {
            Close();
        }

        public void SetDatas(KeyboardData keyboardData, bool[] dipSwitch)
        {
            bool[] diff = new bool[6];
            // キーボードのスイッチと設定ファイルのスイッチが違う場合にTrueを入れる
            for (var i = 0; i < 6; i++) diff[i] = !(keyboardData.DipSwitch[i] == dipSwitch[i]);

            // Only the keyboard set carries the diff array; the config file set is published
            // without one.
            viewModel.eventAggregator.GetEvent<UpdateDipSwitchEvent>().
                            Publish(new UpdateDipSwitchEventEntity(keyboardData.DipSwitch, "KeyboardDipSwitch", diff));
            viewModel.eventAggregator.GetEvent<UpdateDipSwitchEvent>().
                            Publish(new UpdateDipSwitchEventEntity(dipSwitch, "ConfigFileDipSwitch"));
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
            // Each coordinate is multiplied by the device transform and divided by the dpi value.
            // For example, with M11 at 1.5 and a dpi value of 1.5, a main window Left of 300 gives
            // 300 * 1.5 / 1.5 = 300.
            Left = Application.Current.MainWindow.Left * transformToDevice.M11 / dpi;

            Height = Application.Current.MainWindow.Height;
            Width = Application.Current.MainWindow.Width;

            // Manual makes WPF keep the Top and Left set above instead of placing the window
            // itself.
            return defaultStartupLocation;
        }
    }
}
