using System.Windows.Media;

namespace System.Windows
{
    /// <summary>
    /// Wraps a subset of the WPF VisualTreeHelper methods into methods on the FrameworkElement.
    /// </summary>
    public static class VisualTreeHelperExtension
    {
        /// <summary>
        /// Find the closest ancestor of specified type.
        /// </summary>
        public static T FindParent<T>(this DependencyObject child) where T : DependencyObject
        {
            // GetParent accepts only Visual or Visual3D; other elements throw, and the child
            // itself is never tested.
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);

            // we've reached the end of the tree
            if (parentObject == null)
                return null;

            // check if the parent matches the type we're looking for
            T parent = parentObject as T;
            if (parent != null)
                return parent;
            else
                // use recursion to proceed with next level
                return parentObject.FindParent<T>();
        }
    }
}
