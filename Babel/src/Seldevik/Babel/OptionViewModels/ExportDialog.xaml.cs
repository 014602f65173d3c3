using System.Windows;

namespace Seldevik.Babel.OptionViewModels {
  /// <summary>
  /// Interaction logic for ExportDialog.xaml
  /// </summary>
  public partial class ExportDialog : Window {
    /// <summary>
    /// Builds the dialog from its XAML; no other setup happens here.
    /// </summary>
    public ExportDialog() {
      InitializeComponent();
    }
  }
}
