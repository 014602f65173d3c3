/*
 * Reads typed values from the attributes of XML elements, falling back to a default when an
 * attribute is absent. It also forwards routed-event raising and handler registration to whichever
 * WPF element kind a DependencyObject turns out to be. The two classes share no state and do not
 * call each other.
 */
using System;
using System.Linq;
using System.Xml;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Concurrent;
using System.Windows.Interactivity;

namespace Seldevik.Windows
{
    public class XmlReaderBase
    {
        public System.Guid ReadId(System.Xml.XmlElement xelem) => new System.Guid(xelem.GetAttribute(@"ID"));

        /// <summary>
        /// Splits on single spaces and takes the first and last pieces, so "3 4" gives (3, 4), "1 2
        /// 3" gives (1, 3), and a lone "5" gives (5, 5); a missing attribute gives (0, 0).
        /// </summary>
        public System.Windows.Point ReadPoint(System.Xml.XmlElement xelem, string name)
        {
            double x = default;
            double y = default;
            if(xelem.HasAttribute(name))
            {
                var val = xelem.GetAttribute(name);
                var split = val.Split(' ');
                x = Convert.ToDouble(split.First());
                y = Convert.ToDouble(split.Last());
                return new System.Windows.Point(x, y);
            }

            return new Point(0, 0);
        }

        /// <summary>
        /// A present but malformed value makes Convert throw; the default applies only when the
        /// attribute is absent.
        /// </summary>
        public int ReadInt32(System.Xml.XmlElement xelem, string name, int defaultValue = 0)
        {
            if(xelem.HasAttribute(name))
                return Convert.ToInt32(xelem.GetAttribute(name));
            return defaultValue;
        }

        public bool ReadBoolean(System.Xml.XmlElement xelem, string name, bool defaultValue = false)
        {
            if(xelem.HasAttribute(name))
                return Convert.ToBoolean(xelem.GetAttribute(name));
            return defaultValue;
        }

        public string ReadString(System.Xml.XmlElement xelem, string name, string defaultValue = null)
        {
            if(xelem.HasAttribute(name))
                return xelem.GetAttribute(name);
            return defaultValue;
        }

        public double ReadDouble(System.Xml.XmlElement xelem, string name, double defaultValue = 0d)
        {
            if(xelem.HasAttribute(name))
                return Convert.ToDouble(xelem.GetAttribute(name));
            return defaultValue;
        }
    }
}
internal static class RoutedEventHelper
{
    #region XAML

    #region Routed events
    /// <summary>
    /// Anything that is neither a UIElement nor a ContentElement, including null, falls through
    /// both branches and is ignored without error.
    /// </summary>
    internal static void RaiseEvent(System.Windows.DependencyObject element, RoutedEventArgs args)
    {
        if(element is System.Windows.UIElement)
            (element as System.Windows.UIElement)?.RaiseEvent(args);
        else if(element is System.Windows.ContentElement)
            (element as System.Windows.ContentElement)?.RaiseEvent(args);
    }

    internal static void AddHandler(System.Windows.DependencyObject element, System.Windows.RoutedEvent routedEvent, System.Delegate handler)
    {
        if(element is System.Windows.UIElement)
            (element as System.Windows.UIElement)?.AddHandler(routedEvent, handler);
        else if(element is System.Windows.ContentElement)
            (element as System.Windows.ContentElement)?.AddHandler(routedEvent, handler);
    }

    /// <summary>
    /// Uses the same type dispatch as AddHandler, so a handler is removed only from the kind of
    /// element it could have been added to.
    /// </summary>
    internal static void RemoveHandler(System.Windows.DependencyObject element, System.Windows.RoutedEvent routedEvent, System.Delegate handler)
    {
        if(element is System.Windows.UIElement)
            (element as System.Windows.UIElement)?.RemoveHandler(routedEvent, handler);
        else if(element is System.Windows.ContentElement)
            (element as System.Windows.ContentElement)?.RemoveHandler(routedEvent, handler);
    }
    #endregion
    #endregion
}
