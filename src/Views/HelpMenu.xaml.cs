/*
 * Menu control with a help toggle button and an edit toggle button, of which the IsEditMenu
 * dependency property keeps one visible and the other collapsed. Each toggle button's checked
 * state is bound to whether its context menu is open, and that menu is placed just below the
 * button with matching right edges. Right mouse button presses and releases are marked handled.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace PelreNor.Views
{
    /// <summary>
    /// ヘルプメニュー
    /// </summary>
    public partial class HelpMenu : UserControl
    {
        /// <summary>
        /// Dependency Property
        /// </summary>
        public static readonly DependencyProperty IsEditMenuProperty = DependencyProperty.Register("IsEditMenu", typeof(bool), typeof(HelpMenu), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (s, e) =>
            {
                // Runs on each change of IsEditMenu, which binds two-way by default; true shows
                // the edit button and collapses the help button, false does the reverse.
                HelpMenu thisHelpMenu = s as HelpMenu;
                if (thisHelpMenu.IsEditMenu)
                {
                    thisHelpMenu.HelpMenuToggleButton.Visibility = Visibility.Collapsed;
                    thisHelpMenu.EditMenuToggleButton.Visibility = Visibility.Visible;
                }
                else
                {
                    thisHelpMenu.HelpMenuToggleButton.Visibility = Visibility.Visible;
                    thisHelpMenu.EditMenuToggleButton.Visibility = Visibility.Collapsed;
                }
            }));

        /// <summary>
        /// Dependency Property
        /// </summary>
        public bool IsEditMenu
        {
            get { return (bool)GetValue(IsEditMenuProperty); }
            set { SetValue(IsEditMenuProperty, value); }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public HelpMenu()
        {
            InitializeComponent();
            // Matches the false default of IsEditMenu, since the change callback does not run for
            // a property's default value.
            HelpMenuToggleButton.Visibility = Visibility.Visible;
            EditMenuToggleButton.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// ToogleButton Loaded event
        /// </summary>
        private void ToggleButton_Loaded(object sender, RoutedEventArgs e)
        {
            var toggleButton = ((ToggleButton)sender);
            // With IsChecked bound to the menu's IsOpen, opening or closing the menu checks or
            // unchecks the button, and toggling the button opens or closes the menu.
            toggleButton.SetBinding(ToggleButton.IsCheckedProperty, new System.Windows.Data.Binding("IsOpen")
            {
                Source = toggleButton.ContextMenu
            });
            toggleButton.ContextMenu.Placement = PlacementMode.Custom;
            toggleButton.ContextMenu.PlacementTarget = sender as UIElement;
            toggleButton.ContextMenu.CustomPopupPlacementCallback =
                (popupSize, targetSize, offset) =>
                    new[] { new CustomPopupPlacement
                {
                    // The point is relative to the button: a 40x30 button and a 200 wide menu give
                    // (-160, 30), putting the menu's right edge under the button's right edge.
                    Point = new Point(
                        targetSize.Width - popupSize.Width, targetSize.Height
                        )
                }
                    };
        }

        /// <summary>
        /// MouseRightButtonUp event
        /// </summary>
        private void MouseRightButtonUpCommand(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        /// <summary>
        /// MouseRightButtonDown event
        /// </summary>
        private void MouseRightButtonDownCommand(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
    }
}
