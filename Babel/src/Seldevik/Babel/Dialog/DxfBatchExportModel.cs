/*
 * Dialog view model that collects files for batch conversion, chooses an output folder and hands
 * both to a progress dialog that performs the export. Add opens a multi-select file dialog whose
 * filter depends on the export type and builds one DxfBatchFile per picked file, deriving its size
 * text and export path from the current ExportPath. Converter checks that a folder and at least
 * one file are present, shows ReportProgressDialog modally, then copies each file's result back by
 * matching original paths. The shared Settings object seeds ExportPath, receives the folder chosen
 * in BatchExportPath, and is saved by Close before DialogResult is set.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Seldevik.Babel.OptionViewModels;
using Seldevik.Babel.Properties;
using Seldevik.PGM.DXF;
using Seldevik.Windows.Mvvm;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace Seldevik.Babel.Dialog
{
    public class DxfBatchExportModel : ViewModelBase
    {
        /// <summary>
        /// Passed on unchanged to ReportProgressDialog in Converter.
        /// </summary>
        private ExportSetting _dxfExportSetting;

        private DxfWriterSettings _dxfWriterSettings;

        /// <summary>
        /// Chooses the file filter in Add and is passed on to the progress dialog.
        /// </summary>
        private DxfExportType _type;

        private Seldevik.Babel.Properties.Settings _settings;

        private ObservableCollection<DxfBatchFile> _dxfBatchFileList;

        /// <summary>
        /// Stays null until Close sets it to true.
        /// </summary>
        private bool? _dialogResult;

        /// <summary>
        /// Output folder; each file's export path is built from its value at the moment the file is
        /// added, so changing it later leaves rows already in the list unchanged.
        /// </summary>
        private string _ExportPath;

        /// <summary>
        /// Bound selection in the list; Remove deletes this item.
        /// </summary>
        private DxfBatchFile _selectedFile;

        private ICommand _ExportPathCommand;

        private ICommand _AddCommand;

        private ICommand _RemoveCommand;

        private ICommand _ConvertCommand;
        private ICommand _CloseCommand;

        public Seldevik.Babel.Properties.Settings Settings
        {
            get
            {
                return _settings;
            }
            set
            {
                _settings = value;
            }
        }

        /// <summary>
        /// Gets or sets the DxfBatchFileList property.
        /// </summary>
        public ObservableCollection<DxfBatchFile> DxfBatchFileList
        {
            get
            {
                return _dxfBatchFileList;
            }
            set
            {
                // Notifies only when a different collection instance is assigned, not when items
                // are added or removed.
                if (_dxfBatchFileList != value)
                {
                    _dxfBatchFileList = value;
                    RaisePropertyChanged("DxfBatchFileList");
                }
            }
        }



        /// <summary>
        /// Gets or sets the DialogResult property.
        /// </summary>
        public bool? DialogResult
        {
            get
            {
                return _dialogResult;
            }
            set
            {
                if (_dialogResult != value)
                {
                    _dialogResult = value;
                    RaisePropertyChanged("DialogResult");
                }
            }
        }
        public string ExportPath
        {
            get
            {
                return _ExportPath;
            }
            set
            {
                if(_ExportPath!= value)
                {
                    _ExportPath = value;
                    RaisePropertyChanged("ExportPath");
                }
            }

        }
        public DxfBatchFile SelectedFile
        {
            get
            {
                return _selectedFile;
            }
            set
            {
                if (_selectedFile != value)
                {
                    _selectedFile = value;
                    RaisePropertyChanged("SelectedFile");
                }
            }
        }
        #region Commands

        public ICommand ExportPathCommand
        {
            get
            {
                // Created on first access and cached, so every binding gets the same command
                // instance.
                return _ExportPathCommand ??
                    (_ExportPathCommand = new DelegateCommand(BatchExportPath, CanAccessBatchExportPathCommand));
            }
        }


        private bool CanAccessBatchExportPathCommand()
        {
            return true;
        }

        public void BatchExportPath()
        {
            var folder = new System.Windows.Forms.FolderBrowserDialog();
            folder.RootFolder = System.Environment.SpecialFolder.Desktop;
            folder.Description = Resources.MSG_SELECT_FOLDER;
            // Pre-selects the folder saved in the settings.
            folder.SelectedPath = Settings.ExportPath;
            if (folder.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                ExportPath = folder.SelectedPath;
            }
            // Runs whether or not OK was chosen, so the setting takes the dialog's SelectedPath in
            // both cases, while ExportPath changes only on OK.
            Settings.ExportPath = folder.SelectedPath;
        }


        public ICommand AddCommand
        {
            get
            {
                return _AddCommand ??
                    (_AddCommand = new DelegateCommand(Add, CanAccessAddCommand));
            }
        }


        private bool CanAccessAddCommand()
        {
            return true;
        }

        public void Add()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            // Dxf uses the provider's filter, ExportPLT restricts the list to .dxf, and any other
            // type leaves the filter unset.
            if (_type == DxfExportType.Dxf)
            {
                var filterBuilder = FileFilterProvider.Instance.BuildFileFilter();
                openFileDialog.Filter = filterBuilder.ToString();
            }
            else if(_type == DxfExportType.ExportPLT) {         
                openFileDialog.Filter = "dxf(*.dxf)|*.dxf;";
            }
            openFileDialog.Multiselect = true;
            if (openFileDialog.ShowDialog() == true)
            {
                // FileNames and SafeFileNames are parallel, so index i gives the full path and the
                // bare name of the same file.
                for (int i = 0; i < openFileDialog.FileNames.Count(); i += 1)
                {
                    DxfBatchFile batchFile = new DxfBatchFile();
                    FileInfo batchExportFile = new FileInfo(openFileDialog.FileNames[i]);
                    // Size in whole kilobytes, truncated: 2,560 bytes gives 2.5, shown as "2KB"; a
                    // file under 1,024 bytes shows "0KB".
                    double fileSize = Math.Truncate(Convert.ToDouble(batchExportFile.Length) / 1024);
                    batchFile.FileName = openFileDialog.SafeFileNames[i];
                    batchFile.Extension = batchExportFile.Extension;
                    batchFile.OriginalPath = openFileDialog.FileNames[i];
                    string tempFileName = Path.GetFileNameWithoutExtension(openFileDialog.FileNames[i]);
                    // Folder plus backslash plus the name without extension: "C:\out" and
                    // "C:\in\part.dxf" give "C:\out\part". With an empty ExportPath the result
                    // starts with a backslash.
                    batchFile.ExportPath = ExportPath + "\\" + String.Format("{0}", tempFileName);
                    batchFile.Size = string.Format("{0}KB", fileSize);
                    // No duplicate check, so picking the same file twice adds two rows.
                    DxfBatchFileList.Add(batchFile);
                }

            }
        }

        #endregion
        /// <summary>
        /// Shows a warning and returns false at the first failed check; the folder is checked
        /// before the file count.
        /// </summary>
        private bool Validate()
        {
            // A whitespace-only path counts as missing.
            if (string.IsNullOrWhiteSpace(ExportPath))
            {
                MessageBox.Show(Resources.MSG_PAHT_VALIDATION, "", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            if (DxfBatchFileList.Count == 0)
            {
                MessageBox.Show(Resources.MSG_No_Files_Found, "", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            return true;
        }
        public ICommand RemoveCommand
        {
            get
            {
                return _RemoveCommand ??
                    (_RemoveCommand = new DelegateCommand(Remove, CanAccessRegisterCommand));
            }
        }


        private bool CanAccessRegisterCommand()
        {
            return true;
        }

        public void Remove()
        {
            // Does nothing when the list is empty or nothing is selected.
            if (DxfBatchFileList.Count > 0)
            {
                if (SelectedFile != null)
                {
                    DxfBatchFileList.Remove(SelectedFile);
                }
            }
        }
        #region Commands

        public ICommand ConvertCommand
        {
            get
            {
                return _ConvertCommand ??
                    (_ConvertCommand = new DelegateCommand(Converter, CanAccessConvertCommand));
            }
        }


        private bool CanAccessConvertCommand()
        {
            return true;
        }

        public void Converter()
        {
            // When validation fails, the warning is the only feedback and no results are touched.
            bool isValidationSuccess = Validate();
            if (isValidationSuccess)
            {
                // The progress dialog receives the same collection instance shown in this dialog,
                // along with the stored settings and the current folder.
                ReportProgressDialog reportProgress = new ReportProgressDialog(DxfBatchFileList, _type, _dxfWriterSettings, _dxfExportSetting, ExportPath);
                // The themed window chrome is attached only for the modal session and cleared
                // again once the window has closed.
                ActiproSoftware.Windows.Themes.WindowChrome.SetChrome(reportProgress, new ActiproSoftware.Windows.Themes.WindowChrome());
                // Blocks until the progress window closes, so the results below are read only
                // after the run ends.
                reportProgress.ShowDialog();
                ActiproSoftware.Windows.Themes.WindowChrome.SetChrome(reportProgress, null);
                // The dialog's constructor creates this view model, which holds the per-file
                // results.
                ReportProgressViewModel reportProgressViewModel = reportProgress.DataContext as ReportProgressViewModel;
                // Results are cleared first, so a file without a matching entry shows empty text
                // rather than the previous run's result.
                foreach (var item in DxfBatchFileList)
                {
                    item.Result = "";
                }
                // Entry i of the progress view model's list is a set of key/value pairs paired by
                // index with file i; only a pair whose key equals that file's original path sets
                // its Result, and if several match, the last one wins.
                for (int i = 0; i < reportProgressViewModel.DxfBatchFileList.Count; i += 1)
                {
                    foreach (var item in reportProgressViewModel.DxfBatchFileList[i])
                    {
                        if (item.Key == DxfBatchFileList[i].OriginalPath)
                        {
                            DxfBatchFileList[i].Result = item.Value;
                        }
                    }
                }
            }
        }
        #endregion
        public ICommand CloseCommand
        {
            get
            {
                return _CloseCommand ??
                    (_CloseCommand = new DelegateCommand(Close, CanAccessCloseCommand));
            }
        }


        private bool CanAccessCloseCommand()
        {
            return true;
        }


        public void Close()
        {
            // Persists the settings, including the folder chosen in BatchExportPath, before the
            // dialog is closed through DialogResult.
            Settings.Save();
            DialogResult = true;
        }

        /// <summary>
        /// A saved folder that no longer exists is cleared, so ExportPath starts empty and Validate
        /// asks for a folder before converting.
        /// </summary>
        public DxfBatchExportModel(DxfExportType type, ExportSetting setting, DxfWriterSettings dxfWriterSettings, Seldevik.Babel.Properties.Settings settings)
        {
            this.Settings = settings;
            if (!Directory.Exists(Settings.ExportPath))
            {
                Settings.ExportPath = "";
            }
            ExportPath = Settings.ExportPath;
            DxfBatchFileList = new ObservableCollection<DxfBatchFile>();
            _dxfExportSetting = setting;
            _type = type;
            _dxfWriterSettings = dxfWriterSettings;
        }
    }

    /// <summary>
    /// One row of the batch list: the picked file, where its output goes, its size text and the
    /// conversion result.
    /// </summary>
    public class DxfBatchFile : ViewModelBase
    {
        private string _fileName;

        private string _extension;

        /// <summary>
        /// Full source path; Converter matches results to rows by this value.
        /// </summary>
        private string _originalPath;

        /// <summary>
        /// Target path without extension, built in Add from the dialog's folder.
        /// </summary>
        private string _exportPath;

        /// <summary>
        /// Display text such as "2KB", set in Add.
        /// </summary>
        private string _size;

        /// <summary>
        /// Result text copied from the progress view model after a run, cleared to an empty string
        /// before each copy.
        /// </summary>
        private string _result;

        /// <summary>
        /// Gets or sets the FileName property.
        /// </summary>
        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                _fileName = value;
                RaisePropertyChanged("FileName");
            }
        }

        /// <summary>
        /// Gets or sets the Extension property.
        /// </summary>
        public string Extension
        {
            get
            {
                return _extension;
            }
            set
            {
                _extension = value;
                RaisePropertyChanged("Extension");
            }
        }

        /// <summary>
        /// Gets or sets the OriginalPath property.
        /// </summary>
        public string OriginalPath
        {
            get
            {
                return _originalPath;
            }
            set
            {
                _originalPath = value;
                RaisePropertyChanged("OriginalPath");
            }
        }
        /// <summary>
        /// Gets or sets the ExportPath property.
        /// </summary>
        public string ExportPath
        {
            get
            {
                return _exportPath;
            }
            set
            {
                _exportPath = value;
                RaisePropertyChanged("ExportPath");
            }
        }

        /// <summary>
        /// Gets or sets the Size property.
        /// </summary>
        public string Size
        {
            get
            {
                return _size;
            }
            // Raises no change notification, so a new Size on a row already displayed would not
            // refresh; Add sets it before the row joins the list.
            set
            {
                _size = value;
            }
        }

        /// <summary>
        /// Gets or sets the Result property.
        /// </summary>
        public string Result
        {
            get
            {
                return _result;
            }
            set
            {
                _result = value;
                RaisePropertyChanged("Result");
            }
        }
    }
}
