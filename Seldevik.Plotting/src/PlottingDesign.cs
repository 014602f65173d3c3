/*
 * Holds the state of a plotting layout for data binding: piece groups, an ordered list of pages,
 * the two pages shown at once, a placement group, the zoom commands and view flags, with settable
 * properties raising change notifications through ObservableObject. Pages enter through AddPage,
 * which attaches the page to this design and numbers it, then renumbers every page and rebuilds
 * each page's index through UpdatePageIndex; RemovePage resets a page's placements before
 * renumbering the rest. Zoom commands act on CurrentPage2 when it is showing and otherwise on
 * CurrentPage1. Message and PlacementsCount do not update themselves: they change only through the
 * placement methods or UpdatePlacementsCount.
 */
using Seldevik.ComponentModel;
using Seldevik.Windows.Mvvm;
using Seldevik.Plotting.Properties;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Media3D;
using Visibility = System.Windows.Visibility;

namespace Seldevik.Plotting {
    public class PlottingDesign : ObservableObject {

        #region PrivateFields

        private double _splitMargin;
        private double _scale;
        private ObservableCollection<PlottingPieceGroup> _groups;
        private PlottingPieceGroup _selectedGroup;
        private ObservableCollection<PlottingPage> _pages;
        private PlottingPage _currentPage1;
        private int _placementsCount;
        private PlottingPage _currentPage2;
        private double _currentPlacementStrokeThickness;
        private bool _isMultiPageMode;
        private Visibility _singlePageVisibility;
        private Visibility _multiPageVisibility;
        private PlottingPlacementGroup _placementGroup;

        #endregion

        #region Constructors

        /// <summary>
        /// Both visibilities start Visible whatever the mode; assigning IsMultiPageMode false
        /// raises nothing, since the field already defaults to false.
        /// </summary>
        public PlottingDesign() {
            Scale = 1;
            MultiPageVisibility = Visibility.Visible;
            SinglePageVisibility = Visibility.Visible;
            IsMultiPageMode = false;
        }

        #endregion

        #region PublicFields

        public double SplitMargin {
            get => _splitMargin;
            set {
                // Setters compare with exact equality and return early, so assigning the current
                // value never raises PropertyChanged.
                if (_splitMargin == value) return;
                _splitMargin = value;
                RaisePropertyChanged(nameof(SplitMargin));
            }
        }

        public double Scale {
            get => _scale;
            set {
                if (_scale == value) return;
                _scale = value;
                RaisePropertyChanged(nameof(Scale));
            }
        }

        /// <summary>
        /// Created lazily on first read, so Groups never returns null; adding or removing groups
        /// raises no SelectedGroup change.
        /// </summary>
        public ObservableCollection<PlottingPieceGroup> Groups => _groups ?? (_groups = new ObservableCollection<PlottingPieceGroup>());

        /// <summary>
        /// Yields the resource text only when a placement group exists and holds at least one
        /// placement; a null group, a null list or an empty list all give an empty string.
        /// </summary>
        public string Message {
            get {
                if (PlacementGroup == null) return "";
                if (PlacementGroup.Placements?.Count > 0) return Resources.PlottingDesign_Message;
                return "";
            }
        }

        /// <summary>
        /// PlacementGroup must be set before this is called; Message is raised afterwards because
        /// its text depends on the placement count.
        /// </summary>
        public void AddPlacements(PlottingPlacement p) {
            PlacementGroup.Placements.Add(p);
            RaisePropertyChanged(nameof(Message));
        }

        public void RemovePlacements(PlottingPlacement p) {
            PlacementGroup.Placements.Remove(p);
            RaisePropertyChanged(nameof(Message));
        }

        /// <summary>
        /// With the group gone, Message reads as empty, so the notification lets bindings clear it.
        /// </summary>
        public void ClearPlacementGroup() {
            this.PlacementGroup = null;
            RaisePropertyChanged(nameof(Message));
        }

        public PlottingPieceGroup SelectedGroup {
            // With nothing chosen, the first group stands in, or null when there are no groups;
            // setting null brings that fallback back.
            get => _selectedGroup != null ? _selectedGroup : (Groups.Count > 0 ? Groups[0] : null);
            set {
                if (_selectedGroup == value) return;
                _selectedGroup = value;
                RaisePropertyChanged(nameof(SelectedGroup));
            }
        }

        public ObservableCollection<PlottingPage> Pages => _pages ?? (_pages = new ObservableCollection<PlottingPage>());

        public PlottingPage CurrentPage1 {
            get => _currentPage1;
            set {
                if (_currentPage1 == value) return;
                _currentPage1 = value;
                RaisePropertyChanged(nameof(CurrentPage1));
            }
        }

        public int PlacementsCount {
            get => _placementsCount;
            set {
                if (_placementsCount == value) return;
                _placementsCount = value;
                RaisePropertyChanged(nameof(PlacementsCount));
            }
        }

        /// <summary>
        /// Counts placements on every page except index placements; for example, pages with 3 and 2
        /// placements, one of them an index, give 4.
        /// </summary>
        public void UpdatePlacementsCount() {
            var placementsCount = 0;
            foreach (var currentPage in Pages) {
                foreach (var pp in currentPage.Placements)
                    if (!pp.IsPageIndex) {
                        placementsCount += 1;
                    }
            }
            PlacementsCount = placementsCount;
        }


        public PlottingPage CurrentPage2 {
            get => _currentPage2;
            set {
                if (_currentPage2 == value) return;
                _currentPage2 = value;
                RaisePropertyChanged(nameof(CurrentPage2));
            }
        }

        public double CurrentPlacementStrokeThickness {
            get => _currentPlacementStrokeThickness;
            set {
                if (_currentPlacementStrokeThickness == value) return;
                _currentPlacementStrokeThickness = value;
                RaisePropertyChanged(nameof(CurrentPlacementStrokeThickness));
            }
        }

        public bool IsMultiPageMode {
            get => _isMultiPageMode;
            set {
                if (_isMultiPageMode == value) return;
                _isMultiPageMode = value;
                RaisePropertyChanged(nameof(IsMultiPageMode));
            }
        }

        public Visibility SinglePageVisibility {
            get => _singlePageVisibility;
            set {
                if (_singlePageVisibility == value) return;
                _singlePageVisibility = value;
                RaisePropertyChanged(nameof(SinglePageVisibility));
            }
        }

        public Visibility MultiPageVisibility {
            get => _multiPageVisibility;
            set {
                if (_multiPageVisibility == value) return;
                _multiPageVisibility = value;
                RaisePropertyChanged(nameof(MultiPageVisibility));
            }
        }

        public PlottingPlacementGroup PlacementGroup {
            get => _placementGroup;
            set {
                if (_placementGroup == value) return;
                _placementGroup = value;
                RaisePropertyChanged(nameof(PlacementGroup));
            }
        }


        private ICommand _zoomInCommand;
        private ICommand _zoomOutCommand;
        private ICommand _zoomFitCommand;

        public ICommand ZoomInCommand => _zoomInCommand ?? (_zoomInCommand = new DelegateCommand(
            () => {
                // The CurrentPlacementVisibility of CurrentPage2 decides the target here, while
                // ZoomFit checks its Visibility instead; CurrentPage1 must be set whenever page 2
                // is not chosen.
                if (CurrentPage2 != null && CurrentPage2.CurrentPlacementVisibility == Visibility.Visible)
                    CurrentPage2.Zoomin();
                else
                    CurrentPage1.Zoomin();
            },
            () => true));


        public ICommand ZoomOutCommand => _zoomOutCommand ?? (_zoomOutCommand = new DelegateCommand(
            () => {
                if (CurrentPage2 != null && CurrentPage2.CurrentPlacementVisibility == Visibility.Visible)
                    CurrentPage2.ZoomOut();
                else
                    CurrentPage1.ZoomOut();
            },
            () => true));

        public ICommand ZoomFitCommand => _zoomFitCommand ?? (_zoomFitCommand = new DelegateCommand(
            action: ZoomFit,
            canExecute: () => true));

        /// <summary>
        /// Does nothing without CurrentPage1; when page 2 is visible, both pages are fitted, page 2
        /// first.
        /// </summary>
        public void ZoomFit() {
            if (CurrentPage1 != null) {
                if (CurrentPage2 != null && CurrentPage2.Visibility == Visibility.Visible) {
                    CurrentPage2.ZoomFit();
                    CurrentPage1.ZoomFit();
                }
                else
                    CurrentPage1.ZoomFit();
            }
        }


        #endregion

        #region Methods

        public void AddPage(PlottingPage newPage) {
            // Placements are copied to a list and cleared so that each one is added again only
            // after the page's Design points to this design.
            var currentPlacements = newPage.Placements.ToList();
            newPage.Placements.Clear();
            newPage.Design = this;
            // Re-adds each placement from a snapshot of the page's original placements.
            foreach (var placement in currentPlacements)
                newPage.Placements.Add(placement);
            // Follows on from the last page's number, or 1 for the first page: after a last page
            // numbered 4 this gives 5, although UpdatePageIndex then renumbers all pages from 1.
            newPage.PageNum = Pages.Count == 0 ? 1 : Pages[Pages.Count - 1].PageNum + 1;
            Pages.Add(newPage);
            UpdatePageIndex();
        }

        /// <summary>
        /// Each placement's angle, movement flag and location are set back to their start values,
        /// and its piece is deselected with zero plies, before the page is emptied and removed and
        /// the remaining pages are renumbered.
        /// </summary>
        public void RemovePage(PlottingPage page) {
            foreach (var placement in page.Placements) {
                placement.Angle = 0;
                placement.IsMoving = false;
                placement.Location = new Point(0, 0);
                placement.Piece.IsSelected = false;
                placement.Piece.Plies = 0;
            }
            page.Placements.Clear();
            if (Pages == null) return;
            Pages.Remove(page);
            UpdatePageIndex();
        }

        /// <summary>
        /// Numbers pages 1, 2, 3… in list order; after the middle page of three is removed, the
        /// remaining two become 1 and 2.
        /// </summary>
        private void UpdatePageNumber() {
            var number = 1;
            for (var i = 0; i < Pages.Count; i++) {
                var n = number;
                number = n + 1;
                Pages[i].PageNum = n;
            }
        }
        /// <summary>
        /// Any page at the given location is set back to 0; pages elsewhere keep their location.
        /// </summary>
        internal void ClearPageLocation(int pageLocation) {
            foreach (var page in Pages) {
                var currentLocation = page.PageLocation;
                if (currentLocation == pageLocation)
                    page.PageLocation = 0;
            }
        }
        /// <summary>
        /// Numbers are set first, then each page's index is deleted and added again, so every index
        /// is rebuilt after renumbering.
        /// </summary>
        public void UpdatePageIndex() {
            UpdatePageNumber();

            foreach (var page in Pages) {
                page.DeletePageIndex();
                page.AddPageIndex();
            }
        }
        /// <summary>
        /// Removes the index from every page without renumbering or adding it back.
        /// </summary>
        public void DeletePageIndex() {
            foreach (var page in Pages) {
                page.DeletePageIndex();
            }
        }

        #endregion
    }
}
