/*
 * Modal window that reports batch export progress; its view model is built from the file list,
 * export type, writer settings, export setting and output folder before InitializeComponent, so
 * bindings find it when the window loads.
 */
using Seldevik.Babel.OptionViewModels;
using Seldevik.PGM.DXF;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Seldevik.Babel.Dialog
{
    public partial class ReportProgressDialog : Window
    {
        public ReportProgressDialog(ObservableCollection<DxfBatchFile> DxfBatchFileList, DxfExportType type, DxfWriterSettings dxfWriterSettings, ExportSetting setting, string path)
        {
            DataContext = new ReportProgressViewModel(DxfBatchFileList, type, dxfWriterSettings, setting, path);
            this.InitializeComponent();
        }
    }
}
