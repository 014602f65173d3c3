using System;
using System.Windows;

namespace Seldevik.Windows
{
/// <summary>A DependencyObject module that contains functional extensions.</summary>
public static class DependencyObjectMethods
{
    /// <summary>
    /// Sets a DependencyProperty instance of a DependencyObject instance with a DynamicResourceExtension-instance that contains the specified resourceKey.
    /// </summary>
    /// <param name="d">A DependencyObject instance.</param>
    public static void SetDynamicResource(
        this DependencyObject d,
        DependencyProperty property,
        object resourceKey)
    {
        // With no service provider this yields a resource reference that is resolved and kept up
        // to date from the element's resources once it is set.
        object obj = new DynamicResourceExtension(resourceKey).ProvideValue((IServiceProvider) null);
        d.SetValue(property, obj);
    }

    /// <summary>
    /// Returns an ancestor window instance of a DependencyObject.
    /// </summary>
    /// <param name="current">A DependencyObject instance.</param>
    public static Window GetTopParent(this DependencyObject current)
    {
        // Walks the logical tree only. Returns current itself if it is a Window, and null when no
        // Window ancestor is found, e.g. for template parts.
        while (current != null && !(current is Window))
            current = LogicalTreeHelper.GetParent(current);
        return current as Window;
    }
}
}
