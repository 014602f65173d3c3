/*
 * Packs an element's rendered width and height into a Size.
 */
namespace System.Windows
{
    public static class FrameworkElementMethods
    {
        public static Size ActualSize(this FrameworkElement fe)
        {
            return new Size(fe.ActualWidth, fe.ActualHeight);
        }
    }
}
