using System.Windows;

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
  }
}
