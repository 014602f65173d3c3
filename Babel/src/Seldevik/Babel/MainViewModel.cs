/*
 * Main-window view model for a pattern viewer: it opens a pattern design file, builds a drawing
 * scene for it, and writes it out as DXF or through an external AMX/PAX conversion. Open passes a
 * path to LoadDesign, which creates the PatternDesign, marks DocumentState loaded, fills the size
 * list, lays pieces out and builds a fresh DXDesignScene via createScene. Commands are created
 * lazily on first get and cached. Their can-execute checks read either DocumentState.IsLoaded or
 * IsLogOn. Save, Export and the batch exports first run CheckLicense unless the application is
 * network deployed. Setting, DxfWriterSettings and BugReportSetting are shared with the dialogs
 * this class opens, and SettingSave persists them.
 */
using ActiproSoftware.Windows.DocumentManagement;
using ActiproSoftware.Windows.Themes;
using Seldevik.Babel.Dialog;
using Seldevik.Babel.OptionViewModels;
using Seldevik.Babel.Properties;
using Seldevik.Addins;
using Seldevik.IO;
using Seldevik.PGM;
using Seldevik.PGM.DXF;
using Seldevik.PGM.Models;
using Seldevik.Rendering;
using Seldevik.Windows.Interactivity;
using Seldevik.Windows.Mvvm;
using Seldevik.WPF.Windows;
using Seldevik.WPF.Windows.BugReport;
using Seldevik.WPF.Windows.Mouse;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration;
using System.Deployment.Application;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Seldevik.Babel
{
    public class MainViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing list for ApplyPatchs; nothing else in this class reads or changes it.
        /// </summary>
        private List<string> applyPatchs = new List<string>();
        private string fileName;
        private DocumentState documentState;
        private PatternDesign design;
        /// <summary>
        /// Size list shown to the user; RefreshSizeViewItems refills it with one entry per size of
        /// the loaded design.
        /// </summary>
        public ObservableCollection<SizeViewListItem> sizeViewItemSource;
        /// <summary>
        /// Scene drawn for the current design; replaced on every load by createScene and left null
        /// until the first load.
        /// </summary>
        private DXDesignScene designScene;
        /// <summary>
        /// The four display flags are kept here as well as on the scene, so createScene can reapply
        /// them to each new scene after a load.
        /// </summary>
        private bool isPointVisible;
        private bool isNotchVisible;
        private bool isGradingRuleVisible;
        private bool isGradingLineVisible;
        private Point mouseLocation;
        private PatternNode hoverPatternNode;
        private ITool tool;
        /// <summary>
        /// Shared with the batch export dialogs and changed by Save; its Unit is copied from
        /// Setting at several points rather than read from it.
        /// </summary>
        private DxfWriterSettings dxfWriterSettings;
        /// <summary>
        /// Export options loaded from storage in the constructor, edited by ExportDialog, and
        /// written back by SettingSave.
        /// </summary>
        private ExportSetting setting;
        private BugReportSetting bugReportSetting;
        private double percent;
        private int filesCount;
        private bool isDxfExport;
        private bool isYukaExport;
        /// <summary>
        /// Docking visibility starts Hidden and becomes Visible once LoadDesign finds a factory for
        /// the file.
        /// </summary>
        private Visibility isDockingVisible;
        private bool isDockingEntitiesVisible;
        private Visibility isProgressBarVisible;
        private bool isLogOn;
        private string userName;
        private Visibility signUpVisibility;
        private Visibility loginVisibility;
        private ICommand signOutCommand;
        private ICommand closeCommand;
        private ICommand openCommand;
        private ICommand saveCommand;
        private ICommand saveAsCommand;
        private ICommand exportCommand;
        private ICommand batchDxfExportCommand;
        private ICommand batchYukaExportCommand;
        private ICommand viewSourceCommand;
        private ICommand zoomInCommand;
        private ICommand zoomOutCommand;
        private ICommand zoomBoundsCommand;
        private ICommand togglePointCommand;
        private ICommand informationCommand;
        private ICommand bugReportCommand;
        private ICommand appSettingCommand;
        private ICommand importSettingsCommand;
        private ICommand exportSettingsCommand;
        private ICommand toggleNotchCommand;
        private ICommand toggleGradingRuleCommand;
        private ICommand toggleGradingLineCommand;
        private ICommand selectedEntityViewItemCommand;
        private ICommand selectedPartViewItemCommand;

        /// <summary>
        /// Setter replaces the list and always raises the notification, even when the same list is
        /// assigned again.
        /// </summary>
        public List<string> ApplyPatchs
        {
            get { return applyPatchs; }
            set
            {
                applyPatchs = value;
                RaisePropertyChanged("ApplyPatchs");
            }
        }
        public string FileName
        {
            get { return fileName; }
            set
            {
                if (fileName == value) { return; }
                fileName = value;
                RaisePropertyChanged("FileName");
            }
        }
        public DocumentState DocumentState
        {
            get { return documentState; }
        }
        public PatternDesign Design
        {
            get { return design; }
            private set
            {
                if (design == value) { return; }
                design = value;
                RaisePropertyChanged("Design");
            }
        }

        public ObservableCollection<SizeViewListItem> SizeViewItemSource
        {
            get { return sizeViewItemSource; }
            // Only a different collection is stored; the change handler is attached after the
            // notification is raised.
            set
            {
                if (sizeViewItemSource != value)
                {
                    sizeViewItemSource = value;
                    RaisePropertyChanged("SizeViewItemSource");

                    // Only items added to the collection from now on get a PropertyChanged hook
                    // (through OnSizeViewItemsChanged); items already in the assigned collection
                    // are not hooked here.
                    sizeViewItemSource.CollectionChanged += OnSizeViewItemsChanged;
                }
            }
        }

        /// <summary>
        /// Keeps each size item's PropertyChanged hooked to OnSizeViewItemPropertyChanged while it
        /// is in the list. Only Add and Remove are handled; Replace, Move and Reset fall through
        /// with no change to subscriptions.
        /// </summary>
        private void OnSizeViewItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Remove:
                    foreach (var remove in e.OldItems)
                    {
                        ((SizeViewListItem)remove).PropertyChanged -= OnSizeViewItemPropertyChanged;
                    }
                    break;
                case NotifyCollectionChangedAction.Add:
                    foreach (var add in e.NewItems)
                    {
                        ((SizeViewListItem)add).PropertyChanged += OnSizeViewItemPropertyChanged;
                    }
                    break;
            }
        }

        /// <summary>
        /// Any property change on any size item causes a full redraw of the current scene; no check
        /// is made on which property changed.
        /// </summary>
        private void OnSizeViewItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            DesignScene.Invalidate();
        }

        public DXDesignScene DesignScene
        {
            get { return designScene; }
            set
            {
                if (designScene == value) { return; }
                designScene = value;
                RaisePropertyChanged("DesignScene");
            }
        }
        public bool IsPointVisible
        {
            get { return isPointVisible; }
            set
            {
                if (isPointVisible == value) { return; }
                isPointVisible = value;
                RaisePropertyChanged("IsPointVisible");
            }
        }
        public bool IsNotchVisible
        {
            get { return isNotchVisible; }
            set
            {
                if (isNotchVisible == value) { return; }
                isNotchVisible = value;
                RaisePropertyChanged("IsNotchVisible");
            }
        }
        public bool IsGradingRuleVisible
        {
            get { return isGradingRuleVisible; }
            set
            {
                if (isGradingRuleVisible == value) { return; }
                isGradingRuleVisible = value;
                RaisePropertyChanged("IsGradingRuleVisible");
            }
        }
        public bool IsGradingLineVisible
        {
            get { return isGradingLineVisible; }
            set
            {
                if (isGradingLineVisible == value) { return; }
                isGradingLineVisible = value;
                RaisePropertyChanged("IsGradingLineVisible");
            }
        }
        /// <summary>
        /// Unlike most setters here, MouseLocation, HoverPatternNode, Percent, FilesCount and the
        /// two export flags raise their notification on every set, even when the value is
        /// unchanged.
        /// </summary>
        public Point MouseLocation
        {
            get { return mouseLocation; }
            set
            {
                mouseLocation = value;
                RaisePropertyChanged("MouseLocation");
            }
        }
        public PatternNode HoverPatternNode
        {
            get { return hoverPatternNode; }
            set
            {
                hoverPatternNode = value;
                RaisePropertyChanged("HoverPatternNode");
            }
        }

        /// <summary>
        /// Set once in the constructor to a PatternTool; the private setter keeps it read-only for
        /// views.
        /// </summary>
        public ITool Tool
        {
            get { return tool; }
            private set
            {
                if (tool == value) { return; }
                tool = value;
                RaisePropertyChanged("Tool");
            }
        }
        public DxfWriterSettings DxfWriterSettings
        {
            get
            {
                return dxfWriterSettings;
            }
            set
            {
                if (dxfWriterSettings == value) { return; }
                dxfWriterSettings = value;
                RaisePropertyChanged("DxfWriterSettings");
            }
        }
        public ExportSetting Setting
        {
            get { return setting; }
            set
            {
                if (setting == value) { return; }
                setting = value;
                RaisePropertyChanged("Setting");
            }
        }

        public BugReportSetting BugReportSetting
        {
            get { return bugReportSetting; }
            set
            {
                if (bugReportSetting == value) { return; }
                bugReportSetting = value;
                RaisePropertyChanged("BugReportSetting");
            }
        }
        public double Percent
        {
            get { return percent; }
            set
            {
                percent = value;
                RaisePropertyChanged("Percent");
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
        public bool IsDxfExport
        {
            get { return isDxfExport; }
            set
            {
                isDxfExport = value;
                RaisePropertyChanged("IsDxfExport");
            }
        }
        public bool IsYukaExport
        {
            get { return isYukaExport; }
            set
            {
                isYukaExport = value;
                RaisePropertyChanged("IsYukaExport");
            }
        }

        public Visibility IsDockingVisible
        {
            get { return isDockingVisible; }
            set
            {
                if (isDockingVisible == value) { return; }
                isDockingVisible = value;
                RaisePropertyChanged("IsDockingVisible");
            }
        }
        public bool IsDockingEntitiesVisible
        {
            get { return isDockingEntitiesVisible; }
            set
            {
                if (isDockingEntitiesVisible == value) { return; }
                isDockingEntitiesVisible = value;
                RaisePropertyChanged("IsDockingEntitiesVisible");
            }
        }
        public Visibility IsProgressBarVisible
        {
            get { return isProgressBarVisible; }
            set
            {
                if (isProgressBarVisible == value) { return; }
                isProgressBarVisible = value;
                RaisePropertyChanged("IsProgressBarVisible");
            }
        }
        public bool IsLogOn
        {
            get { return isLogOn; }
            set
            {
                if (isLogOn == value) { return; }
                isLogOn = value;
                RaisePropertyChanged("IsLogOn");
            }
        }

        public string UserName
        {
            get { return userName; }
            set
            {
                if (userName == value) { return; }
                userName = value;
                RaisePropertyChanged("UserName");
            }
        }

        public Visibility SignUpVisibility
        {
            get { return signUpVisibility; }
            set
            {
                if (signUpVisibility == value) { return; }
                signUpVisibility = value;
                RaisePropertyChanged("SignUpVisibility");
            }
        }

        public Visibility LoginVisibility
        {
            get { return loginVisibility; }
            set
            {
                if (loginVisibility == value) { return; }
                loginVisibility = value;
                RaisePropertyChanged("LoginVisibility");
            }
        }

        /// <summary>
        /// Several fields are set directly, so no change notifications are raised during
        /// construction. Notch display starts on and the other three display flags start off.
        /// </summary>
        public MainViewModel()
        {
            documentState = new DocumentState();
            isNotchVisible = true;
            isDockingVisible = Visibility.Hidden;
            isProgressBarVisible = Visibility.Hidden;
            userName = String.Empty;
            signUpVisibility = Visibility.Hidden;
            Setting = new ExportSetting();
            Tool = new PatternTool();
            DxfWriterSettings = new DxfWriterSettings();
            // This copy runs before Setting.Load, so DxfWriterSettings starts with the unit the
            // new ExportSetting has before loading; ImportSettings and Save copy it again later.
            DxfWriterSettings.Unit = Setting.Unit;

            // Assigning through the property attaches the CollectionChanged handler, so size items
            // added later by RefreshSizeViewItems get their PropertyChanged hooks.
            SizeViewItemSource = new ObservableCollection<SizeViewListItem>();

            Setting.Load();
            BugReportSetting = new BugReportSetting();
            BugReportSetting.Load();
        }
        public ICommand SignOutCommand
        {
            get
            {
                if (this.signOutCommand == null)
                {
                    this.signOutCommand = new DelegateCommand(new Action(this.SignOut));
                }
                return this.signOutCommand;
            }
        }
        /// <summary>
        /// Returns the view model to its signed-out state. IsLogOn false disables Open, the batch
        /// exports, bug reporting and settings import. DocumentState.Reset and Design = null go
        /// with the hidden docking panel.
        /// </summary>
        private void SignOut()
        {
            IsLogOn = false;
            IsDockingVisible = Visibility.Hidden;
            IsDockingEntitiesVisible = false;
            DocumentState.Reset();
            Design = null;
            UserName = string.Empty;
            // The scene is cleared through the field, so no DesignScene notification is raised;
            // bound views keep the last scene until the property is next set.
            designScene = null;
        }
        public ICommand CloseCommand
        {
            get
            {
                if (this.closeCommand == null)
                {
                    this.closeCommand = new DelegateCommand(new Action(this.Closed), new Func<bool>(this.CanClose));
                }
                return this.closeCommand;
            }
        }

        private bool CanClose()
        {
            return this.DocumentState.IsLoaded;
        }

        /// <summary>
        /// Closing only persists settings through SettingSave. The command is enabled only while a
        /// document is loaded.
        /// </summary>
        private void Closed()
        {
            this.SettingSave();
        }
        public ICommand OpenCommand
        {
            get
            {
                if (this.openCommand == null)
                {
                    // The generic command passes its parameter through OpenDocument to Open, so
                    // the caller decides which of the three input shapes is used.
                    this.openCommand = new DelegateCommand<object>(new Action<object>(this.OpenDocument), new Predicate<object>(this.CanOpen));
                }
                return this.openCommand;
            }
        }
        /// <summary>
        /// Handles three parameter shapes. A document reference loads its local path with no
        /// companion file. A string is passed as both design and companion path. Any other value
        /// (including null) shows an open-file dialog.
        /// </summary>
        private void Open(object doc)
        {
            IDocumentReference documentReference = doc as IDocumentReference;

            if (documentReference != null)
            {
                this.LoadDesign(documentReference.Location.LocalPath, (string)null);
            }
            else
            {
                if (!(doc is string))
                {
                    FileFilterBuilder fileFilterBuilder = FileFilterProvider.Instance.BuildFileFilter();
                    OpenFileDialog openFileDialog = new OpenFileDialog();
                    openFileDialog.Filter = fileFilterBuilder.ToString();
                    bool? nullable = openFileDialog.ShowDialog(Application.Current.MainWindow);
                    // Returns when the dialog result is false or null, that is cancelled or closed
                    // without a choice.
                    if (!(nullable.GetValueOrDefault() == true && nullable.HasValue))
                    {
                        return;
                    }
                    // A companion file is looked up next to the chosen file with the same base
                    // name. Example: choosing D:\pat\shirt.dxf checks D:\pat\shirt.pas first, then
                    // D:\pat\shirt.PAS, and loads with no companion if neither exists.
                    string path1 = string.Concat(Path.GetDirectoryName(openFileDialog.FileName), "\\", Path.GetFileNameWithoutExtension(openFileDialog.FileName), ".pas");
                    string path2 = string.Concat(Path.GetDirectoryName(openFileDialog.FileName), "\\", Path.GetFileNameWithoutExtension(openFileDialog.FileName), ".PAS");

                    if (File.Exists(path1))
                    {
                        LoadDesign(openFileDialog.FileName, path1);
                        return;
                    }

                    if (File.Exists(path2))
                    {
                        LoadDesign(openFileDialog.FileName, path2);
                        return;
                    }

                    LoadDesign(openFileDialog.FileName, null);
                    return;
                }
                this.LoadDesign(doc as string, doc as string);
            }
        }

        /// <summary>
        /// Parameter "a" is the design file and "b" is an optional companion file, where null means
        /// none. If no factory matches "a", nothing changes, including the docking visibility. When
        /// loading with the companion file throws, the message is shown and loading is retried with
        /// "b" as null. If the retry also throws, its message is shown and the method returns,
        /// leaving the docking panel visible.
        /// </summary>
        internal void LoadDesign(string a, string b)
        {
            // The wait cursor is disposed on every path out of this block, including the early
            // return after a failed retry.
            using (WaitCursor waitCursor = new WaitCursor())
            {
                ICreatePatternDesign createPatternDesign = FileFilterProvider.Instance.FindFilterDesignFactory(a);
                if (createPatternDesign != null)
                {
                    // Docking is shown before Create runs, so it stays visible even when both
                    // attempts throw.
                    IsDockingVisible = Visibility.Visible;
                    try
                    {
                        this.Design = createPatternDesign.Create(a, b);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message + " 지정된 PS 파일로 다시 불러옵니다.");
                        try
                        {
                            this.Design = createPatternDesign.Create(a, (string)null);
                        }
                        catch (Exception retryEx)
                        {
                            MessageBox.Show(retryEx.Message);
                            return;
                        }
                    }

                    // Runs only after a successful Create. Design must be set before
                    // RefreshSizeViewItems reads its sizes, and layout runs before createScene so
                    // the new scene is built on the laid-out design.
                    this.FileName = a;
                    this.DocumentState.Load();
                    this.RefreshSizeViewItems();
                    new PieceLayout().Layout(Design);
                    this.createScene();
                }
            }
        }

        /// <summary>
        /// Rebuilds the size list from Design.Sizes in order and flags the entry equal to
        /// MasterSize. Example: sizes S, M, L with master M give (S,false), (M,true), (L,false).
        /// Duplicate size names give duplicate entries, each flagged if it equals the master.
        /// </summary>
        private void RefreshSizeViewItems()
        {
            SizeViewItemSource.Clear();

            foreach (string item in Design.Sizes)
            {
                SizeViewItemSource.Add(new SizeViewListItem(item, item == Design.MasterSize));
            }
        }


        public ICommand SaveCommand
        {
            get
            {
                if (this.saveCommand == null)
                {
                    this.saveCommand = new DelegateCommand(new Action(this.Save), new Func<bool>(this.CanSave));
                }
                return this.saveCommand;
            }
        }
        private bool CanSave()
        {
            return this.DocumentState.IsLoaded;
        }

        /// <summary>
        /// Saves the design as DXF after three steps, each of which can end it: the licence check
        /// (skipped when network deployed), the export options dialog, and the save-file dialog. No
        /// file is written unless both dialogs are accepted.
        /// </summary>
        private void Save()
        {
            if (this.Design != null)
            {
                if (!ApplicationDeployment.IsNetworkDeployed)
                {
                    try
                    {
                        CheckLicense();
                    }
                    catch (System.Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                        return;
                    }

                }
                // The design's unit overrides whatever unit Setting held; for example a design
                // unit of " MM " becomes "mm" before the export dialog opens.
                this.Setting.Unit = this.Design.Units.ToLower().Trim();

                ExportViewModel exportViewModel = new ExportViewModel(this.Setting, this.Design.Format);
                ExportDialog exportDialog = new ExportDialog();
                WindowChrome.SetChrome(exportDialog, new WindowChrome());
                exportDialog.DataContext = exportViewModel;
                bool? nullable = exportDialog.ShowDialog();
                if (nullable.GetValueOrDefault())
                {
                    DxfWriterSettings.Unit = this.Setting.Unit;

                    // The suggested name is the source base name with "(V)" appended; for example
                    // C:\pat\shirt.dxf suggests shirt(V).
                    string lowerInvariant = System.IO.Path.GetFileNameWithoutExtension(this.fileName);
                    string format = string.Format("{0}(V)", (object)lowerInvariant);
                    SaveFileDialog saveFileDialog = new SaveFileDialog();
                    saveFileDialog.FileName = format;
                    saveFileDialog.Filter = UI.FILE_TYPE;
                    bool? nullable2 = saveFileDialog.ShowDialog();
                    bool flag = true;
                    if (nullable2.GetValueOrDefault() == flag & nullable2.HasValue)
                    {
                        string fileName;

                        using (WaitCursor waitCursor = new WaitCursor())
                        {
                            fileName = saveFileDialog.FileName;

                            // Reset before the switch so the comment prefix is on only when the
                            // third filter is chosen. FilterIndex is 1-based: 1 gives Dxf2000, 2
                            // gives Dxf13, 3 gives Amx, and any other index falls back to Dxf2000.
                            DxfWriterSettings.AppendCommentPrefix = false;
                            switch (saveFileDialog.FilterIndex)
                            {
                                case 1: DxfWriterSettings.DxfFormat = DxfFileFormat.Dxf2000; break;
                                case 2: DxfWriterSettings.DxfFormat = DxfFileFormat.Dxf13; break;
                                case 3: DxfWriterSettings.DxfFormat = DxfFileFormat.Amx; DxfWriterSettings.AppendCommentPrefix = true; break;
                                default: DxfWriterSettings.DxfFormat = DxfFileFormat.Dxf2000; break;
                            }

                            // The same settings object is passed to both Create and Write, and it
                            // keeps these format choices for later saves and for the batch dialogs
                            // that share it.
                            DxfWriter.Create(DxfWriterSettings).Write(fileName, Design, DxfWriterSettings);
                        }

                        MessageBox.Show(Resources.MSG_SAVED, Resources.MainMenu_Home_Save);
                    }
                }
                // The chrome is detached whether or not the export dialog was accepted.
                ActiproSoftware.Windows.Themes.WindowChrome.SetChrome(exportDialog, (ActiproSoftware.Windows.Themes.WindowChrome)null);
            }
        }
        public ICommand SaveAsCommand
        {
            get
            {
                if (this.saveAsCommand == null)
                {
                    this.saveAsCommand = new DelegateCommand(new Action(this.SaveAs), new Func<bool>(this.CanSaveAs));
                }
                return this.saveAsCommand;
            }
        }

        private bool CanSaveAs()
        {
            return this.DocumentState.IsLoaded;
        }

        /// <summary>
        /// Save As has no separate behaviour; it runs the same Save flow.
        /// </summary>
        private void SaveAs()
        {
            Save();
        }
        public ICommand ExportCommand
        {
            get
            {
                if (this.exportCommand == null)
                {
                    this.exportCommand = new DelegateCommand(new Action(this.Export), new Func<bool>(this.CanExport));
                }
                return this.exportCommand;
            }
        }
        private bool CanExport()
        {
            return this.DocumentState.IsLoaded;
        }
        /// <summary>
        /// Writes the design through a three-stage chain. First a Dxf13 DXF is written to the temp
        /// folder. It is converted to an .amx beside the source file, and then converted to the
        /// path the user chose. Each intermediate file is deleted after the step that reads it.
        /// </summary>
        private void Export()
        {
            if (this.Design != null)
            {
                if (!ApplicationDeployment.IsNetworkDeployed)
                {
                    try
                    {
                        CheckLicense();
                    }
                    catch (System.Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                        return;
                    }

                }
                string tempPath = Path.GetTempPath();
                string str = System.IO.Path.GetFileNameWithoutExtension(this.fileName);

                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.FileName = string.Format("{0}.amx", (object)str);
                saveFileDialog.Filter = UI.FILE_TYPE_YUKA;
                bool? nullable1 = saveFileDialog.ShowDialog();
                bool flag1 = true;
                if (nullable1.GetValueOrDefault() == flag1 & nullable1.HasValue)
                {
                    using (WaitCursor waitCursor = new WaitCursor())
                    {
                        string fileName = saveFileDialog.FileName;
                        // The intermediate DXF is named with a .step extension. Example: for
                        // C:\pat\shirt.dxf it is %TEMP%\shirt.step, and the AMX stage writes
                        // C:\pat\shirt.amx.
                        string path2 = tempPath + string.Format("{0}.step", (object)str);
                        // A fresh settings object is used, so format and comment-prefix choices
                        // made in Save do not affect this export; only the unit comes from
                        // Setting.
                        DxfWriterSettings dxfWriterSettings = new DxfWriterSettings();
                        dxfWriterSettings.DxfFormat = DxfFileFormat.Dxf13;
                        dxfWriterSettings.Unit = Setting.Unit;

                        DxfWriter.Create(dxfWriterSettings).Write(path2, Design, dxfWriterSettings);

                        string amxPath = Path.Combine(Path.GetDirectoryName(this.fileName) ?? string.Empty, str + ".amx");

                        // The TempFile is used only for its directory, which is passed to the
                        // converter as a working folder, and it is disposed when the block ends.
                        using (TempFile dxfTempFile = TempFile.Create("temp.dxf"))
                        {
                            String myuConvertPath = AppDomain.CurrentDomain.BaseDirectory + @"_ext\MyuConvert\Mycro.MyuConvert.exe";
                            MyuConvert.Dxf2Amx(path2, amxPath, Path.GetDirectoryName(dxfTempFile.FullPath), myuConvertPath);
                            File.Delete(path2);
                        }

                        // Converts the intermediate AMX into the file the user chose, passing the
                        // 01.pax file from the application folder as the fourth argument and the
                        // temp file's folder as working folder.
                        using (TempFile amxTempFile = TempFile.Create("amxTemp.amx"))
                        {
                            String amxExportPath = AppDomain.CurrentDomain.BaseDirectory + "01.pax";
                            MyuConvert.Amx2Pax(amxPath, fileName, Path.GetDirectoryName(amxTempFile.FullPath), amxExportPath);
                            File.Delete(amxPath);
                        }
                    }

                    MessageBox.Show(Resources.MSG_SAVED, Resources.MainMenu_Home_ExportToYuka);
                }
            }
        }

        public ICommand BatchDxfExportCommand
        {
            get
            {
                if (this.batchDxfExportCommand == null)
                {
                    this.batchDxfExportCommand = new DelegateCommand(new Action(this.BatchDxfExport), new Func<bool>(this.CanBatchDxfExport));
                }
                return this.batchDxfExportCommand;
            }
        }
        /// <summary>
        /// Batch export does not need an open document, only a signed-in user.
        /// </summary>
        private bool CanBatchDxfExport()
        {
            return this.IsLogOn;
        }
        private void BatchDxfExport()
        {
            if (!ApplicationDeployment.IsNetworkDeployed)
            {
                try
                {
                    CheckLicense();
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return;
                }
            }
            // The dialog receives the shared Setting and DxfWriterSettings plus the application
            // settings, so changes it makes to those objects remain after it closes.
            DxfBatchExportDialog batchExport = new DxfBatchExportDialog(DxfExportType.Dxf, Setting, DxfWriterSettings, Properties.Settings.Default);
            WindowChrome.SetChrome(batchExport, new WindowChrome());
            batchExport.ShowDialog();
            ActiproSoftware.Windows.Themes.WindowChrome.SetChrome(batchExport, (ActiproSoftware.Windows.Themes.WindowChrome)null);
        }
        public ICommand BatchYukaExportCommand
        {
            get
            {
                if (this.batchYukaExportCommand == null)
                {
                    this.batchYukaExportCommand = new DelegateCommand(new Action(this.BatchYukaExport), new Func<bool>(this.CanBatchYukaExport));
                }
                return this.batchYukaExportCommand;
            }
        }

        private bool CanBatchYukaExport()
        {
            return this.IsLogOn;
        }

        /// <summary>
        /// Same as BatchDxfExport but with the Amx export type; no window chrome is attached to
        /// this dialog.
        /// </summary>
        private void BatchYukaExport()
        {
            if (!ApplicationDeployment.IsNetworkDeployed)
            {
                try
                {
                    CheckLicense();
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return;
                }
            }
            DxfBatchExportDialog batchExport = new DxfBatchExportDialog(DxfExportType.Amx, Setting, DxfWriterSettings, Properties.Settings.Default);
            batchExport.ShowDialog();
        }
        public ICommand ViewSourceCommand
        {
            get
            {
                if (this.viewSourceCommand == null)
                {
                    this.viewSourceCommand = new DelegateCommand(new Action(this.ViewSource), new Func<bool>(this.CanViewSource));
                }
                return this.viewSourceCommand;
            }
        }
        private bool CanViewSource()
        {
            return this.DocumentState.IsLoaded;
        }
        /// <summary>
        /// Opens the current design file in Notepad; nothing happens when FileName does not point
        /// to an existing file.
        /// </summary>
        private void ViewSource()
        {
            if (File.Exists(FileName))
            {
                ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo
                {
                    FileName = "notepad.exe",
                    Arguments = this.fileName
                };

                System.Diagnostics.Process.Start(psi);
            }
        }
        public ICommand ZoomInCommand
        {
            get
            {
                if (this.zoomInCommand == null)
                {
                    this.zoomInCommand = new DelegateCommand(new Action(this.ZoomIn), new Func<bool>(this.CanZoomIn));
                }
                return this.zoomInCommand;
            }
        }
        /// <summary>
        /// All three zoom commands need a design, a scene with a camera, and a loaded document;
        /// before the first load the scene is null and these return false.
        /// </summary>
        private bool CanZoomIn()
        {
            if (this.Design == null)
                return false;
            if (this.DesignScene == null || this.designScene.Camera == null)
                return false;
            return this.DocumentState.IsLoaded;
        }
        public void ZoomIn()
        {
            this.DesignScene.Camera.ZoomIn();
        }
        public ICommand ZoomOutCommand
        {
            get
            {
                if (this.zoomOutCommand == null)
                {
                    this.zoomOutCommand = new DelegateCommand(new Action(this.ZoomOut), new Func<bool>(this.CanZoomOut));
                }
                return this.zoomOutCommand;
            }
        }
        private bool CanZoomOut()
        {
            if (this.Design == null)
                return false;
            if (this.DesignScene == null || this.designScene.Camera == null)
                return false;
            return this.DocumentState.IsLoaded;
        }
        private void ZoomOut()
        {
            this.DesignScene.Camera.ZoomOut();
        }
        public ICommand ZoomBoundsCommand
        {
            get
            {
                if (this.zoomBoundsCommand == null)
                {
                    this.zoomBoundsCommand = new DelegateCommand(new Action(this.ZoomBounds), new Func<bool>(this.CanZoomBounds));
                }
                return this.zoomBoundsCommand;
            }
        }
        private bool CanZoomBounds()
        {
            if (this.Design == null)
                return false;
            if (this.DesignScene == null || this.designScene.Camera == null)
                return false;
            return this.DocumentState.IsLoaded;
        }
        /// <summary>
        /// Uses the same camera call that createScene makes after building a scene.
        /// </summary>
        private void ZoomBounds()
        {
            DesignScene.Camera.Meet();
        }
        public ICommand TogglePointCommand
        {
            get
            {
                if (this.togglePointCommand == null)
                {
                    this.togglePointCommand = new DelegateCommand(new Action(this.TogglePoint), new Func<bool>(this.CanTogglePoint));
                }
                return this.togglePointCommand;
            }
        }
        private bool CanTogglePoint()
        {
            return this.DocumentState.IsLoaded;
        }
        /// <summary>
        /// The flag is flipped first and then pushed to the scene, so the view model and the scene
        /// stay in step; the flag also survives into the next scene built by createScene.
        /// </summary>
        private void TogglePoint()
        {
            this.IsPointVisible = !this.IsPointVisible;
            DesignScene.ShowPoint = IsPointVisible;
        }
        public ICommand InformationCommand
        {
            get
            {
                if (this.informationCommand == null)
                {
                    this.informationCommand = new DelegateCommand(new Action(this.ShowInformation), new Func<bool>(this.CanShowInformation));
                }
                return this.informationCommand;
            }
        }
        private bool CanShowInformation()
        {
            return true;
        }
        /// <summary>
        /// The chrome is attached before showing and detached after the modal dialog closes, the
        /// same pattern the other dialogs here follow.
        /// </summary>
        private void ShowInformation()
        {
            Seldevik.Babel.Dialog.InformationDialog informationDialog = new Seldevik.Babel.Dialog.InformationDialog();
            ActiproSoftware.Windows.Themes.WindowChrome.SetChrome((System.Windows.Window)informationDialog, new ActiproSoftware.Windows.Themes.WindowChrome());
            informationDialog.DataContext = new InformationViewModel();
            informationDialog.ShowDialog();
            ActiproSoftware.Windows.Themes.WindowChrome.SetChrome((System.Windows.Window)informationDialog, (ActiproSoftware.Windows.Themes.WindowChrome)null);
        }
        public ICommand BugReportCommand
        {
            get
            {
                if (this.bugReportCommand == null)
                {
                    this.bugReportCommand = new DelegateCommand(new Action(this.ReportBug), new Func<bool>(this.CanReportBug));
                }
                return this.bugReportCommand;
            }
        }
        /// <summary>
        /// Bug reporting is available only while signed in.
        /// </summary>
        private bool CanReportBug()
        {
            return IsLogOn;
        }
        /// <summary>
        /// Fills the shared BugReportSetting with fixed receiver and sender fields and appends a
        /// fill-in template to whatever MailBody already holds. It then shows the report dialog
        /// modally over the main window.
        /// </summary>
        private void ReportBug()
        {
            BugReportDialog bugReportDialog = new BugReportDialog();
            ActiproSoftware.Windows.Themes.WindowChrome.SetChrome((Window)bugReportDialog, new ActiproSoftware.Windows.Themes.WindowChrome());
            BugReportSetting.MailReceiver = "support@mail.example";
            BugReportSetting.MailSender1 = "sender@mail.example";
            BugReportSetting.MailSenderPassword = "<mail-sender-password>";
            BugReportSetting.MailBody += "아래 양식에 맞게 버그 리포트를 작성해 주세요." + Environment.NewLine;
            BugReportSetting.MailBody += Environment.NewLine;
            BugReportSetting.MailBody += "프로그램 이름: " + Environment.NewLine;
            BugReportSetting.MailBody += "프로그램 버전: " + Environment.NewLine + Environment.NewLine;

            BugReportSetting.MailBody += "<작업시 오류 발생부분 & 오류 내용>" + Environment.NewLine;
            BugReportSetting.MailBody += "1." + Environment.NewLine;
            BugReportSetting.MailBody += "2." + Environment.NewLine + Environment.NewLine;
            BugReportSetting.MailBody += "<원하는 수정 방향>" + Environment.NewLine;
            BugReportSetting.MailBody += "1." + Environment.NewLine;
            BugReportSetting.MailBody += "2." + Environment.NewLine + Environment.NewLine;

            // The view model wraps the same BugReportSetting instance, so edits made in the dialog
            // land in the object that SettingSave later persists.
            bugReportDialog.DataContext = (object)new BugReportViewModel(BugReportSetting);
            ((Window)bugReportDialog).ShowDialog(Application.Current.MainWindow);
            ActiproSoftware.Windows.Themes.WindowChrome.SetChrome((Window)bugReportDialog, (ActiproSoftware.Windows.Themes.WindowChrome)null);
        }
        public ICommand AppSettingCommand
        {
            get
            {
                if (this.appSettingCommand == null)
                {
                    this.appSettingCommand = new DelegateCommand(new Action(this.ShowAppSetting), new Func<bool>(this.CanShowAppSetting));
                }
                return this.appSettingCommand;
            }
        }
        private bool CanShowAppSetting()
        {
            return true;
        }
        /// <summary>
        /// Each call builds a new SettingViewModel; nothing from it is read back here after the
        /// dialog closes.
        /// </summary>
        private void ShowAppSetting()
        {
            SettingDialog settingDialog = new SettingDialog();
            WindowChrome.SetChrome(settingDialog, new WindowChrome());
            settingDialog.DataContext = (object)new SettingViewModel();

            settingDialog.ShowDialog(Application.Current.MainWindow);
            ActiproSoftware.Windows.Themes.WindowChrome.SetChrome(settingDialog, (ActiproSoftware.Windows.Themes.WindowChrome)null);
        }

        public ICommand ImportSettingsCommand
        {
            get
            {
                if (this.importSettingsCommand == null)
                {
                    this.importSettingsCommand = new DelegateCommand(new Action(this.ImportSettings), new Func<bool>(this.CanImportSettings));
                }
                return this.importSettingsCommand;
            }
        }
        private bool CanImportSettings()
        {
            return IsLogOn;
        }
        /// <summary>
        /// Reads the export setting back from OptionsSetting.xml (through SettingFileReader) into
        /// the shared Setting and hands its unit to the DXF writer settings.
        /// </summary>
        private void ImportSettings()
        {
            Setting.Load();
            // DxfWriterSettings keeps its own Unit value, so it has to be refreshed after each
            // reload of Setting.
            DxfWriterSettings.Unit = Setting.Unit;
        }
        public ICommand ExportSettingsCommand
        {
            get
            {
                if (this.exportSettingsCommand == null)
                {
                    this.exportSettingsCommand = new DelegateCommand(new Action(this.ExportSettings), new Func<bool>(this.CanExportSettings));
                }
                return this.exportSettingsCommand;
            }
        }
        private bool CanExportSettings()
        {
            return true;
        }
        /// <summary>
        /// The command is always enabled but does nothing without a design. The dialog edits the
        /// shared Setting directly; its result is not checked and nothing is written to disk here.
        /// </summary>
        private void ExportSettings()
        {
            if (this.Design == null)
                return;
            ExportViewModel exportViewModel = new ExportViewModel(this.Setting, this.Design.Format);
            ExportDialog exportDialog = new ExportDialog();
            WindowChrome.SetChrome((Window)exportDialog, new WindowChrome());
            exportDialog.DataContext = (object)exportViewModel;

            exportDialog.ShowDialog();

            ActiproSoftware.Windows.Themes.WindowChrome.SetChrome((Window)exportDialog, (ActiproSoftware.Windows.Themes.WindowChrome)null);
        }
        public ICommand ToggleNotchCommand
        {
            get
            {
                if (this.toggleNotchCommand == null)
                {
                    this.toggleNotchCommand = new DelegateCommand(new Action(this.ToggleNotch), new Func<bool>(this.CanToggleNotch));
                }
                return this.toggleNotchCommand;
            }
        }
        private bool CanToggleNotch()
        {
            return this.DocumentState.IsLoaded;
        }
        /// <summary>
        /// Flips the notch flag and pushes it to the scene. The flag starts true, so the first
        /// toggle hides notches.
        /// </summary>
        private void ToggleNotch()
        {
            IsNotchVisible = !IsNotchVisible;
            DesignScene.ShowNotch = IsNotchVisible;
        }
        public ICommand ToggleGradingRuleCommand
        {
            get
            {
                if (this.toggleGradingRuleCommand == null)
                {
                    this.toggleGradingRuleCommand = new DelegateCommand(new Action(this.ToggleGradingRule), new Func<bool>(this.CanToggleGradingRule));
                }
                return this.toggleGradingRuleCommand;
            }
        }
        private bool CanToggleGradingRule()
        {
            return this.DocumentState.IsLoaded;
        }
        private void ToggleGradingRule()
        {
            this.IsGradingRuleVisible = !this.IsGradingRuleVisible;
            // Reads the backing field, which already holds the new value the property setter just
            // stored.
            this.DesignScene.ShowGradingRule = this.isGradingRuleVisible;
        }
        public ICommand ToggleGradingLineCommand
        {
            get
            {
                if (this.toggleGradingLineCommand == null)
                {
                    this.toggleGradingLineCommand = new DelegateCommand(new Action(this.ToggleGradingLine), new Func<bool>(this.CanToggleGradingLine));
                }
                return this.toggleGradingLineCommand;
            }
        }
        private bool CanToggleGradingLine()
        {
            return this.DocumentState.IsLoaded;
        }
        private void ToggleGradingLine()
        {
            IsGradingLineVisible = !IsGradingLineVisible;
            DesignScene.ShowGradingLines = IsGradingLineVisible;
        }
        public ICommand SelectedEntityViewItemCommand
        {
            get
            {
                if (this.selectedEntityViewItemCommand == null)
                {
                    // No can-execute is given, so this command is always enabled; FocusNode
                    // ignores parameters that are not pattern nodes.
                    this.selectedEntityViewItemCommand = new DelegateCommand<object>(new Action<object>(this.SelectEntityViewItem));
                }
                return this.selectedEntityViewItemCommand;
            }
        }
        /// <summary>
        /// Pans the camera to a node. It finds the place whose part holds the node's owning piece
        /// and adds the place offset to the node location. Example: node at (10,5) in a piece
        /// placed at (100,200) gives world point (110,205), passed to Pan with screen point (0,0).
        /// The search stops at the first matching piece; non-node senders and nodes whose owner is
        /// not a PatternPiece do nothing.
        /// </summary>
        private void FocusNode(object sender)
        {
            double x1 = 0.0;
            PatternNode patternNode = sender as PatternNode;
            if (patternNode != null)
            {
                Point location1 = patternNode.Location;
                x1 = location1.X;
                double y2 = location1.Y;
                PatternPiece owner = ((PatternEntity)patternNode.Path).Owner as PatternPiece;
                Point location2;
                if (owner != null)
                {
                    foreach (PatternPlace place in Design.Places)
                    {
                        foreach (PatternPiece piece in place.Part.Pieces)
                        {
                            if (piece == owner)
                            {
                                Camera camera = this.DesignScene.Camera;
                                Point screen = new Point(0.0, 0.0);
                                double x2 = x1;
                                location2 = place.Location;
                                double x3 = location2.X;
                                double x4 = x2 + x3;
                                double y3 = y2;
                                location2 = place.Location;
                                double y4 = location2.Y;
                                double y5 = y3 + y4;
                                Point world = new Point(x4, y5);
                                camera.Pan(screen, world);
                                return;
                            }
                        }
                    }
                }
            }
        }

        public ICommand SelectedPartViewItemCommand
        {
            get
            {
                if (this.selectedPartViewItemCommand == null)
                {
                    this.selectedPartViewItemCommand = new DelegateCommand<object>(new Action<object>(this.SelectPartViewItem));
                }
                return this.selectedPartViewItemCommand;
            }
        }
        /// <summary>
        /// Pans the camera to the centre of a part's piece bounds shifted by its place offset.
        /// Example: bounds from (0,0) to (40,20) have centre (20,10), and a place at (300,50) gives
        /// world point (320,60). The loop does not stop at a match, so if several places hold the
        /// part, the last one decides the final pan.
        /// </summary>
        private void FocusPart(object sender)
        {
            double x1 = 0.0;
            PatternPart patternPart = sender as PatternPart;
            if (patternPart != null)
            {
                Rect bounds = patternPart.Piece.GetBounds();
                Point point = bounds.Center();
                x1 = point.X;
                point = bounds.Center();
                double y2 = point.Y;
                foreach (PatternPlace place in Design.Places)
                {
                    if (place.Part == patternPart)
                    {
                        Camera camera = this.DesignScene.Camera;
                        Point screen = new Point(0.0, 0.0);
                        double x2 = x1;
                        point = place.Location;
                        double x3 = x2 + point.X;
                        double y3 = y2;
                        point = place.Location;
                        double y4 = point.Y;
                        double y5 = y3 + y4;
                        Point world = new Point(x3, y5);
                        camera.Pan(screen, world);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new scene with a new camera for the current Design and reapplies the four
        /// display flags, so toggles set before a load carry over. The origin is set to the left
        /// bottom before Meet is called on the camera.
        /// </summary>
        public void createScene()
        {
            this.DesignScene = new DXDesignScene(this.Design);
            this.DesignScene.Camera = new Camera();
            this.DesignScene.ShowGradingRule = this.IsGradingRuleVisible;
            this.DesignScene.ShowNotch = this.IsNotchVisible;
            this.DesignScene.ShowPoint = this.IsPointVisible;
            this.DesignScene.ShowGradingLines = this.IsGradingLineVisible;
            this.DesignScene.Camera.LeftBottomOrign = true;
            this.DesignScene.Camera.Meet();
        }
        /// <summary>
        /// Persists four stores in turn: the export setting, this application's settings, the bug
        /// report setting and the shared WPF library settings. It runs when the Close command
        /// executes.
        /// </summary>
        public void SettingSave()
        {
            Setting.Save();
            Properties.Settings.Default.Save();
            BugReportSetting.Save();
            Seldevik.WPF.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Runs the licence gate; an exception from it cancels the save or export that called.
        /// </summary>
        public void CheckLicense()
        {
            LicenseGate.CheckLicense();
        }

        private void OpenDocument(object doc)
        {
            this.Open(doc);
        }

        /// <summary>
        /// The parameter is ignored; opening depends only on being signed in.
        /// </summary>
        private bool CanOpen(object doc)
        {
            return this.IsLogOn;
        }

        /// <summary>
        /// Thin wrappers that forward the command parameter to the focus methods.
        /// </summary>
        private void SelectEntityViewItem(object sender)
        {
            this.FocusNode(sender);
        }

        private void SelectPartViewItem(object sender)
        {
            this.FocusPart(sender);
        }
    }
}
