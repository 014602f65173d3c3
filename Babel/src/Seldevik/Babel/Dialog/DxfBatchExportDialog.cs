/*
 * Shows the DXF batch export window, bound to a DxfBatchExportModel built from the given export
 * type and settings, and removes the window icon once the window's native handle exists.
 */
using System;
using System.Windows;

using Seldevik.Babel.OptionViewModels;
using Seldevik.Babel.Properties;
using Seldevik.PGM.DXF;
using Seldevik.WPF.Windows.Icon;

namespace Seldevik.Babel.Dialog
{
    /// <summary>
    /// Interaction logic for DxfBatchExportDialog.xaml
    /// </summary>
    public partial class DxfBatchExportDialog : Window
    {
        public DxfBatchExportDialog(DxfExportType type, ExportSetting exportSetting, DxfWriterSettings dxfWriterSettings, Settings settings)
        {
            // The model is set before InitializeComponent, so the XAML bindings find it when they
            // are created.
            this.DataContext = new DxfBatchExportModel(type, exportSetting, dxfWriterSettings, settings);

            this.InitializeComponent();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            Seldevik.WPF.Windows.Icon.IconHelper.RemoveIcon(this);
        }
    }
}
