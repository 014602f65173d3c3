/*
 * Holds the state of one page of a plotting design: its size and paddings, the placements drawn on
 * it, which view slot it fills, and the zoom that maps page coordinates to the view. Changes to
 * Width, Length or any padding recompute WidthMax and LengthMax. ZoomScale, ModelOrign and
 * ViewOrign each write into one of three shared transform objects, which ZoomTransform composes
 * into one group on demand. Changes to the placements collection are passed up to the owning
 * Design, so Design must be set before placements are added. The two page-select commands
 * coordinate with Design's CurrentPage1 and CurrentPage2 so a page fills at most one slot.
 */
using Seldevik.ComponentModel;
using Seldevik.Windows.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

namespace Seldevik.Plotting
{
    /// <summary>
    /// Change notifications go through the base class's RaisePropertyChanged; most setters raise
    /// only when the value actually differs.
    /// </summary>
    public class PlottingPage : ObservableObject
    {
        /// <summary>
        /// Owning design. The placements handler, the page-select commands and GetPageIndex all
        /// dereference it, so it must be non-null before any of them run.
        /// </summary>
        private PlottingDesign theDesign;

        public PlottingDesign Design
        {
            get
            {
                return this.theDesign;
            }
            set
            {
                if (this.theDesign != value)
                {
                    // Assigning a different design discards every existing placement: the page
                    // starts over with a new, empty collection.
                    this.theDesign = value;
                    this.placements = new ObservableCollection<PlottingPlacement>();
                    // Only the collection created here is wired to the handler; a collection made
                    // lazily by the Placements getter or assigned through its setter does not
                    // report changes to the design.
                    this.placements.CollectionChanged += new NotifyCollectionChangedEventHandler(this.placements_CollectionChanged);
                    base.RaisePropertyChanged("Design");
                }
            }
        }

        private Rect selectBounds;

        public Rect SelectBounds
        {
            get
            {
                return this.selectBounds;
            }
            set
            {
                if (this.selectBounds != value)
                {
                    this.selectBounds = value;
                    base.RaisePropertyChanged("SelectBounds");
                }
            }
        }

        /// <summary>
        /// Stores a value with no change notification, unlike most properties here.
        /// </summary>
        private double oxoffset;

        public double OXOffset
        {
            get { return this.oxoffset; }
            set { this.oxoffset = value; }
        }

        private double oyoffset;

        public double OYOffset
        {
            get { return this.oyoffset; }
            set { this.oyoffset = value; }
        }

        /// <summary>
        /// Computed on each read from PageBounds, e.g. PageBounds.Left = 20 gives XOffset = -20.
        /// The PageBounds setter raises no notification for XOffset or YOffset.
        /// </summary>
        public double XOffset
        {
            get
            {
                return -this.PageBounds.Left;
            }
        }

        public double YOffset
        {
            get
            {
                return -this.PageBounds.Top;
            }
        }

        private Rect pageBounds;

        public Rect PageBounds
        {
            get
            {
                return this.pageBounds;
            }
            set
            {
                if (this.pageBounds != value)
                {
                    this.pageBounds = value;
                    base.RaisePropertyChanged("PageBounds");
                }
            }
        }

        private Visibility currentPlacementVisibility;

        public Visibility CurrentPlacementVisibility
        {
            get
            {
                return this.currentPlacementVisibility;
            }
            set
            {
                if (this.currentPlacementVisibility != value)
                {
                    this.currentPlacementVisibility = value;
                    base.RaisePropertyChanged("CurrentPlacementVisibility");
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
                    base.RaisePropertyChanged("Visibility");
                }
            }
        }

        private double y2padding;

        /// <summary>
        /// Each padding setter raises its own notification first and then recomputes the derived
        /// extents.
        /// </summary>
        public double Y2Padding
        {
            get
            {
                return this.y2padding;
            }
            set
            {
                if (this.y2padding != value)
                {
                    this.y2padding = value;
                    base.RaisePropertyChanged("Y2Padding");
                    this.UpdateExtents();
                }
            }
        }

        private double y1padding;

        public double Y1Padding
        {
            get
            {
                return this.y1padding;
            }
            set
            {
                if (this.y1padding != value)
                {
                    this.y1padding = value;
                    base.RaisePropertyChanged("Y1Padding");
                    this.UpdateExtents();
                }
            }
        }

        private double x2padding;

        public double X2Padding
        {
            get
            {
                return this.x2padding;
            }
            set
            {
                if (this.x2padding != value)
                {
                    this.x2padding = value; 
                    base.RaisePropertyChanged("X2Padding");
                    this.UpdateExtents();
                }
            }
        }

        private double x1padding;

        public double X1Padding
        {
            get
            {
                return this.x1padding;
            }
            set
            {
                if (this.x1padding != value)
                {
                    this.x1padding = value;
                    base.RaisePropertyChanged("X1Padding");
                    this.UpdateExtents();
                }
            }
        }

        /// <summary>
        /// Derived value kept by UpdateExtents; set directly it is overwritten on the next size or
        /// padding change.
        /// </summary>
        private double lengthMax;

        public double LengthMax
        {
            get
            {
                return this.lengthMax;
            }
            set
            {
                if (this.lengthMax != value)
                {
                    this.lengthMax = value;
                    base.RaisePropertyChanged("LengthMax");
                }
            }
        }

        private double widthMax;

        public double WidthMax
        {
            get
            {
                return this.widthMax;
            }
            set
            {
                if (this.widthMax != value)
                {
                    this.widthMax = value;
                    base.RaisePropertyChanged("WidthMax");
                }
            }
        }

        /// <summary>
        /// Pairs Width with the Y padding and Length with the X padding, e.g. Width 300 and
        /// Y2Padding 10 give WidthMax 290. Y1Padding and X1Padding trigger this but do not enter
        /// it. Results are not clamped, so a padding larger than the size yields a negative extent.
        /// </summary>
        private void UpdateExtents()
        {
            this.WidthMax = this.Width - this.Y2Padding;
            this.LengthMax = this.Length - this.X2Padding;
        }

        private double width;

        public double Width
        {
            get
            {
                return this.width;
            }
            set
            {
                if (this.width != value)
                {
                    this.width = value;
                    base.RaisePropertyChanged("Width");
                    this.UpdateExtents();
                }
            }
        }

        /// <summary>
        /// Independent of LengthMax; UpdateExtents never touches it.
        /// </summary>
        private double maxLength;

        public double MaxLength
        {
            get
            {
                return this.maxLength;
            }
            set
            {
                if (this.maxLength != value)
                {
                    this.maxLength = value;
                    base.RaisePropertyChanged("MaxLength");
                }
            }
        }

        private double length;

        public double Length
        {
            get
            {
                return this.length;
            }
            set
            {
                if (this.length != value)
                {
                    this.length = value;
                    base.RaisePropertyChanged("Length");
                    // An IsA4 notification goes out with Length so bindings that depend on the
                    // page length refresh too.
                    base.RaisePropertyChanged("IsA4");
                    this.UpdateExtents();
                }
            }
        }

        /// <summary>
        /// Chosen from Length on each read: up to 340 gives 11, 341 to 440 gives 13, above 440
        /// gives 14. The Length setter raises no notification for this property.
        /// </summary>
        public double PageFontSize
        {
            get
            {
                if (this.Length <= 340)
                {
                    return 11;
                }
                else if (this.Length <= 440)
                {
                    return 13;
                }
                return 14;
            }
        }

        private ObservableCollection<PlottingPlacement> placements;

        public ObservableCollection<PlottingPlacement> Placements
        {
            get
            {
                // Created lazily so callers never see null before Design is set; this collection
                // has no CollectionChanged handler.
                if (this.placements == null)
                {
                    this.placements = new ObservableCollection<PlottingPlacement>();
                }
                return this.placements;
            }
            set
            {
                this.placements = value;
            }
        }

        /// <summary>
        /// Any add, remove, replace or reset on the hooked collection makes the design recount; it
        /// needs Design to be non-null.
        /// </summary>
        private void placements_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.Design.UpdatePlacementsCount();
        }

        /// <summary>
        /// Counts every placement, including page-index labels.
        /// </summary>
        public int PlacementsCount
        {
            get
            {
                return this.Placements.Count;
            }
        }

        private double viewWidth;

        /// <summary>
        /// Viewport size with no change notification. The zoom code pairs ViewWidth with the page's
        /// Width and ViewHeight with its Length, and UpdateOrignPoint uses ViewHeight as the
        /// horizontal extent.
        /// </summary>
        public double ViewWidth
        {
            get
            {
                return this.viewWidth;
            }
            set
            {
                this.viewWidth = value;
            }
        }

        private double viewHeight;

        public double ViewHeight
        {
            get
            {
                return this.viewHeight;
            }
            set
            {
                this.viewHeight = value;
            
            }
        }

        /// <summary>
        /// Starts as Geometry.Empty rather than null, so a binding always receives a drawable
        /// geometry.
        /// </summary>
        private Geometry selectionOutline = Geometry.Empty;

        public Geometry SelectionOutline
        {
            get { return this.selectionOutline; }
            private set
            {
                if (this.selectionOutline != value)
                {
                    this.selectionOutline = value;
                    this.RaisePropertyChanged("SelectionOutline");
                }
            }
        }

        public void UnselectAll()
        {
            this.UnselectAll(true);
        }

        /// <summary>
        /// Writes only to placements that are selected, so unselected ones get no redundant
        /// assignment.
        /// </summary>
        private void UnselectAll(bool update)
        {
            foreach (PlottingPlacement placement in this.Placements)
            {
                if (placement.IsSelected)
                {
                    placement.IsSelected = false;
                }
            }
        }

        public void Select(PlottingPlacement placement)
        {
            this.Select(placement, true);
        }

        /// <summary>
        /// Sets the flag unconditionally; a null placement throws NullReferenceException.
        /// </summary>
        public void Select(PlottingPlacement placement, bool update)
        {
            placement.IsSelected = true;
        }

        public void SelectToggle(PlottingPlacement placement)
        {
            this.SelectToggle(placement, true);
        }

        /// <summary>
        /// Flips the current selection state of the given placement.
        /// </summary>
        public void SelectToggle(PlottingPlacement placement, bool update)
        {
            placement.IsSelected = placement.IsSelected == false;
        }

        public void SelectIn(Rect bounds, bool shift, bool ctrl)
        {
        }

        /// <summary>
        /// Returns true when the given placement's bounding box overlaps the bounds of any path of
        /// any other placement on this page. The test uses axis-aligned bounding rectangles, not
        /// exact outlines, so rotated pieces can report overlap where their shapes do not touch.
        /// The loop does not stop at the first hit; it scans every other placement.
        /// </summary>
        internal bool GetTransformedGeometry(PlottingPlacement placement)
        {
            bool flag = false;

            // Paths without geometry are skipped, so a piece with none gives an empty group whose
            // bounds intersect nothing.
            GeometryGroup source1 = new GeometryGroup();
            foreach (PlottingPath path in placement.Piece.Pathes)
            {
                if (path.Geometry != null)
                    source1.Children.Add(path.Geometry);
            }

            // TransformGroup applies its children in order: the path is first moved to Location,
            // then rotated by Angle about that same Location. For example, point (10,0) with
            // Location (100,50) and Angle 90 becomes (110,50) and then (100,60).
            TransformGroup transformGroup = new TransformGroup();
            transformGroup.Children.Add(new TranslateTransform(placement.Location.X, placement.Location.Y));
            transformGroup.Children.Add(new RotateTransform(placement.Angle, placement.Location.X, placement.Location.Y));
            source1.Transform = transformGroup;
            foreach (PlottingPlacement placement2 in this.Placements)
            {
                if (placement2 != placement)
                {
                    TransformGroup transformGroup2 = new TransformGroup();
                    transformGroup2.Children.Add(new TranslateTransform(placement2.Location.X, placement2.Location.Y));
                    transformGroup2.Children.Add(new RotateTransform(placement2.Angle, placement2.Location.X, placement2.Location.Y));
                    foreach (PlottingPath path2 in placement2.Piece.Pathes)
                    {
                        if (path2.Geometry != null)
                        {
                            // Bounds of the group include its Transform. For the other placement,
                            // the untransformed path bounds are transformed as a rectangle, which
                            // gives the box around the rotated box. Rect.Intersect returns
                            // Rect.Empty when there is no overlap, and its negative-infinity size
                            // fails the test. For example, (0,0,10,10) and (5,5,10,10) meet in
                            // (5,5,5,5), which counts as overlap.
                            Rect rect = Rect.Intersect(source1.Bounds, transformGroup2.TransformBounds(path2.Geometry.Bounds));
                            if (rect.Width > 0 || rect.Height > 0)
                            {
                                flag = true;
                            }
                        }
                    }
                }
            }

            return flag;
        }

        private bool isPlotting;

        public bool IsPlotting
        {
            get { return this.isPlotting; }
            set
            {
                if (this.isPlotting != value)
                {
                    this.isPlotting = value;
                    this.RaisePropertyChanged("IsPlotting");
                }
            }
        }

        /// <summary>
        /// One-based number shown in the page-index label.
        /// </summary>
        private int pageNum;

        public int PageNum
        {
            get { return this.pageNum; }
            set
            {
                if (this.pageNum != value)
                {
                    this.pageNum = value;
                    this.RaisePropertyChanged("PageNum");
                }
            }
        }

        /// <summary>
        /// Slot this page occupies in the view: 0 for none, 1 for the first slot, 2 for the second,
        /// as set by the two commands below.
        /// </summary>
        private int pageLocation;

        public int PageLocation
        {
            get { return this.pageLocation; }
            set
            {
                if (this.pageLocation != value)
                {
                    this.pageLocation = value;
                    this.RaisePropertyChanged("PageLocation");
                }
            }
        }

        private ICommand pageSelectCommand;

        public ICommand PageSelectCommand
        {
            get
            {
                if (this.pageSelectCommand == null)
                {
                    // Does nothing when this page already fills slot 2, so one page never occupies
                    // both slots. Otherwise the previous slot-1 page is reset to 0 and the design
                    // clears slot 1 before this page takes it. CurrentPage1 must be non-null.
                    // Re-selecting the current slot-1 page sets its location to 0 and then back to
                    // 1.
                    this.pageSelectCommand = new DelegateCommand(() =>
                    {
                        if (this.Design.CurrentPage2 != this)
                        {
                            this.Design.CurrentPage1.PageLocation = 0;
                            this.Design.ClearPageLocation(1);
                            this.PageLocation = 1;
                            this.Design.CurrentPage1 = this;
                        }
                    });
                }
                return this.pageSelectCommand;
            }
        }

        private ICommand page2SelectCommand;

        public ICommand Page2SelectCommand
        {
            get
            {
                if (this.page2SelectCommand == null)
                {
                    // Mirror of the slot-1 command for slot 2: it refuses when this page is
                    // already in slot 1 and needs CurrentPage2 to be non-null.
                    this.page2SelectCommand = new DelegateCommand(() =>
                    {
                        if (this.Design.CurrentPage1 != this)
                        {
                            this.Design.CurrentPage2.PageLocation = 0;
                            this.Design.ClearPageLocation(2);
                            this.PageLocation = 2;
                            this.Design.CurrentPage2 = this;
                        }
                    });
                }
                return this.page2SelectCommand;
            }
        }

        /// <summary>
        /// Drops only the cached group. The next read builds a new TransformGroup around the same
        /// three child transforms, so bindings see a new instance.
        /// </summary>
        public void InvalidateZoomTransform()
        {
            this.zoomTransform = null;
        }
        
        /// <summary>
        /// View-space point where ModelOrign lands; it feeds the last translation in the chain.
        /// </summary>
        private Point viewOrign;
        
        public Point ViewOrign
        {
            get
            {
                return this.viewOrign;
            }
            set
            {
                if (this.viewOrign != value)
                {
                    this.viewOrign = value;

                    this.translateTransform1.X = this.viewOrign.X;
                    this.translateTransform1.Y = this.viewOrign.Y;
                    this.InvalidateZoomTransform();
                    base.RaisePropertyChanged("ViewOrign");
                    base.RaisePropertyChanged("ZoomTransform");
                }
            }
        }

        private Point modelOrign;
        
        public Point ModelOrign
        {
            get
            {
                return this.modelOrign;
            }
            set
            {
                if (this.modelOrign != value)
                {
                    this.modelOrign = value;
                    // Negated so the model point ModelOrign is moved to (0,0) before scaling.
                    this.translateTransform2.X = -this.modelOrign.X;
                    this.translateTransform2.Y = -this.modelOrign.Y;
                    this.InvalidateZoomTransform();
                    base.RaisePropertyChanged("ModelOrign");
                    base.RaisePropertyChanged("ZoomTransform");
                }

            }
        }

        /// <summary>
        /// The zoom chain maps model to view as (model - ModelOrign) * ZoomScale + ViewOrign. For
        /// example, ModelOrign (200,150), scale 2 and ViewOrign (300,250) send model (210,150) to
        /// (10,0), then (20,0), then (320,250).
        /// </summary>
        private TranslateTransform translateTransform1 = new TranslateTransform();

        private RotateTransform rotateTransform = new RotateTransform();
        
        private TranslateTransform translateTransform2 = new TranslateTransform();

        private ScaleTransform scaleTransform1 = new ScaleTransform();

        private Transform zoomTransform;
        
        public Transform ZoomTransform
        {
            get
            {
                if (this.zoomTransform == null)
                {
                    // Children are added in application order: move the model origin to zero,
                    // scale, then move to the view origin.
                    this.zoomTransform = new TransformGroup();
                    ((TransformGroup)this.zoomTransform).Children.Add(this.translateTransform2);
                    ((TransformGroup)this.zoomTransform).Children.Add(this.scaleTransform1);
                    ((TransformGroup)this.zoomTransform).Children.Add(this.translateTransform1);
                }
                return this.zoomTransform;
            }
        }

        private ICommand zoomInCommand;

        public ICommand ZoomInCommand
        {
            get
            {
                if (this.zoomInCommand == null)
                {
                    // CanZoomin always returns true, so the command stays enabled; Zoomin itself
                    // does nothing until the viewport has a positive size.
                    this.zoomInCommand = new DelegateCommand(this.Zoomin, this.CanZoomin);
                }
                return this.zoomInCommand;
            }
        }

        private bool CanZoomin()
        {
            return true;
        }

        public void Zoomin()
        {
            if (this.ViewWidth > 0 && this.ViewHeight > 0)
            {
                // Zoom in and out keep both origins, so the point ModelOrign stays fixed at
                // ViewOrign while everything scales around it. Multiplying by 1.1 and then
                // dividing by 1.1 returns close to the old scale, subject to floating-point
                // rounding.
                this.ZoomScale *= 1.1;
            }
        }
        
        private ICommand zoomOutCommand;

        public ICommand ZoomOutCommand
        {
            get
            {
                if (this.zoomOutCommand == null)
                {
                    this.zoomOutCommand = new DelegateCommand(this.ZoomOut, this.CanZoomOut);
                }
                return this.zoomOutCommand;
            }
        }

        private bool CanZoomOut()
        {
            return true;
        }

        public void ZoomOut()
        {
            if (this.ViewWidth > 0 && this.ViewHeight > 0)
            {
                this.ZoomScale /= 1.1;
            }
        }

        private ICommand zoomFitCommand;

        public ICommand ZoomFitCommand
        {
            get
            {
                if (this.zoomFitCommand == null)
                {
                    this.zoomFitCommand = new DelegateCommand(this.ZoomFit, this.CanZoomFit);
                }
                return this.zoomFitCommand;
            }
        }

        private bool CanZoomFit()
        {
            return true;
        }

        /// <summary>
        /// Fits the whole page into the viewport with a 10-unit margin, then centers it. It returns
        /// without changes if either page dimension is zero or the viewport minus margin is not
        /// positive.
        /// </summary>
        public void ZoomFit()
        {
            double modely = this.Width;
            double modelx = this.Length;

            double viewcy = Math.Max(this.ViewWidth - 10.0, 0);
            double viewcx = Math.Max(this.ViewHeight - 10.0, 0);

            if (modely == 0)
                return;
            if (modelx == 0)
                return;
            if (viewcy <= 0 || viewcx <= 0)
                return;

            // Compares the ratios Width/viewcy and Length/viewcx by cross-multiplying and uses the
            // tighter axis. With Width 400, Length 600 and viewport 400 by 800 after margins,
            // 400*800 = 320000 exceeds 600*400 = 240000, so the scale is 400/400 = 1. With Width
            // 300, the products tie, so the scale is 800/600, about 1.333.
            if (modely * viewcx > modelx * viewcy)
            {
                this.ZoomScale = viewcy / modely;
            }
            else
            {
                this.ZoomScale = viewcx / modelx;
            }
            // Runs after the scale is set, so the page center is mapped to the viewport center at
            // the new scale.
            this.UpdateOrignPoint();
        }

        private void UpdateOrignPoint()
        {
            // Each origin setter raises its own ZoomTransform notification, so the view can
            // briefly see the new model origin before the view origin moves.
            this.ModelOrign = new Point(this.Length / 2, this.Width / 2);
            this.ViewOrign = new Point(this.ViewHeight / 2, this.ViewWidth / 2);
        }
        
        private double zoomScale = 1;

        /// <summary>
        /// The attribute is metadata only; the initial value of 1 comes from the field initializer.
        /// </summary>
        [System.ComponentModel.DefaultValue(1.0)]
        public double ZoomScale
        {
            get
            {
                return this.zoomScale;
            }
            set
            {
                if (this.zoomScale != value)
                {
                    this.zoomScale = value;
                    this.scaleTransform1.ScaleX = this.zoomScale;
                    this.scaleTransform1.ScaleY = this.zoomScale;
                    this.InvalidateZoomTransform();
                    base.RaisePropertyChanged("ZoomScale");
                    base.RaisePropertyChanged("ZoomTransform");
                    // Dividing by the zoom keeps strokes at a constant on-screen width, e.g.
                    // ZoomScale 2 and PieceScale 1 give 0.5. The first thickness also scales with
                    // PieceScale; the second does not.
                    this.ZoomedStrokeThickness = 1.0 / this.ZoomScale * this.PieceScale;
                    this.ZoomedStrokeThickness2 = 1.0 / this.ZoomScale;
                }
            }
        }

        private double pieceScale = 1;

        public double PieceScale
        {
            get { return this.pieceScale; }
            set
            {
                if (this.pieceScale != value)
                {
                    this.pieceScale = value;
                    // Only the PieceScale-dependent thickness is recomputed;
                    // ZoomedStrokeThickness2 does not use PieceScale.
                    this.ZoomedStrokeThickness = 1.0 / this.ZoomScale * this.pieceScale;
                    this.RaisePropertyChanged("PieceScale");
                }
            }
        }

        private double zoomedStrokeThickness = 1;

        public double ZoomedStrokeThickness
        {
            get { return this.zoomedStrokeThickness; }
            private set
            {
                if (this.zoomedStrokeThickness != value)
                {
                    this.zoomedStrokeThickness = value;
                    this.RaisePropertyChanged("ZoomedStrokeThickness");
                }
            }
        }

        private double zoomedStrokeThickness2 = 1;

        public double ZoomedStrokeThickness2
        {
            get { return this.zoomedStrokeThickness2; }
            private set
            {
                if (this.zoomedStrokeThickness2 != value)
                {
                    this.zoomedStrokeThickness2 = value;
                    this.RaisePropertyChanged("ZoomedStrokeThickness2");
                }
            }
        }

        /// <summary>
        /// Each call appends another label; HasPageIndex reports whether one is already present.
        /// </summary>
        public void AddPageIndex()
        {
            this.Placements.Add(this.GetPageIndex());
        }

        public void DeletePageIndex()
        {
            // The index is decremented after a removal so the element shifted into slot i is
            // examined too. Each removal also raises CollectionChanged on the collection.
            for (int i = 0; i < this.Placements.Count; ++i)
            {
                if (this.Placements[i].IsPageIndex)
                {
                    this.Placements.Remove(this.Placements[i]);
                    i--;
                }
            }
        }

        /// <summary>
        /// Builds a text-only placement flagged IsPageIndex. Its text is "Title/
        /// PageNum/PageCount" when the design has a selected group, for example "A/  3/10", and
        /// otherwise "3/10". Design must be non-null.
        /// </summary>
        private PlottingPlacement GetPageIndex()
        {
            PlottingPlacement placement = new PlottingPlacement() { IsPageIndex = true };
            PlottingText text = new PlottingText();
            if (this.Design.SelectedGroup != null)
            {
                text.Text = $"{this.Design.SelectedGroup.Title}/  {this.PageNum}/{this.Design.Pages.Count}";
            }
            else
            {
                text.Text = $"{this.PageNum}/{this.Design.Pages.Count}";
            }
            text.Height = 25;
            text.HOrigin = 1;
            text.VOrigin = 1;
            text.BaseAngle = -90;
            text.IsVertical = false;
            // Placed left of the X1 padding by the text height plus 1 and at the bottom padding
            // line. For example, X1Padding 40 and Height 25 give x = 14, and Width 300 with
            // Y1Padding 10 gives y = 290.
            text.Location = new Point(X1Padding - text.Height - 1, Width - Y1Padding);
            text.X1 = 0;
            text.Y1 = 5;
            text.X2 = 1;
            text.Y2 = 0;
            text.IsPlotOut = true;
            // The text geometry is built before the text joins the piece, and the piece's shapes
            // are updated only after the text is added.
            text.UpdateGeometry(1, new List<string>());

            placement.Piece = new PlottingPiece();
            placement.Piece.Texts.Add(text);
            placement.Piece.UpdateShapes();

            return placement;
        }

        /// <summary>
        /// Linear scan that stops at the first page-index placement; an empty collection yields
        /// false.
        /// </summary>
        public bool HasPageIndex
        {
            get
            {
                foreach (var placement in this.Placements)
                {
                    if (placement.IsPageIndex)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }
}
