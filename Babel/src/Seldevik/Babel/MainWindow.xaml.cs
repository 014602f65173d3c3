using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls.Ribbon;

namespace Seldevik.Babel {
  /// <summary>
  /// Interaction logic for MainWindow.xaml
  /// </summary>
  public partial class MainWindow : RibbonWindow {

    public MainWindow() {
      this.InitializeComponent();
    }

    /// <summary>
    /// Cancels the account popup unless a view model is set and the user is logged on.
    /// </summary>
    private void UIPopupOpening(object sender, CancelRoutedEventArgs e) {
      var model = (MainViewModel)this.DataContext;
      if (model == null || model.IsLogOn == false) {
        e.Cancel = true;
      }
    }

    private void PopupClick(object sender, RoutedEventArgs e) {
      // Logged-off users get the login dialog instead.
      if (((MainViewModel)this.DataContext).IsLogOn == false) {
        var loginWindow = new LoginView();
        loginWindow.ShowDialog(this);
      }
    }

    /// <summary>
    /// Closing the window, by its title bar or the ribbon's Close button, runs the Close command,
    /// which saves the settings.
    /// </summary>
    protected override void OnClosed(EventArgs e) {
      var command = ((MainViewModel)this.DataContext)?.CloseCommand;
      if (command != null && command.CanExecute(null)) {
        command.Execute(null);
      }
      base.OnClosed(e);
    }

    private void CloseClick(object sender, RoutedEventArgs e) {
      this.Close();
    }

    /// <summary>
    /// ListBoxItem and TreeViewItem mark the mouse press handled, so the double-click is taken from
    /// the list or tree itself, and its command runs with the item under the mouse.
    /// </summary>
    private void ItemDoubleClick(object sender, MouseButtonEventArgs e) {
      var element = e.OriginalSource as DependencyObject;
      while (element != null && !(element is ListBoxItem) && !(element is TreeViewItem)) {
        element = VisualTreeHelper.GetParent(element);
      }
      if (element == null) {
        return;
      }
      var model = (MainViewModel)this.DataContext;
      var command = sender == this.partList ? model.SelectedPartViewItemCommand : model.SelectedEntityViewItemCommand;
      command.Execute(((FrameworkElement)element).DataContext);
    }
  }
}
