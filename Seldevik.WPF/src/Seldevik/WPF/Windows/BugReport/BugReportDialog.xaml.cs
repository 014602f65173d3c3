/*
 * Code-behind for the bug report dialog, whose constructor only builds the layout defined in XAML
 * through InitializeComponent.
 */
using System.Windows.Controls;
using Seldevik.WPF.Windows.Icon;

namespace Seldevik.WPF.Windows.BugReport
{
    /// <summary>
    /// Interaction logic for BugReportDialog.xaml
    /// </summary>
    public partial class BugReportDialog
    {
        public BugReportDialog()
        {
            InitializeComponent();
        }
    }
}
