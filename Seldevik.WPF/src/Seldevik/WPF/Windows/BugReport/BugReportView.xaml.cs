using System.Windows.Controls;

namespace Seldevik.WPF.Windows.BugReport
{
    /// <summary>
    ///     BugReportView.xaml に対するインタラクション ロジック
    /// </summary>
    public partial class BugReportView : UserControl
    {
        #region Constructors

        /// <summary>
        ///     コンストラクタです。
        /// </summary>
        public BugReportView()
        {
            // Loads the XAML layout; named elements from the markup exist only after this call.
            InitializeComponent();
        }

        #endregion
    }
}
