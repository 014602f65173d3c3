using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Threading;

namespace System.Windows
{
  /// <summary>An extension module for Microsoft .NET Framework WPF <see cref="T:System.Windows.Application" /> class.</summary>
  public static class ApplicationExtensions
  {
    /// <summary>
    /// One handler for the whole AppDomain; each SetupExceptionHandler call replaces it.
    /// </summary>
    private static Action<Exception> exceptionHandler;

    /// <summary>Starts <see cref="T:System.Windows.Threading.Dispatcher" /> execution of the <paramref name="application" /> instance.</summary>
    /// <param name="application">A WPF <see cref="T:System.Windows.Application" /> instance.</param>
    public static void DoEvents(this Application application)
    {
      // A null application is ignored.
      if (application == null)
        return;
      // A synchronous Invoke at ContextIdle returns only after work queued at higher priorities,
      // such as layout and rendering, has run.
      application.Dispatcher.Invoke(DispatcherPriority.ContextIdle, new Action(() => { }));
    }

    /// <summary>Adds a handler to handle unhandled exceptions of a WPF <see cref="T:System.Windows.Application" /> instance and an exception handler <see cref="T:System.Action`1" />.</summary>
    /// <param name="application">A WPF <see cref="T:System.Windows.Application" /> instance.</param>
    /// <param name="handleException">A <see cref="T:System.Action`1" /> method signed as <c>Sub(Exception)</c> for handling exceptions.</param>
    public static void SetupExceptionHandler(this Application application,
      Action<Exception> handleException = null)
    {
      ApplicationExtensions.exceptionHandler = handleException;
      // A null argument falls back to the message box handler.
      if (ApplicationExtensions.exceptionHandler == null)
        ApplicationExtensions.exceptionHandler = ApplicationExtensions.ShowException;

      // Each call adds both subscriptions again, so calling twice runs the handler twice per
      // exception.
      AppDomain.CurrentDomain.UnhandledException += ApplicationExtensions.OnUnhandledException;
      application.DispatcherUnhandledException += ApplicationExtensions.OnDispatcherUnhandledException;
    }

    private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
      // ExceptionObject need not be an Exception; the handler then receives null.
      if (ApplicationExtensions.exceptionHandler != null)
        ApplicationExtensions.exceptionHandler(e.ExceptionObject as Exception);
    }

    private static void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
    {
      // Marking it handled keeps the app running after dispatcher exceptions. AppDomain exceptions
      // cannot be cancelled this way.
      e.Handled = true;
      if (ApplicationExtensions.exceptionHandler != null)
        ApplicationExtensions.exceptionHandler(e.Exception);
      else
        Debug.WriteLine("No exception handler was set to handle the exception.");
    }

    /// <summary>Handles an exception and the <see cref="T:System.Windows.ApplicationExtensions" /> module's default exception handler method.</summary>
    private static void ShowException(Exception exception)
    {
      System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
      if (exception == null)
        stringBuilder.AppendLine("No additional exception info is available.");
      else
        stringBuilder.AppendLine(exception.ToString());

      MessageBox.Show(stringBuilder.ToString(), "Exception occured", MessageBoxButton.OK, MessageBoxImage.Stop);
    }

    /// <summary>Returns an string array of the application's commandline arguments.</summary>
    /// <param name="application">A WPF <see cref="T:System.Windows.Application" /> instance.</param>
    public static string[] GetCommandLineArgs(this Application application)
    {
      // Skip(1) drops the executable path so only the user arguments remain.
      return ((IEnumerable<string>) Environment.GetCommandLineArgs()).Skip(1).ToArray<string>();
    }

    /// <summary>Finds an active window of a WPF <see cref="T:System.Windows.Application" />, sets focus and returns the window back to topmost state.</summary>
    /// <param name="application">A WPF <see cref="T:System.Windows.Application" /> instance.</param>
    public static void Activate(this Application application)
    {
      // Does nothing when there is no main window.
      Window window = application.MainWindow;
      if (window == null)
        return;
      if (!window.IsVisible)
        window.Show();
      if (window.WindowState == WindowState.Minimized)
        window.WindowState = WindowState.Normal;
      window.Activate();
      if (!window.Topmost)
      {
        // Setting and then clearing Topmost raises the window above others without leaving it
        // pinned on top.
        window.Topmost = true;
        window.Topmost = false;
      }
      window.Focus();
    }

    /// <summary>Restarts a WPF <see cref="T:System.Windows.Application" /> instance.</summary>
    /// <param name="application">A WPF <see cref="T:System.Windows.Application" /> instance.</param>
    public static void Restart(this Application application)
    {
      int num = Process.GetCurrentProcess().Id;
      // The new process gets "/r <id of this process>". The executable path comes from
      // Application.Current, not from the argument.
      Process.Start(new ProcessStartInfo()
      {
        FileName = Application.Current.GetType().Assembly.Location,
        Arguments = string.Format("/r {0}", (object) num)
      });
      application.Shutdown();
    }
  }
}
