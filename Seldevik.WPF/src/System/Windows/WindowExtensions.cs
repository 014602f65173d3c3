using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace System.Windows
{
  /// <summary>A Window instance extensions module.</summary>
  public static class WindowExtensions
  {
    /// <summary>Sets an owner of a window instance and shows it as a modal dialog.</summary>
    /// <param name="window">A window to be shown as a modal dialog.</param>
    /// <param name="owner">An owner window.</param>
    public static bool? ShowDialog(this Window window, Window owner)
    {
      if (window == null)
        throw new ArgumentNullException(nameof (window));
      window.Owner = owner;
      window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
      return window.ShowDialog();
    }

    /// <summary>Moves a Window to the lower right corner.</summary>
    public static void PlaceToRightBottomCorner(this Window window)
    {
      // ActualWidth and ActualHeight are zero until the window has been laid out, so call this
      // after layout.
      Rect workArea = SystemParameters.WorkArea;
      window.Top = workArea.Height - window.ActualHeight;
      window.Left = workArea.Width - window.ActualWidth;
    }

    /// <summary>Moves a Window to the upper right corner.</summary>
    public static void PlaceToRightTopCorner(this Window window)
    {
      Rect workArea = SystemParameters.WorkArea;
      window.Top = workArea.Top;
      window.Left = workArea.Width - window.ActualWidth;
    }

    /// <summary>Gets a window instance's current location and size as a Rect object.</summary>
    public static Rect GetWindowRect(this Window me)
    {
      // Width and Height are NaN unless set explicitly, for example when the window sizes to
      // content.
      return new Rect(me.Left, me.Top, me.Width, me.Height);
    }

    /// <summary>Restores a window to a specified state and position.</summary>
    public static void RestoreWindowState(this Window window, WindowState state, double left, double top,
      double width, double height)
    {
      // Only Normal and Maximized are restored. Minimized and other states leave the window
      // unchanged.
      if (state == WindowState.Normal)
      {
        // A zero or negative size, such as that of Rect.Empty, keeps the current placement and
        // only sets the state.
        if (width > 0.0 && height > 0.0)
        {
          WindowExtensions.KeepInsideWorkArea(ref left, ref top, ref width, ref height);
          window.Left = left;
          window.Top = top;
          window.Width = width;
          window.Height = height;
        }

        window.WindowState = WindowState.Normal;
        return;
      }

      if (state != WindowState.Maximized)
        return;
      window.WindowState = WindowState.Maximized;
    }

    /// <summary>Restores a window to a specified state and position.</summary>
    public static void RestoreWindowState(this Window window, WindowState state, Rect rect)
    {
      window.RestoreWindowState(state, rect.Left, rect.Top, rect.Width, rect.Height);
    }

    /// <summary>Applies <paramref name="window" /> instance's position and size info into <paramref name="settings" />.</summary>
    public static void SaveWindowState(this Window window, ApplicationSettingsBase settings)
    {
      try
      {
        // The settings must expose <TypeName>State and <TypeName>Rect, e.g. MainWindowState and
        // MainWindowRect.
        string str = ((IEnumerable<string>) window.GetType().Name.Split('.')).Last<string>();
        Type type = settings.GetType();
        // A missing property throws inside the try and is swallowed. State may already be written
        // when Rect fails.
        type.GetProperty(str + "State", typeof (WindowState)).SetValue((object) settings, (object) window.WindowState,
          (object[]) null);
        type.GetProperty(str + "Rect", typeof (Rect))
          .SetValue((object) settings, (object) window.GetWindowRect(), (object[]) null);
      }
      catch (Exception ex)
      {
      }
    }

    /// <summary>Restores <paramref name="window" /> instance's position and size info from <paramref name="settings" />.</summary>
    public static void RestoreWindowState(this Window window, ApplicationSettingsBase settings)
    {
      try
      {
        // Same naming rule as SaveWindowState. Any failure leaves the window as it is.
        string str = ((IEnumerable<string>) window.GetType().Name.Split('.')).Last<string>();
        WindowState state;
        Rect rect;
        Type type = settings.GetType();
        state =
          (WindowState) type.GetProperty(str + "State",
              typeof (WindowState))
            .GetValue((object) settings, (object[]) null);
        rect = (Rect) type
          .GetProperty(str + "Rect", typeof (Rect))
          .GetValue((object) settings, (object[]) null);

        window.RestoreWindowState(state, rect);
      }
      catch (Exception ex)
      {
      }
    }

    /// <summary>Makes a window placement adjustment so that a window always remains inside work area.</summary>
    private static void KeepInsideWorkArea(ref double left, ref double top, ref double width, ref double height)
    {
      Rect workArea = SystemParameters.WorkArea;
      // The size is clamped first so that the later shift cannot move the window past the left or
      // top edge.
      if (workArea.Width < width)
        width = workArea.Width;
      if (workArea.Height < height)
        height = workArea.Height;
      if (left < 0.0)
        left = 0.0;
      if (top < 0.0)
        top = 0.0;
      // E.g. with a work area right edge of 1920, left 1800 and width 400 give left 1520.
      if (left + width > workArea.Right)
        left = workArea.Right - width;
      if (top + height <= workArea.Bottom)
        return;
      top = workArea.Bottom - height;
    }
  }
}
