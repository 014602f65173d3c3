/*
 * Backs a viewer for HPGL plotter files. It opens one file, or a numbered series whose extensions
 * are ".p" plus two digits, through a file dialog. HPGLReader loads the chosen names into a
 * drawing, and the pages are then navigated and zoomed through commands. Setting CurrentPage looks
 * up the page's index in Drawing.Pages and uses it to pick CurrentFileName from FileNames and set
 * the one-based CurrentPageNumber, so FileNames and Drawing must be set before a page is chosen.
 * Plot runs on its own thread: it writes the current file's text to a serial port and appends any
 * data the port returns to ReceivedData.
 */
namespace Seldevik.Plotting {
    #region  Using Directives
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.IO.Ports;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Input;

    using Seldevik.Plotting.HPGL;
    using Seldevik.Plotting.Properties;
    using Seldevik.Windows.Mvvm;

    using Microsoft.Win32;
    #endregion

    public partial class HPGLViewModel : ViewModelBase {
        private string currentFileName;
        /// <summary>
        /// Indexed in parallel with Drawing.Pages: SetCurrentFileName reads the entry at the
        /// current page's index.
        /// </summary>
        private string[] fileNames;
        private Int32 currentPageNumber;

        /// <summary>
        /// Starts at 1 to match the DefaultValue attribute, but the constructor replaces it with 6.
        /// </summary>
        private Double zoomLevel = 1;
        private Boolean fitZoom;
        private HPGLDrawing drawing;
        private HPGLPage currentPage;

        /// <summary>
        /// Each command field stays null until its property getter first builds the
        /// DelegateCommand, and that same instance is returned on every later read.
        /// </summary>
        private ICommand openCmd;
        private ICommand closeCmd;
        private ICommand saveCommand;
        private ICommand plotCommand;
        /// <summary>
        /// Holds only the most recently started plot thread. Each plot click overwrites it.
        /// </summary>
        private Thread serialThread;

        public HPGLViewModel() {
            // The field starts at 1, so this assignment differs from it and raises a ZoomLevel
            // change notification.
            this.ZoomLevel = 6;
        }

        public String CurrentFileName {
            get => this.currentFileName;
            set {
                if (this.currentFileName != value) {
                    this.currentFileName = value;
                    this.RaisePropertyChanged("CurrentFileName");
                }
            }
        }

        /// <summary>
        /// Takes the name at the same position as the current page. CurrentPage must be one of
        /// Drawing.Pages and FileNames must have an entry at its index, otherwise IndexOf gives -1
        /// or the index runs past the array and the lookup throws.
        /// </summary>
        private void SetCurrentFileName() {
            int currentPage = this.Drawing.Pages.IndexOf(this.CurrentPage);
            this.CurrentFileName = this.FileNames[currentPage];
        }

        public String[] FileNames {
            get => this.fileNames;
            set {
                if (this.fileNames != value) {
                    this.fileNames = value;
                    this.RaisePropertyChanged("FileNames");
                }
            }
        }

        public Int32 CurrentPageNumber {
            get => this.currentPageNumber;
            set {
                if (this.currentPageNumber != value) {
                    this.currentPageNumber = value;
                    this.RaisePropertyChanged("CurrentPageNumber");
                }
            }
        }

        private void SetCurrentPageNumber() {
            // Converts the zero-based index to a one-based number. For example, the third page has
            // index 2 and shows as 3.
            this.CurrentPageNumber = this.Drawing.Pages.IndexOf(this.CurrentPage) + 1;
        }

        [DefaultValue(1d)]
        public Double ZoomLevel {
            get => this.zoomLevel;
            set {
                if (this.zoomLevel != value) {
                    this.zoomLevel = value;
                    this.RaisePropertyChanged("ZoomLevel");
                }
            }
        }

        public Boolean FitZoom {
            get => this.fitZoom;
            set {
                if (this.fitZoom != value) {
                    this.fitZoom = value;
                    this.RaisePropertyChanged("FitZoom");
                }
            }
        }

        public HPGLDrawing Drawing {
            get => this.drawing;
            set {
                if (this.drawing != value) {
                    this.drawing = value;
                    this.RaisePropertyChanged("Drawing");
                }
            }
        }

        public HPGLPage CurrentPage {
            get => this.currentPage;
            set {
                // The follow-up updates run only when the page actually changes, so assigning the
                // same page again refreshes neither the file name nor the page number.
                if (this.currentPage != value) {
                    this.currentPage = value;
                    this.RaisePropertyChanged("CurrentPage");
                    this.SetCurrentFileName();
                    this.SetCurrentPageNumber();
                }
            }
        }

        public ICommand OpenCommand {
            get {
                if (this.openCmd == null) {
                    this.openCmd = new DelegateCommand(this.OpenButtonClick, this.CanOpenCommand);
                }

                return this.openCmd;
            }
        }

        private Boolean CanOpenCommand() {
            return true;
        }

        /// <summary>
        /// Takes one of two paths, chosen by the extension of the picked file. A numbered extension
        /// loads every sibling in the series, and any other extension loads just that file.
        /// </summary>
        private void OpenButtonClick() {
            Boolean? result;
            HPGLDrawing drawing = null, drawing2 = null;
            var openDialog = new OpenFileDialog();
            openDialog.Filter = Resources.FileDialogFilter;
            result = openDialog.ShowDialog();

            // A cancelled or closed dialog returns false or null, and the current drawing stays as
            // it was.
            if (result != true) {
                return;
            }

            String fileExtension = Path.GetExtension(openDialog.FileName).ToLower();
            // For example, "job.p03" gives ".p03": it has 4 characters, starts with ".p" and has
            // digits at positions 2 and 3, so it takes the series path. "job.plt" fails the digit
            // test and falls through to the single-file path.
            if (fileExtension.Length == 4 && fileExtension.StartsWith(".p") && char.IsNumber(fileExtension[2]) && char.IsNumber(fileExtension[3])) {
                this.FileNames = GetFileNames(openDialog.FileName);

                if (this.FileNames != null) {
                    // FileNames and CurrentFileName are filled before CurrentPage is assigned,
                    // because the CurrentPage setter indexes FileNames.
                    this.CurrentFileName = this.FileNames[0];
                    drawing = HPGLReader.Load(this.FileNames);
                    this.Drawing = drawing;
                    this.CurrentPage = drawing.Pages[0];
                    // Invoking an empty action at ApplicationIdle priority blocks until the
                    // dispatcher has finished its higher-priority work, such as layout and
                    // rendering, so the new page is on screen before fit zoom is requested.
                    Application.Current.Dispatcher.Invoke(() => { }, System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                    // ZoomPage only sets FitZoom to true. If it is already true, the setter raises
                    // no notification.
                    this.ZoomPage();
                    return;
                }

                MessageBox.Show(Resources.NoPlotterFilesFound, Resources.FileNotFound, MessageBoxButton.OK, MessageBoxImage.Stop, MessageBoxResult.OK, MessageBoxOptions.None);
                return;
            }

            // A single file reuses the existing array only when it holds exactly one name, so no
            // names from an earlier multi-page open remain.
            if (this.FileNames == null || this.FileNames.Length != 1) {
                this.FileNames = new String[1];
            }

            // When the existing one-element array is reused, it is written in place and the
            // FileNames setter is bypassed, so no FileNames change notification is raised.
            this.FileNames[0] = openDialog.FileName;

            this.CurrentFileName = this.FileNames[0];
            drawing2 = HPGLReader.Load(this.FileNames);
            this.Drawing = drawing2;
            this.CurrentPage = drawing2.Pages[0];
            Application.Current.Dispatcher.Invoke(() => { }, System.Windows.Threading.DispatcherPriority.ApplicationIdle);
            this.ZoomPage();
        }

        /// <summary>
        /// Returns the full paths of every file in the same folder that shares the base name and
        /// has a ".p" plus two-digit extension. It returns null when fullName itself lacks such an
        /// extension.
        /// </summary>
        public static String[] GetFileNames(String fullName) {
            String fileExtension = Path.GetExtension(fullName).ToLower();

            if (fileExtension.Length == 4 && fileExtension.StartsWith(".p") && char.IsNumber(fileExtension[2]) && char.IsNumber(fileExtension[3])) {
                var directory = new DirectoryInfo(Path.GetDirectoryName(fullName));
                // "?" matches any single character, so the filter also picks up non-numeric
                // extensions such as ".pdf"; those are dropped here.
                String filter = Path.ChangeExtension(Path.GetFileName(fullName), ".p??");
                // The ".p" prefix is not checked again because the search pattern already fixes
                // it. No sorting is applied, so page order follows the order GetFiles returns.
                FileInfo[] filenames = directory.GetFiles(filter).Where((f) => f.Extension.Length == 4 && char.IsNumber(f.Extension[2]) && char.IsNumber(f.Extension[3])).ToArray();
                return filenames.Select((a) => a.FullName).ToArray();
            }

            return null;
        }

        public ICommand CloseCommand {
            get {
                if (this.closeCmd == null) {
                    this.closeCmd = new DelegateCommand(this.CloseButtonClick, this.CanCloseCommand);
                }

                return this.closeCmd;
            }
        }

        private Boolean CanCloseCommand() {
            return true;
        }

        private void CloseButtonClick() {
            // Guards against the case where no WPF Application object exists, in which case the
            // command does nothing.
            if (Application.Current != null) {
                Application.Current.Shutdown();
            }
        }

        public ICommand SaveCommand {
            get {
                if (this.saveCommand == null) {
                    this.saveCommand = new DelegateCommand(this.SaveButtonClick, this.CanSaveCommand);
                }

                return this.saveCommand;
            }
        }

        private Boolean CanSaveCommand() {
            return true;
        }

        private void SaveButtonClick() {
            // Hands on to the current page, which saves its own commands.
            this.CurrentPage.SaveHpglCommand.Execute(null);
        }

        public ICommand PlotCommand {
            get {
                if (this.plotCommand == null) {
                    this.plotCommand = new DelegateCommand(this.PlotButtonClick, this.CanPlotCommand);
                }

                return this.plotCommand;
            }
        }

        private Boolean CanPlotCommand() {
            return true;
        }

        /// <summary>
        /// Runs on the thread started by PlotButtonClick, not on the UI thread. It needs
        /// CurrentFileName to name an existing file.
        /// </summary>
        private void SerialProcedure() {
            SerialPort port = null;
            try {
                Boolean fileExists = File.Exists(this.CurrentFileName);

                if (!fileExists) {
                    // A missing file is reported through the catch block below as a message box
                    // that shows the resource text.
                    throw new FileNotFoundException(Resources.NoPlotterFilesFound, this.CurrentFileName);
                }

                port = new SerialPort();
                port.PortName = "COM1";
                port.BaudRate = 57600;
                port.DataBits = 8;
                port.StopBits = StopBits.One;
                port.Parity = Parity.None;
                port.Handshake = Handshake.RequestToSend;
                port.Open();
                // The handlers are attached after Open and are only raised while the port stays
                // open, that is, during the write that follows.
                port.DataReceived += Port_DataReceived;
                port.ErrorReceived += Port_ErrorReceived;
                String fileText = File.ReadAllText(this.CurrentFileName);
                // Sends the whole file as a single string, with the port's newline appended.
                port.WriteLine(fileText);
                port.Close();
                // Ends the worker thread right after the port is closed.
                Thread.CurrentThread.Abort();
            }
            catch (Exception ex) when (!(ex is ThreadAbortException)) {
                MessageBox.Show(ex.Message);
            }
            finally {
                if (port != null) {
                    port.Dispose();
                }
            }
        }

        private void PlotButtonClick() {
            // Each click starts a separate thread, so two clicks can run SerialProcedure twice at
            // once.
            this.serialThread = new Thread(this.SerialProcedure);
            this.serialThread.Start();
        }

        #region ZOOM COMMANDS
        #region  3] ZOOM IN BORDERS

        private ICommand zoomInCmd;

        public ICommand ZoomInCommand {
            get {
                if (this.zoomInCmd == null) {
                    this.zoomInCmd = new DelegateCommand(this.ZoomInButtonClick, this.CanZoomInCommand);
                }

                return this.zoomInCmd;
            }
        }

        private Boolean CanZoomInCommand() {
            return true;
        }

        /// <summary>
        /// Only FitZoom is changed here. ZoomLevel keeps its current value.
        /// </summary>
        private void ZoomInButtonClick() {
            this.FitZoom = false;
        }

        #endregion
        #region ZOOM OUT WHOLE PAGE

        private ICommand zoomOutCmd;

        public ICommand ZoomOutCommand {
            get {
                if (this.zoomOutCmd == null) {
                    this.zoomOutCmd = new DelegateCommand(this.ZoomOutButtonClick, this.CanZoomCommand);
                }

                return this.zoomOutCmd;
            }
        }

        private Boolean CanZoomCommand() {
            return true;
        }

        private void ZoomOutButtonClick() {
            this.FitZoom = false;
        }
        #endregion

        #region  ZOOM REAL SIZE

        private ICommand zoomRealCmd;

        public ICommand ZoomRealCommand {
            get {
                if (this.zoomRealCmd == null) {
                    this.zoomRealCmd = new DelegateCommand(this.ZoomRealButtonClick, this.CanZoomRealCommand);
                }

                return this.zoomRealCmd;
            }
        }

        private Boolean CanZoomRealCommand() {
            return true;
        }

        private void ZoomRealButtonClick() {
            this.FitZoom = false;
        }
        #endregion

        #region  RESIZE TO FIT WHOLE PAGE

        private ICommand zoomPageCmd;

        public ICommand ZoomPageCommand {
            get {
                if (this.zoomPageCmd == null) {
                    this.zoomPageCmd = new DelegateCommand(this.ZoomPage, this.CanZoomPageCommand);
                }

                return this.zoomPageCmd;
            }
        }

        private Boolean CanZoomPageCommand() {
            return true;
        }

        /// <summary>
        /// Also called after opening files and after every page change, so each newly shown page
        /// starts fitted.
        /// </summary>
        private void ZoomPage() {
            this.FitZoom = true;
        }

        #endregion
        #endregion

        private ICommand firstPageCmd;

        public ICommand FirstPageCommand {
            get {
                if (this.firstPageCmd == null) {
                    this.firstPageCmd = new DelegateCommand(this.FirstPage, this.CanFirstPageCommand);
                }

                return this.firstPageCmd;
            }
        }

        private Boolean CanFirstPageCommand() {
            // True only when a drawing and a current page exist and the page is not the first. For
            // example, with 3 pages, index 0 gives false and index 2 gives true.
            return this.Drawing != null ? this.CurrentPage != null ? this.Drawing.Pages.IndexOf(this.CurrentPage) > 0 : false : false;
        }

        public void FirstPage() {
            // Assumes Drawing is set and has at least one page. The can-execute check above guards
            // this when the command is used.
            this.CurrentPage = this.Drawing.Pages[0];
            this.ZoomPage();
        }

        private ICommand lastPageCmd;

        public ICommand LastPageCommand {
            get {
                if (this.lastPageCmd == null) {
                    this.lastPageCmd = new DelegateCommand(this.LastPage, this.CanLastPageCommand);
                }

                return this.lastPageCmd;
            }
        }

        private Boolean CanLastPageCommand() {
            // True only when the current page has a page after it. For example, with 3 pages,
            // index 1 gives 2 > 1 (true) and index 2 gives 2 > 2 (false).
            return this.Drawing != null ? this.CurrentPage != null ? this.Drawing.Pages.Count - 1 > this.Drawing.Pages.IndexOf(this.CurrentPage) : false : false;
        }

        public void LastPage() {
            this.CurrentPage = this.Drawing.Pages[this.Drawing.Pages.Count - 1];
            this.ZoomPage();
        }

        private ICommand previousPageCmd;

        public ICommand PreviousPageCommand {
            get {
                if (this.previousPageCmd == null) {
                    this.previousPageCmd = new DelegateCommand(this.PreviousPage, this.CanPreviousPageCommand);
                }

                return this.previousPageCmd;
            }
        }

        private Boolean CanPreviousPageCommand() {
            return this.Drawing != null ? this.CurrentPage != null ? this.Drawing.Pages.IndexOf(this.CurrentPage) > 0 : false : false;
        }

        /// <summary>
        /// Relies on the current page not being the first, as CanPreviousPageCommand checks. Called
        /// directly on page index 0, it would look up index -1.
        /// </summary>
        public void PreviousPage() {
            Int32 countPage = this.Drawing.Pages.IndexOf(this.CurrentPage);
            this.CurrentPage = this.Drawing.Pages[countPage - 1];
            this.ZoomPage();
        }

        private ICommand nextPageCmd;

        public ICommand NextPageCommand {
            get {
                if (this.nextPageCmd == null) {
                    this.nextPageCmd = new DelegateCommand(this.NextPage, this.CanNextPageCommand);
                }

                return this.nextPageCmd;
            }
        }

        private Boolean CanNextPageCommand() {
            return this.Drawing != null ? this.CurrentPage != null ? this.Drawing.Pages.Count - 1 > this.Drawing.Pages.IndexOf(this.CurrentPage) : false : false;
        }

        /// <summary>
        /// Relies on the current page not being the last, as CanNextPageCommand checks. Called
        /// directly on the last page, it would look up index Count.
        /// </summary>
        public void NextPage() {
            Int32 countPage = this.Drawing.Pages.IndexOf(this.CurrentPage);
            this.CurrentPage = this.Drawing.Pages[countPage + 1];
            this.ZoomPage();
        }

        #region SERIAL PORT EVENT HANDLERS
        /// <summary>
        /// SerialPort raises this event on a worker thread. Each chunk read is appended with a
        /// trailing "\n", so chunk boundaries become line breaks. For example, if ReceivedData is
        /// null and "OK" arrives, the result is "OK\n", because null concatenates as empty.
        /// </summary>
        private void Port_DataReceived(Object sender, SerialDataReceivedEventArgs e) {
            SerialPort port = sender as SerialPort;
            try {
                // Any exception from the read or the append is ignored, and nothing is appended
                // then.
                String portData = port.ReadExisting();
                this.ReceivedData = this.ReceivedData + portData + "\n";
            }
            catch (Exception) {
            }
        }

        private String receivedData;

        /// <summary>
        /// Written only by Port_DataReceived, so it accumulates for the life of this view model and
        /// is never cleared here.
        /// </summary>
        public String ReceivedData {
            get => this.receivedData;
            private set {
                if (this.receivedData != value) {
                    this.receivedData = value;
                    this.RaisePropertyChanged("ReceivedData");
                }
            }
        }

        /// <summary>
        /// Maps each listed SerialError value to its resource text. For any other value, message
        /// stays null.
        /// </summary>
        private void Port_ErrorReceived(Object sender, SerialErrorReceivedEventArgs e) {
            String message = null;
            switch (e.EventType) {
                case SerialError.Frame:
                    message = Resources.SerialErrorFrame;
                    break;
                case SerialError.Overrun:
                    message = Resources.SerialErrorOverrun;
                    break;
                case SerialError.TXFull:
                    message = Resources.SerialErrorTxFull;
                    break;
                case SerialError.RXParity:
                    message = Resources.SerialErrorRxParity;
                    break;
                case SerialError.RXOver:
                    message = Resources.SerialErrorRxOver;
                    break;
            }

            MessageBox.Show(message);
        }
        #endregion
    }
}
