/*
 * Code-behind for the firmware update page: the constructor puts the embedded Processing overlay
 * and the keymap DIP switch into their starting state, mouse enter and leave over the pointing
 * stick hit area call view model commands that show or hide its line, and key presses are
 * swallowed while the processing grid is visible.
 */
using PelreNor.ViewModels;
using System.Windows.Controls;
using System.Windows.Input;

namespace PelreNor.Views
{
    /// <summary>
    /// ファームアップページ
    /// </summary>
    public partial class FirmupPage : UserControl
    {
        private FirmupPageViewModel viewModel;

        /// <summary>
        /// Constructor
        /// </summary>
        public FirmupPage()
        {
            InitializeComponent();

            Processing.Visibility = System.Windows.Visibility.Visible;
            Processing.ProcessingKeyboard.Visibility = System.Windows.Visibility.Hidden;
            this.KeymapDipSwitch.CoverImage.Visibility = System.Windows.Visibility.Visible;
            this.KeymapDipSwitch.ForDialogImage.Visibility = System.Windows.Visibility.Hidden;

            if (this.DataContext != null)
            {
                // The mouse handlers below call into viewModel, so they rely on this cast having
                // found a FirmupPageViewModel.
                this.viewModel = this.DataContext as FirmupPageViewModel;
            }
        }

        /// <summary>
        /// マウスが当たり判定に入った時のイベント
        /// </summary>
        private void PointingStickTap_MouseEnter(object sender, MouseEventArgs e)
        {
            this.viewModel.ShowPointingStickLineCommand();
        }

        /// <summary>
        /// マウスが当たり判定から抜けた時のイベント
        /// </summary>
        private void PointingStickTap_MouseLeave(object sender, MouseEventArgs e)
        {
            this.viewModel.HidePointingStickLineCommand();
        }

        /// <summary>
        /// キー入力無効化
        /// </summary>
        private void Grid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (this.Processing.RootGrid.Visibility == System.Windows.Visibility.Visible)
            {
                // Marking the preview event handled stops the key from reaching any control inside
                // the page.
                e.Handled = true;
            }
        }
    }
}
