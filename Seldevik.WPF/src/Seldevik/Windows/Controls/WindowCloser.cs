/*
 * Lets a binding close a window. Setting the attached Result value sets DialogResult when the
 * window can take it, and otherwise just closes the window.
 */
using System;
using System.Reflection;
using System.Windows;

namespace Seldevik.Windows.Controls
{
    public static class WindowCloser
    {
        /// <summary>
        /// The callback runs only when the value changes, so setting the same result twice does
        /// nothing the second time.
        /// </summary>
        public static readonly DependencyProperty ResultProperty = DependencyProperty.RegisterAttached("Result", typeof(bool?), typeof(WindowCloser), new PropertyMetadata(OnResultPropertyChanged));

    	private static void OnResultPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
    	{
    	    var win = source as Window;
    		if (win == null)
            {
                return;
            }

            if (IsWindowClosable(win))
            {
                try
                {
                    // Assigning DialogResult throws InvalidOperationException when the window was
                    // not opened with ShowDialog, and the catch then falls back to a plain Close.
                    win.DialogResult = e.NewValue as bool?;
                }
                catch (InvalidOperationException)
                {
                    win.Close();
                }
            }
            else
                win.Close();
        }

        public static void SetResult(Window target, bool? value)
        {
            target.SetValue(ResultProperty, value);
        }
        
        public static bool? GetResult(Window target)
        {
            return (bool?)target.GetValue(ResultProperty);
        }

        private static bool IsWindowClosable(Window win)
        {
            // Reads Window's non-public _canClose field by reflection to decide between setting
            // DialogResult and closing.
            return (bool)typeof(Window).GetField("_canClose", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(win);
        }
    }
}
