// Stand-in for ActiproSoftware's shared WPF controls (not served by any registry): the members
// Babel's XAML and code use, built on the plain WPF controls.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ActiproSoftware.Windows
{
    public delegate void CancelRoutedEventHandler(object sender, CancelRoutedEventArgs e);

    /// <summary>Routed event data that a handler can cancel.</summary>
    public class CancelRoutedEventArgs : RoutedEventArgs
    {
        public CancelRoutedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source)
        {
        }

        public bool Cancel { get; set; }

        protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
        {
            ((CancelRoutedEventHandler)genericHandler)(genericTarget, this);
        }
    }
}

namespace ActiproSoftware.Windows.DocumentManagement
{
    /// <summary>A reference to a document, such as an entry of a recent-documents list.</summary>
    public interface IDocumentReference
    {
        Uri Location { get; }
    }
}

namespace ActiproSoftware.Windows.Controls
{
    /// <summary>
    /// A button that raises PopupOpening, then Click, and then opens its PopupContent unless a
    /// PopupOpening handler cancelled it.
    /// </summary>
    public class PopupButton : Button
    {
        public static readonly RoutedEvent PopupOpeningEvent = EventManager.RegisterRoutedEvent(
            "PopupOpening", RoutingStrategy.Bubble, typeof(CancelRoutedEventHandler), typeof(PopupButton));

        public static readonly DependencyProperty PopupContentProperty = DependencyProperty.Register(
            "PopupContent", typeof(object), typeof(PopupButton));

        private Popup popup;

        public PopupButton()
        {
            ToolTip = ActiproSoftware.Products.Shared.SR.GetString(ActiproSoftware.Products.Shared.SRName.PopupButtonToolTip.ToString());
        }

        public event CancelRoutedEventHandler PopupOpening
        {
            add { AddHandler(PopupOpeningEvent, value); }
            remove { RemoveHandler(PopupOpeningEvent, value); }
        }

        public object PopupContent
        {
            get { return GetValue(PopupContentProperty); }
            set { SetValue(PopupContentProperty, value); }
        }

        protected override void OnClick()
        {
            var args = new CancelRoutedEventArgs(PopupOpeningEvent, this);
            RaiseEvent(args);
            base.OnClick();
            if (args.Cancel || PopupContent == null) return;
            if (popup == null)
                popup = new Popup { PlacementTarget = this, Placement = PlacementMode.Bottom, StaysOpen = false, Child = new ContentControl() };
            popup.DataContext = DataContext;
            ((ContentControl)popup.Child).Content = PopupContent;
            popup.IsOpen = true;
        }
    }

    /// <summary>A progress bar (the animation is the plain WPF one).</summary>
    public class AnimatedProgressBar : ProgressBar
    {
    }
}

namespace ActiproSoftware.Windows.Themes
{
    /// <summary>Window chrome attached to a window through SetChrome; null detaches it.</summary>
    public class WindowChrome
    {
        public static readonly DependencyProperty ChromeProperty = DependencyProperty.RegisterAttached(
            "Chrome", typeof(WindowChrome), typeof(WindowChrome));

        public static void SetChrome(Window window, WindowChrome chrome)
        {
            window.SetValue(ChromeProperty, chrome);
        }
    }
}
