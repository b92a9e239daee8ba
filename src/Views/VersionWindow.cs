using System.Windows;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using PelreNor.Models;
using PelreNor.ViewModels;

namespace PelreNor.Views
{
    /// <summary>
    /// VersionWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class VersionWindow : Window
    {
        /// <summary>
        /// Set from DataContext in the constructor. It stays null if DataContext is null or is not
        /// a VersionWindowViewModel.
        /// </summary>
        VersionWindowViewModel viewModel;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public VersionWindow()
        {
            // This must run first, because it creates the named elements used below, such as
            // ApplicationDetailTextBlock and OkButton.
            this.InitializeComponent();

            // アプリ名・バージョン・著作権
            ApplicationDetailTextBlock.Text = Properties.Resources.VersionWindow_AppTitle + " " + ToolUtility.GetToolVersion()
                + "\n" + Properties.Resources.VersionWindow_Copyright;

            // ViewModel
            if (DataContext != null)
            {
                // A DataContext of any other type gives null here, and StartupLocation would then
                // throw when it reads viewModel.screenManager.
                viewModel = DataContext as VersionWindowViewModel;
            }

            // ウィンドウ位置
            WindowStartupLocation = StartupLocation();

            // 親ウィンドウ
            Owner = Application.Current.MainWindow;

            // Focus is set in Loaded because a control cannot take keyboard focus before the
            // window is shown.
            Loaded += (s, e) =>
            {
                OkButton.Focus();
            };
        }

        /// <summary>
        /// OKで終了
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClickOkButton(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// ESCキーで終了
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ClickEscCommand(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Changes the margin only when the work area is under 1000 high or under 1360 wide;
        /// otherwise the existing margin is kept. For example, a height of 900 with a vertical
        /// offset of 0 gives Top = ((900 - 310) / 2 - 345 + 0) / 2 = -25.
        /// </summary>
        public void getCurrentPosition()
        {
            Thickness margin = VersionWindowDialog.Margin;
            //作業領域のサイズを取得し、それを基に位置を調整する
            double ownerH = SystemParameters.WorkArea.Height;
            double ownerW = SystemParameters.WorkArea.Width;
            // Finds the first open MainWindow; if none is open, mainWindow is null and the next
            // line throws.
            MainWindow mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
            double horizontalOffset = mainWindow.MainScrollViewer.HorizontalOffset;
            double verticalOffset = mainWindow.MainScrollViewer.VerticalOffset;
            if (ownerH < 1000)
            {
                margin.Top = (((ownerH - 310) / 2) - 345 + verticalOffset) / 2;
            }
            if (ownerW < 1360)
            {
                // For example, a width of 1280 with a horizontal offset of 0 gives Left = (390 -
                // 430) / 2 = -20.
                margin.Left = (((ownerW - 500) / 2) - 430 + horizontalOffset) / 2;
            }
            VersionWindowDialog.Margin = margin;
        }
        /// <summary>
        /// ダイアログの表示位置をオーナーウィンドウの表示位置を基準に決める
        /// </summary>
        public WindowStartupLocation StartupLocation()
        {
            // Manual makes WPF keep the Top and Left assigned below instead of centring the
            // dialog.
            System.Windows.WindowStartupLocation windowStartupLocation = System.Windows.WindowStartupLocation.Manual;

            var dpiAwareWindowSource = PresentationSource.FromVisual(Application.Current.MainWindow);
            // TransformToDevice converts WPF units to device pixels: M11 is the horizontal factor
            // and M22 the vertical one, 1.0 at 96 DPI and 1.5 at 144 DPI.
            Matrix m = dpiAwareWindowSource.CompositionTarget.TransformToDevice;

            // DPIを取得
            double standardDpi = viewModel.screenManager.GetDpiByGraphics();

            // 表示位置決定
            Top = Application.Current.MainWindow.Top * m.M22 / standardDpi;
            // The main window's position is multiplied by the device factor and divided by
            // screenManager's DPI value, so it is unchanged whenever the two are equal.
            Left = Application.Current.MainWindow.Left * m.M11 / standardDpi;

            // ダイアログとオーナーウィンドウは同じ大きさ
            Height = Application.Current.MainWindow.Height;
            Width = Application.Current.MainWindow.Width;

            return windowStartupLocation;
        }
    }
}
