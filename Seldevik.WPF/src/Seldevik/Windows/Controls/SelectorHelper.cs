/*
 * Adds an attached DisableSelection flag to Selector controls that undoes every selection as soon
 * as it happens. Setting the flag to true subscribes a SelectionChanged handler, and setting it to
 * false removes it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Seldevik.Windows.Controls;

public static class SelectorHelper {
    public static readonly DependencyProperty DisableSelectionProperty =
        DependencyProperty.RegisterAttached("DisableSelection", typeof(bool),
        typeof(SelectorHelper), new FrameworkPropertyMetadata(OnDisableSelectionChanged));

    public static bool GetDisableSelection(Selector selector) {
        return (bool)selector.GetValue(DisableSelectionProperty);
    }

    public static void SetDisableSelection(Selector selector,
                                           bool value) {
        selector.SetValue(DisableSelectionProperty, value);
    }

    static void OnDisableSelectionChanged(DependencyObject sender,
                                          DependencyPropertyChangedEventArgs e) {
        Selector selector = (Selector)sender;

        // Only the new value is checked, so setting true twice attaches the handler twice.
        if((bool)e.NewValue) {
            selector.SelectionChanged += OnSelectionChanged;
        } else {
            selector.SelectionChanged -= OnSelectionChanged;
        }
    }

    static void OnSelectionChanged(object sender,
                                   SelectionChangedEventArgs e) {
        (sender as Selector).SelectedItem = null;
        e.Handled = true;
    }
}
