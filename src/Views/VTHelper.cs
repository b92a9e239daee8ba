using System.Windows;
using System.Windows.Media;

namespace PelreNor.Views
{
    /// <summary>
    /// ビジュアルツリーを辿る処理
    /// </summary>
    public class VTHelper
    {
        /// <summary>The nearest ancestor of type T, or null when there is none.</summary>
        public T GetParentObject<T>(DependencyObject child) where T : DependencyObject
        {
            var parent = Parent(child);
            while (parent != null && !(parent is T))
            {
                parent = Parent(parent);
            }
            return parent as T;
        }

        /// <summary>Text elements such as a Run are not visuals; their parent is the logical one.</summary>
        private static DependencyObject Parent(DependencyObject child)
        {
            if (child == null)
            {
                return null;
            }
            return child is Visual ? VisualTreeHelper.GetParent(child) : LogicalTreeHelper.GetParent(child);
        }
    }
}
