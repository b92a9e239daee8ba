// Stand-in for MahApps.Metro, which NuGet does not serve here: only the members the program calls.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// A window with the property that switches its close button. This stand-in keeps the system's
    /// title bar, whose close button follows the system menu's Close item, so the property only
    /// holds the state.
    /// </summary>
    public class MetroWindow : Window
    {
        public static readonly DependencyProperty IsCloseButtonEnabledProperty =
            DependencyProperty.Register(nameof(IsCloseButtonEnabled), typeof(bool), typeof(MetroWindow), new PropertyMetadata(true));

        public bool IsCloseButtonEnabled
        {
            get { return (bool)GetValue(IsCloseButtonEnabledProperty); }
            set { SetValue(IsCloseButtonEnabledProperty, value); }
        }
    }
}
