/*
 * Converts a batch of pattern files on a BackgroundWorker that the constructor starts, exposing
 * progress and per-file results for a progress dialog. Each file is loaded through a factory
 * chosen from its path, then either written as DXF into the output folder or written as DXF to the
 * temp folder and converted through AMX into PAX. Every outcome is appended to DxfBatchFileList as
 * a one-entry map from source path to a status text. Completion shows a message and sets
 * DialogResult to false if cancelled, otherwise true.
 */
using Seldevik.Babel.OptionViewModels;
using Seldevik.Babel.Properties;
using Seldevik.PGM;
using Seldevik.PGM.DXF;
using Seldevik.PGM.Models;
using Seldevik.Windows.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Input;
using Seldevik.IO;

namespace Seldevik.Babel.Dialog
{
    public class ReportProgressViewModel : ViewModelBase
    {

        BackgroundWorker worker;
        /// <summary>
        /// Gets one single-key dictionary per processed file, mapping its original path to the
        /// Success, Failed or Cancelled resource text.
        /// </summary>
        public List<Dictionary<string, string>> DxfBatchFileList = new List<Dictionary<string, string>>();
        ObservableCollection<DxfBatchFile> dxfBatchFiles;
        ExportSetting setting;
        DxfWriterSettings dxfWriterSettings;
        private double barValue;
        private double percentProgress;
        private int filesCount;
        public ObservableCollection<DxfBatchFile> DxfBatchFiles 
        { 
            get { 
                return dxfBatchFiles;
            }
            set {
                if(dxfBatchFiles != value)
                {
                    dxfBatchFiles = value;
                    RaisePropertyChanged("DxfBatchFiles");
                }
            } 
        }
        private string filename;
        private DxfExportType type;
        private string path;
        /// <summary>
        /// Grows by 5 for each file handled, whether it succeeded or failed; PercentProgress is
        /// derived from it and FilesCount.
        /// </summary>
        public double BarValue
        {
            get { return barValue; }
            set
            {
                barValue = value;
                RaisePropertyChanged("BarValue");
                
            }
        }
        public double PercentProgress
        {
            get { return percentProgress; }
            set
            {
                percentProgress = value;
                RaisePropertyChanged("PercentProgress");

            }
        }
        public int FilesCount
        {
            get { return filesCount; }
            set
            {
                filesCount = value;
                RaisePropertyChanged("FilesCount");

            }
        }
        public string FileName 
        { 
            get { 
                return filename; 
            } 
            set {
                filename = value;
                RaisePropertyChanged("FileName");
            } 
        }
        private bool? dialogResult;
        public bool? DialogResult {
            get 
            { 
                return this.dialogResult;
            }
            set 
            {
                // Unlike BarValue and FileName, DialogResult and Visibility raise PropertyChanged
                // only when the value actually changes.
                if (this.dialogResult != value)
                {
                    this.dialogResult = value;
                    RaisePropertyChanged("DialogResult");
                }
            }
        }
        private Visibility visibility;
        public Visibility Visibility
        {
            get 
            {
                return this.visibility; 
            }
            set 
            {
                if (this.visibility != value)
                {
                    this.visibility = value;
                    RaisePropertyChanged("Visibility");
                }
            }
        }
        public ReportProgressViewModel(ObservableCollection<DxfBatchFile> DxfBatchFileList,DxfExportType type, DxfWriterSettings dxfWriterSettings,ExportSetting setting,string path)
        {
            this.DxfBatchFiles = DxfBatchFileList;
            this.worker = new BackgroundWorker();
            this.type = type;
            // Here DxfBatchFileList is the constructor parameter, which shadows the field of the
            // same name, so this counts the input files.
            this.FilesCount = DxfBatchFileList.Count;
            this.dxfWriterSettings = dxfWriterSettings;
            this.setting = setting;
            this.worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            this.worker.WorkerReportsProgress = true;
            this.path = path;
            // Work begins as soon as the view model is constructed; there is no separate start
            // call.
            this.worker.RunWorkerAsync();
            this.worker.WorkerSupportsCancellation = true;
            this.worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
        }
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The index is advanced by hand at the end of both the success and the failure path.
            for (int i = 0; i < DxfBatchFiles.Count; )
            {
                Dictionary<string, string> FilePath;
                // Cancellation is checked only between files, so a file already being converted
                // finishes before the loop stops; the file that would have been next is recorded
                // as Cancelled.
                if (worker.CancellationPending)
                {
                    FilePath = new Dictionary<string, string>();
                    FilePath.Add(DxfBatchFiles[i].OriginalPath, Resources.Cancelled);
                    DxfBatchFileList.Add(FilePath);
                    e.Cancel = true;
                    return;
                }
                else
                {
                    FileName = DxfBatchFiles[i].FileName;
                    string originalPath = DxfBatchFiles[i].OriginalPath;
                    // A sibling file with the same base name and an .xyt extension is picked up as
                    // the second input, for example C:\p\a.dat pairs with C:\p\a.xyt.
                    string xytPath = Path.Combine(Path.GetDirectoryName(originalPath), Path.GetFileNameWithoutExtension(originalPath) + ".xyt");
                    // A missing .xyt file is passed to the factory as null.
                    if (!File.Exists(xytPath)) xytPath = null;
                    try
                    {
                        PatternDesign pattern = FileFilterProvider.Instance.FindFilterDesignFactory(originalPath).Create(originalPath, xytPath);
                        if (DxfExportType.Dxf == type)
                        {
                            // In DXF mode the unit comes from the pattern, lower-cased and
                            // trimmed, and both settings objects are saved before each write. In
                            // AMX mode the unit from the previous setting is used instead.
                            setting.Unit = pattern.Units.ToLower().Trim();
                            dxfWriterSettings.Unit = setting.Unit;
                            // The output name keeps the source base name, so C:\p\a.dat is written
                            // as a.dxf inside the chosen output folder.
                            string file = Path.GetFileNameWithoutExtension(originalPath);
                            string message = String.Format("{0}.dxf", file);
                            string targetPath = Path.Combine(path, message);
                            // Both export modes force ASTM-formatted DXF.
                            dxfWriterSettings.DxfFormat = DxfFileFormat.ASTM;
                            Seldevik.Babel.Properties.Settings.Default.Save();
                            setting.Save();
                            DxfWriter.Create(dxfWriterSettings).Write(targetPath,pattern,dxfWriterSettings);
                        }
                        if(DxfExportType.Amx == type)
                        {
                            // GetTempPath returns a path ending in a separator, which is why the
                            // file names below are simply appended to it.
                            string tempD = Path.GetTempPath();
                            string curDir = AppDomain.CurrentDomain.BaseDirectory;
                            string originalName = Path.GetFileNameWithoutExtension(originalPath);
                            string paxPath = Path.Combine(path, string.Format("{0}.pax", originalName));
                            string amxPath = tempD + Path.GetFileNameWithoutExtension(originalPath) + ".amx";
                            string dxfPath = tempD + String.Format("{0}.dxf", originalName);
                            dxfWriterSettings.Unit = setting.Unit;
                            dxfWriterSettings.DxfFormat = DxfFileFormat.ASTM;
                            // AMX mode first writes an intermediate DXF to the temp folder, which
                            // is deleted once it has been converted to AMX.
                            DxfWriter.Create(dxfWriterSettings).Write(dxfPath, pattern, dxfWriterSettings);
                            // Only the directory of each TempFile is passed to the converter; the
                            // disposal at the end of each using block runs even if the conversion
                            // throws.
                            using (TempFile tempAmxFile = TempFile.Create(".amx"))
                            {
                                // The base directory is concatenated directly, relying on its
                                // trailing separator, to reach the data file used by the DXF to
                                // AMX step.
                                string tempLsbPath = curDir + @"Data\MM_1_US_Short_2.lsb";
                                MyuConvert.Dxf2Amx(dxfPath, amxPath, Path.GetDirectoryName(tempAmxFile.FullPath), tempLsbPath);
                                File.Delete(dxfPath);
                            }
                            using (TempFile temppaxfile = TempFile.Create(".pax"))
                            {
                                // Like the .lsb path, this path is rooted at the application base
                                // directory.
                                string system = curDir + @"Data\Silhouette_Curves.SYSTEM";
                                // The final .pax lands in the output folder under the source base
                                // name; the temporary .amx is removed afterwards.
                                MyuConvert.Amx2Pax(amxPath, paxPath, Path.GetDirectoryName(temppaxfile.FullPath), system);
                                File.Delete(amxPath);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing file is reported and recorded as Failed, the bar still
                        // advances, and continue skips the Success entry below.
                        MessageBox.Show(ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
                        FilePath = new Dictionary<string, string>();
                        FilePath.Add(DxfBatchFiles[i].OriginalPath,Resources.Failed);
                        DxfBatchFileList.Add(FilePath);
                        BarValue = BarValue + 5;
                        PercentProgress = ((double)BarValue / FilesCount) * 100;
                        i++;
                        continue;

                    }

                    // Reached only when the load and export for this file completed without an
                    // exception.
                    FilePath = new Dictionary<string, string>();
                    FilePath.Add(DxfBatchFiles[i].OriginalPath, Resources.Success);
                    DxfBatchFileList.Add(FilePath);
                    double barValue = BarValue;
                    BarValue = barValue + 5;
                    PercentProgress = ((double)BarValue / FilesCount) * 100;
                    i++;
                }
            }
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cancelled is true only when DoWork set e.Cancel after seeing a pending cancellation.
            if (e.Cancelled)
            {
                MessageBox.Show(Resources.Cancelled,"",MessageBoxButton.OK,MessageBoxImage.Error);
                DialogResult = false;
            }
            else
            {
                MessageBox.Show(Resources.Done,Resources.DxfBatchExport_Title);
                DialogResult = true;
            }
        }
        private ICommand cancelCommand;
        public ICommand CancelCommand
        {
            get 
            {
                // The command is created on first access and can always execute.
                return cancelCommand ?? (cancelCommand = new DelegateCommand(Cancel, () => true)); 
            }
        }
        public void Cancel()
        {
            // CancelAsync only sets CancellationPending; the loop observes it before starting the
            // next file.
            this.worker.CancelAsync();
        }
    }
}
