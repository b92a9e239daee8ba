/*
 * Code-behind for the start page: it shows the processing overlay, the DIP switch cover image and
 * the mouse cursor at construction, and calls the view model's Loaded once the control loads. It
 * also forwards pointing-stick hover to the view model and swallows key presses while the
 * processing overlay is visible.
 */
using System;
using System.Windows.Input;
using System.Windows.Controls;
using PelreNor.ViewModels;

namespace PelreNor.Views
{
    public partial class StartPage : UserControl
    {
        private StartPageViewModel viewModel;

        private bool isMouseDownOther = false;

        public StartPage()
        {
            InitializeComponent();

            Processing.Visibility = System.Windows.Visibility.Visible;

            KeymapDipSwitch.CoverImage.Visibility = System.Windows.Visibility.Visible;
            KeymapDipSwitch.ForDialogImage.Visibility = System.Windows.Visibility.Hidden;

            MouseCursor.Visibility = System.Windows.Visibility.Visible;

            if (DataContext != null)
            {
                viewModel = DataContext as StartPageViewModel;
                // The view model's Loaded runs on the control's Loaded event rather than in the
                // constructor, so it runs once the page is in the visual tree.
                Loaded += (s, args) =>
                {
                    viewModel.Loaded();
                };
            }
        }

        private void PreviewMouseLeftButtonDownCommand(object sender, MouseButtonEventArgs e)
        {
            Type[] targetTypeArray =
            {
                typeof(AssignKey),
                typeof(VirtualKeyboard),
                typeof(TabItem),
                typeof(SlideAndTapKey)
            };

            foreach (Type targetType in targetTypeArray)
            {
                // Compares exact runtime types, so a subclass of one of these four types does not
                // match; a press on any other element sets isMouseDownOther.
                if (e.Source.GetType() == targetType) return;
            }
            isMouseDownOther = true;
        }

        private void PreviewMouseLeftButtonUpCommand(object sender, MouseButtonEventArgs e)
        {
            if (isMouseDownOther)
            {
                isMouseDownOther = false;
            }
        }

        private void PointingStickTap_MouseEnter(object sender, MouseEventArgs e)
        {
            viewModel.ShowPointingStickLineCommand();
        }

        private void PointingStickTap_MouseLeave(object sender, MouseEventArgs e)
        {
            viewModel.HidePointingStickLineCommand();
        }

        private void Grid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // While the processing overlay is visible, every key press reaching this grid is
            // marked handled so it goes no further.
            if (Processing.RootGrid.Visibility == System.Windows.Visibility.Visible) e.Handled = true;
        }
    } 
}
