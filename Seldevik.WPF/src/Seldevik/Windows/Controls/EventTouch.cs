/*
 * Counts how often a Window is activated and records when that last happened. Setting the
 * OnActivated attached property to true subscribes one shared static handler to the window's
 * Activated event, and setting it to false unsubscribes it. Each activation then updates two
 * read-only attached properties on that window: a running Count and a LastTicks timestamp.
 */
namespace Seldevik.Windows.Controls
{
    using System;
    using System.Windows;

    public static class EventTouch
    {
        public static readonly DependencyProperty OnActivatedProperty = DependencyProperty.RegisterAttached(bf.ace(40035), typeof(bool), typeof(EventTouch), new FrameworkPropertyMetadata(bi.aci(2) != 0, new PropertyChangedCallback(EventTouch.OnActivatedChanged)));

        /// <summary>
        /// Count and LastTicks are read-only attached properties, so only code holding these public
        /// keys can write them.
        /// </summary>
        public static readonly DependencyPropertyKey CountPropertyKey = DependencyProperty.RegisterAttachedReadOnly(bf.ace(40853), typeof(long), typeof(EventTouch), new FrameworkPropertyMetadata((long)bi.aci(2)));

        /// <summary>
        /// The plain DependencyProperty taken from each key is used for reads by the getters.
        /// </summary>
        private static readonly DependencyProperty CountProperty = CountPropertyKey.DependencyProperty;

        public static readonly DependencyPropertyKey LastTicksPropertyKey = DependencyProperty.RegisterAttachedReadOnly(bf.ace(40863), typeof(long), typeof(EventTouch), new FrameworkPropertyMetadata((long)bi.aci(2)));

        private static readonly DependencyProperty LastTicksProperty = LastTicksPropertyKey.DependencyProperty;

        public static bool GetOnActivated(Window fe)
        {
            return (bool)fe.GetValue(OnActivatedProperty);
        }

        public static void SetOnActivated(Window fe, bool use)
        {
            fe.SetValue(OnActivatedProperty, use);
        }

        private static void OnActivatedChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            Window window = target as Window;
            if (window != null)
            {
                // The callback runs only when the value actually changes, so repeated sets of true
                // do not subscribe the handler twice through this property.
                if ((bool)e.NewValue)
                {
                    window.Activated += EventTouch.OnWindowActivated;
                }
                else
                {
                    window.Activated -= EventTouch.OnWindowActivated;
                }
            }
        }

        public static long GetCount(FrameworkElement fe)
        {
            return (long)fe.GetValue(CountProperty);
        }

        public static long GetLastTicks(FrameworkElement fe)
        {
            return (long)fe.GetValue(LastTicksProperty);
        }

        private static void OnWindowActivated(object sender, EventArgs e)
        {
            // The sender is the Window the handler was attached to, and Window derives from
            // FrameworkElement.
            FrameworkElement frameworkElement = (FrameworkElement)sender;
            // Count is read, advanced and written back through the key, starting from the metadata
            // default.
            frameworkElement.SetValue(CountPropertyKey, GetCount(frameworkElement) + bi.aci(1));
            // DateTime.Now.Ticks is local time in 100-nanosecond units.
            frameworkElement.SetValue(LastTicksPropertyKey, DateTime.Now.Ticks);
        }
    }
}
