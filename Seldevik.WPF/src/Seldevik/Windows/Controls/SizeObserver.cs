/*
 * Copies an element's actual rendered size into the attached ObservedSize property so that it can
 * be read or bound like any other dependency property. Setting Observe to true subscribes to
 * SizeChanged and writes the current size at once. Setting it to false stops later updates but
 * leaves the last value in place.
 */
using System.Windows;

namespace Seldevik.Windows.Controls;

public static class SizeObserver {
    public static readonly DependencyProperty ObserveProperty =
        DependencyProperty.RegisterAttached("Observe", typeof(bool),
        typeof(SizeObserver), new FrameworkPropertyMetadata(OnObserveChanged));

    /// <summary>
    /// Holds the latest ActualWidth and ActualHeight; it is written here and has no change
    /// callback.
    /// </summary>
    public static readonly DependencyProperty ObservedSizeProperty =
        DependencyProperty.RegisterAttached("ObservedSize", typeof(Size),
        typeof(SizeObserver));

    public static bool GetObserve(FrameworkElement fe) {
        return (bool)fe.GetValue(ObserveProperty);
    }

    public static void SetObserve(FrameworkElement fe, bool observe) {
        fe.SetValue(ObserveProperty, observe);
    }

    public static Size GetObservedSize(FrameworkElement fe) {
        return (Size)fe.GetValue(ObservedSizeProperty);
    }

    public static void SetObservedSize(FrameworkElement fe,
                                       Size observedSize) {
        fe.SetValue(ObservedSizeProperty, observedSize);
    }

    static void OnObserveChanged(DependencyObject sender,
                                 DependencyPropertyChangedEventArgs e) {
        FrameworkElement fe = (FrameworkElement)sender;

        if((bool)e.NewValue) {
            fe.SizeChanged += OnSizeChanged;
            // SizeChanged fires only on later changes, so the present size is copied here; before
            // the first layout it is 0 by 0.
            UpdateObservedSize(fe);
        } else {
            fe.SizeChanged -= OnSizeChanged;
        }
    }

    static void OnSizeChanged(object sender,
                              SizeChangedEventArgs e) {
        UpdateObservedSize((FrameworkElement)sender);
    }

    static void UpdateObservedSize(FrameworkElement fe) {
        // SetCurrentValue changes the value without replacing a binding set on ObservedSize, so a
        // binding there keeps receiving the size.
        fe.SetCurrentValue(ObservedSizeProperty, new Size(fe.ActualWidth, fe.ActualHeight));
    }
}
