using System.Windows;

namespace Seldevik.Babel.OptionViewModels {
  /// <summary>
  /// Interaction logic for SettingDialog.xaml
  /// </summary>
  public partial class SettingDialog : Window {
    /// <summary>
    /// Builds the dialog from its XAML; no other setup happens here.
    /// </summary>
    public SettingDialog() {
      InitializeComponent();
    }
  }
}
