/*
 * Adds an attachable nullable-bool property that a Window's style or binding can set; whenever its
 * value changes on a Window, the new value is copied into that window's DialogResult.
 */
namespace Seldevik.Windows.Controls
{
    using System.Windows;

    public static class DialogCloser
    {
        public static readonly DependencyProperty DialogResultProperty = DependencyProperty.RegisterAttached(bf.ace(40048), typeof(bool?), typeof(DialogCloser), new PropertyMetadata(new PropertyChangedCallback(DialogCloser.OnDialogResultChanged)));

        private static void OnDialogResultChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            Window window = target as Window;
            // The property can be attached to any DependencyObject, so non-Window targets are
            // silently ignored.
            if (window != null)
            {
                // A null new value becomes a null DialogResult.
                window.DialogResult = e.NewValue as bool?;
            }
        }

        public static void SetDialogResult(Window target, bool? value)
        {
            target.SetValue(DialogResultProperty, value);
        }

        public static bool? GetDialogResult(Window target)
        {
            return (bool?)target.GetValue(DialogResultProperty);
        }
    }
}
