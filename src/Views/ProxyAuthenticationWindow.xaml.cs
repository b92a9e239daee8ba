/*
 * Asks for proxy credentials and hands them back through public fields that the caller reads after
 * the window closes. The caller fills the controls with SetDefaultValues. Submitting, by button or
 * Return key, copies the URL, user name and password into the fields, while the cancel button and
 * Esc set IsCanceled instead. Placement over the main window needs the view model taken from
 * DataContext.
 */
using System.Windows;
using System.Windows.Input;

using PelreNor.ViewModels;

namespace PelreNor.Views
{
    public partial class ProxyAuthenticationWindow
    {
        /// <summary>
        /// These keep their empty defaults unless submit runs; SetDefaultValues changes only the
        /// controls, not these fields.
        /// </summary>
        public string Username = "";
        public string Password = "";
        public string ProxyUrl = "";
        /// <summary>
        /// Only the cancel and Esc handlers set this to true.
        /// </summary>
        public bool IsCanceled = false;

        private ProxyAuthenticationWindowViewModel viewModel = null;

        public ProxyAuthenticationWindow()
        {
            InitializeComponent();
            if (DataContext != null)
            {
                // 継承先のビューモデルを設定
                viewModel = DataContext as ProxyAuthenticationWindowViewModel;
            }

            // StartupLocation reads viewModel, so this call must follow the assignment above.
            WindowStartupLocation = StartupLocation();
            Owner = Application.Current.MainWindow;

            Loaded += (s, e) => {
                LeftButton.Focus();
            };
        }

        public void SetDefaultValues(string proxyUrl, string username, string password)
        {
            ProxyUrlLabel.Content = proxyUrl;
            UsernameTextBox.Text = username;
            PasswordTextBox.Password = password;
        }

        private void ClickSubmitButton(object sender, RoutedEventArgs e)
        {
            // The cast holds when SetDefaultValues has put a string into the label.
            ProxyUrl = (string)ProxyUrlLabel.Content;
            Username = UsernameTextBox.Text;
            Password = PasswordTextBox.Password;
            Close();
        }

        private void ClickCancelButton(object sender, RoutedEventArgs e)
        {
            IsCanceled = true;
            Close();
        }

        private void ClickEscCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // This path leaves Username, Password and ProxyUrl at their previous values.
            IsCanceled = true;
            Close();
        }

        private void OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Passing null arguments works because the submit handler does not read them.
                ClickSubmitButton(null, null);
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

            return defaultStartupLocation;
        }
    }
}
