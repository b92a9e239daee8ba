using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace PelreNor.Commands
{
    /// <summary>
    /// Runs a command each time the selection of a ComboBox or TabControl changes from one item to
    /// another, after its bound SelectedIndex has taken the new value. The first selection, made
    /// while the control loads, runs nothing.
    /// </summary>
    public static class SelectionChangedCommand
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.RegisterAttached(
            "Command", typeof(ICommand), typeof(SelectionChangedCommand), new PropertyMetadata(null, CommandChanged));

        public static ICommand GetCommand(DependencyObject obj) => (ICommand)obj.GetValue(CommandProperty);

        public static void SetCommand(DependencyObject obj, ICommand value) => obj.SetValue(CommandProperty, value);

        private static void CommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Selector selector && e.OldValue == null)
            {
                selector.SelectionChanged += (sender, args) =>
                {
                    if (args.OriginalSource == selector && args.RemovedItems.Count > 0)
                    {
                        GetCommand(selector)?.Execute(null);
                    }
                };
            }
        }
    }
}
