/*
 * Holds one plotted piece as a bindable model: its drawn paths and text geometries, the bounds
 * computed from them, a filled outline with its area, and grouped view shapes for drawing. Most
 * setters store the value and raise PropertyChanged only when it changes. Geometry work is staged.
 * UpdateBounds unions path and text bounds, UpdateShapes merges visible paths and all texts into
 * frozen shapes, UpdateSurroundGeometry derives the outline from those shapes and falls back to
 * Bounds, and UpdatePieceGrid tiles that outline. MoveCenter and ReizeScale rewrite the transforms
 * of paths, texts and outline around the centre of Bounds, then refresh Bounds.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;

using Point = System.Windows.Point;
using Size = System.Windows.Size;
using Rectangle = System.Windows.Shapes.Rectangle;
using System.Windows.Controls;
using Seldevik.ComponentModel;
using System.Xml.Linq;

namespace Seldevik.Plotting {
    /// <summary>
    /// Notifying setters compare with the stored value before calling RaisePropertyChanged, so
    /// assigning the same value again raises nothing.
    /// </summary>
    public class PlottingPiece : ObservableObject {
        #region Properties
        private Boolean isSelected;
        public Boolean IsSelected {
            get => isSelected;
            set {
                if (isSelected != value) {
                    isSelected = value;
                    RaisePropertyChanged(nameof(IsSelected));
                }
            }
        }


        /// <summary>
        /// Created lazily on first read, so callers never see null; nothing in this class fills it.
        /// </summary>
        private ObservableCollection<Point> convexHullPoints;
        public ObservableCollection<Point> ConvexHullPoints =>
            convexHullPoints ??= new ObservableCollection<Point>();


        private Int32 id;
        public Int32 ID {
            get => id;
            set {
                if (id != value) {
                    id = value;
                    RaisePropertyChanged(nameof(ID));
                }
            }
        }

        private Int32 masterID;
        public Int32 MasterID {
            get => masterID;
            set {
                if (masterID != value) {
                    masterID = value;
                    RaisePropertyChanged(nameof(MasterID));
                }
            }
        }

        private Int32 size;
        public Int32 Size {
            get => size;
            set {
                if (size != value) {
                    size = value;
                    RaisePropertyChanged(nameof(Size));
                }
            }
        }


        private String name;
        public String Name {
            get => name;
            set {
                if (name != value) {
                    name = value;
                    RaisePropertyChanged(nameof(Name));
                }
            }
        }


        /// <summary>
        /// Unlike most properties here, a change to RAngle raises no PropertyChanged, so bindings
        /// do not see updates.
        /// </summary>
        private Double rAngle;
        public Double RAngle {
            get => rAngle;
            set {
                if (rAngle != value) {
                    rAngle = value;
                }
            }
        }


        /// <summary>
        /// Created lazily; UpdateBounds, UpdateShapes, UpdateAllGeometry, MoveCenter and ReizeScale
        /// all read it, so edits here show up only after one of those runs.
        /// </summary>
        private ObservableCollection<PlottingPath> pathes;
        public ObservableCollection<PlottingPath> Pathes =>
            pathes ??= new ObservableCollection<PlottingPath>();


        private ObservableCollection<PlottingText> texts;
        public ObservableCollection<PlottingText> Texts =>
            texts ??= new ObservableCollection<PlottingText>();

        /// <summary>
        /// Only UpdateBounds writes this, so it stays stale after Pathes or Texts change until
        /// UpdateBounds is called; MoveCenter and ReizeScale take their centre from it.
        /// </summary>
        private Rect bounds;
        public Rect Bounds {
            get => bounds;
            private set {
                if (bounds != value) {
                    bounds = value;
                    RaisePropertyChanged(nameof(Bounds));
                }
            }
        }


        /// <summary>
        /// Set from outside and left alone by UpdateBounds, MoveCenter and ReizeScale;
        /// MarginedBounds, OriginalX and OriginalY read it.
        /// </summary>
        private Rect originalBounds;
        public Rect OriginalBounds {
            get => originalBounds;
            set {
                if (originalBounds != value) {
                    originalBounds = value;
                    RaisePropertyChanged(nameof(OriginalBounds));
                }
            }
        }

        /// <summary>
        /// Two opposite corners give back the same rectangle, which Inflate grows by 4 on every
        /// side, e.g. OriginalBounds (0,0,10,20) becomes (-4,-4,18,28).
        /// </summary>
        public Rect MarginedBounds {
            get {
                Point topLeft = OriginalBounds.BottomLeft;
                Point bottomRight = OriginalBounds.TopRight;
                Rect marginedBounds = new Rect(topLeft, bottomRight);
                marginedBounds.Inflate(4, 4);

                return marginedBounds;
            }
        }

        /// <summary>
        /// OriginalX and OriginalY are the X and Y of OriginalBounds.Center(), so they track
        /// OriginalBounds, not the current Bounds.
        /// </summary>
        public Double OriginalX => OriginalBounds.Center().X;

        public Double OriginalY => OriginalBounds.Center().Y;

        /// <summary>
        /// Starts from Rect.Empty because a union with an empty rect returns the other rect; if no
        /// path or text has geometry, Bounds ends up empty. Geometry.Bounds includes each
        /// geometry's Transform, so the result reflects moves and scales already applied.
        /// </summary>
        public void UpdateBounds() {
            Rect totalBounds = Rect.Empty;

            foreach (PlottingPath path in Pathes) {
                if (path != null) {
                    if (path.Geometry != null) {
                        totalBounds = Rect.Union(totalBounds, path.Geometry.Bounds);
                    }
                }
            }

            foreach (PlottingText text in Texts) {
                if (text.Geometry != null) {
                    totalBounds = Rect.Union(totalBounds, text.Geometry.Bounds);
                }
            }

            Bounds = totalBounds;
        }

        /// <summary>
        /// Written only by the SurroundingsGeometry setter in this class and raises no
        /// PropertyChanged.
        /// </summary>
        private double area;
        public double Area {
            get => area;
            set => area = value;
        }

        private int plies;
        public int Plies {
            get => plies;
            set {
                if (plies != value) {
                    plies = value;
                    RaisePropertyChanged(nameof(Plies));
                }
            }
        }

        private ObservableCollection<String> fabrics;
        public ObservableCollection<String> Fabrics =>
            fabrics ??= new ObservableCollection<String>();

        public override String ToString() => Name;

        private Boolean isSplitedPiece;
        public Boolean IsSplitedPiece {
            get => isSplitedPiece;
            set {
                if (isSplitedPiece != value) {
                    isSplitedPiece = value;
                    RaisePropertyChanged(nameof(IsSplitedPiece));
                }
            }
        }


        /// <summary>
        /// Setting this also points StreamSurroundingsGeometry at the same object and recomputes
        /// Area from the new outline.
        /// </summary>
        private Geometry surroundingsGeometry;
        public Geometry SurroundingsGeometry {
            get => surroundingsGeometry;
            set {
                if (surroundingsGeometry != value) {
                    surroundingsGeometry = value;
                    StreamSurroundingsGeometry = SurroundingsGeometry;
                    Area = surroundingsGeometry.GetArea();
                    RaisePropertyChanged(nameof(SurroundingsGeometry));
                }
            }
        }

        /// <summary>
        /// Holds the same object as SurroundingsGeometry, so when MoveCenter or ReizeScale assign
        /// its Transform, SurroundingsGeometry moves with it.
        /// </summary>
        private Geometry streamSurroundingsGeometry;
        public Geometry StreamSurroundingsGeometry {
            get => streamSurroundingsGeometry;
            private set {
                if (streamSurroundingsGeometry != value) {
                    streamSurroundingsGeometry = value;
                    RaisePropertyChanged(nameof(StreamSurroundingsGeometry));
                }
            }
        }


        /// <summary>
        /// Builds from Shapes, not Pathes, so UpdateShapes must run first. Bounds must also be
        /// current, because it supplies the fallback rectangle.
        /// </summary>
        public void UpdateSurroundGeometry() {
            Rect textBounds = new Rect();
            PathGeometry allGeometry = new PathGeometry();
            // Null shapes and shapes without geometry are skipped before their geometries are
            // merged into one path geometry.
            allGeometry.AddGeometry(Shapes.Where(a => a?.Geometry != null).Select(a => a.Geometry).ToPathGeometry());

            SurroundingsGeometry = allGeometry.GetSurroundingsGeometry(0.25);

            // This reads the bounds of the new outline. An empty outline makes the piece fall
            // back to a plain rectangle of Bounds below.
            textBounds = SurroundingsGeometry.Bounds;
            if (textBounds.IsEmpty) {
                SurroundingsGeometry = new RectangleGeometry(Bounds);
            }
        }

        /// <summary>
        /// AllGeometry is replaced first, which raises PropertyChanged, and the text geometries are
        /// appended to that same object afterwards without a second notification.
        /// </summary>
        public void UpdateAllGeometry() {
            AllGeometry = Pathes.Where(p => p?.Geometry != null).Select(p => p.Geometry).ToPathGeometry();
            AllGeometry.AddGeometry(Texts.Where(p => p?.Geometry != null).Select(p => p.Geometry).ToPathGeometry());
        }

        private PathGeometry allGeometry;
        public PathGeometry AllGeometry {
            get => allGeometry;
            set {
                if (allGeometry != value) {
                    allGeometry = value;
                    RaisePropertyChanged(nameof(AllGeometry));
                }
            }
        }

        /// <summary>
        /// Rebuilt by UpdateShapes; each entry collects every geometry that shares a colour, width
        /// and path type.
        /// </summary>
        private ObservableCollection<PlottingViewPath> shapes;
        public ObservableCollection<PlottingViewPath> Shapes =>
            shapes ??= new ObservableCollection<PlottingViewPath>();

        /// <summary>
        /// 파츠 정보를 참고하여 그리는데 필요한 Shapes객체들을 만들어준다.
        /// </summary>
        public void UpdateShapes() {
            // Clearing first means a rebuild never tries to add into shapes frozen by an earlier
            // call.
            Shapes.Clear();

            foreach (PlottingPath path in Pathes) {
                Boolean isPathExisted = false;
                // Hidden paths are left out of the view shapes; the text loop below has no such
                // check.
                if (path.IsView == false) {
                    continue;
                } else {
                    foreach (PlottingViewPath shape in Shapes) {
                        // The first shape whose colour, width and type all match absorbs the path,
                        // e.g. two red paths of width 1 and the same type share one shape, while a
                        // red path of width 2 gets its own.
                        if (shape.Color == path.Color && path.Width == shape.Width && shape.PlottingPathType == path.PlottingPathType) {
                            shape.Geometry.AddGeometry(path.Geometry);
                            isPathExisted = true;
                            break;
                        }
                    }
                }
                if (isPathExisted == true)
                    continue;
                else {
                    // A new shape copies IsSeamLine, IsView and IsSewLine from the first path of
                    // its group; later paths merged into it do not change these flags.
                    PlottingViewPath newShape = new PlottingViewPath() {
                        Color = path.Color,
                        IsSeamLine = path.IsSeamLine,
                        IsView = path.IsView,
                    };
                    newShape.Geometry.AddGeometry(path.Geometry);
                    newShape.IsSewLine = path.IsSewLine;
                    newShape.PlottingPathType = path.PlottingPathType;
                    newShape.Width = path.Width;
                    Shapes.Add(newShape);
                }
            }
            // Texts use the same key, so a text can merge into a shape started by a path; a shape
            // started by a text gets only its type, width and colour.
            foreach (PlottingText text in Texts) {
                Boolean isPathExisted = false;
                foreach (PlottingViewPath shape in Shapes) {
                    if (shape.Color == text.Color && text.Width == shape.Width && shape.PlottingPathType == text.PlottingPathType) {
                        shape.Geometry.AddGeometry(text.Geometry);
                        isPathExisted = true;
                        break;
                    }
                }
                if (!isPathExisted) {
                    PlottingViewPath newShape = new PlottingViewPath() {
                        PlottingPathType = text.PlottingPathType,
                    };
                    newShape.Geometry.AddGeometry(text.Geometry);
                    newShape.Width = text.Width;
                    newShape.Color = text.Color;
                    Shapes.Add(newShape);
                }
            }
            // Frozen geometry can no longer be modified, so anything that adds to these shapes
            // must go through a fresh UpdateShapes.
            foreach (PlottingViewPath shape in Shapes) {
                shape.Geometry.Freeze();
            }
        }

        private String partInfo;
        public String PartInfo {
            get => partInfo;
            set {
                if (partInfo != value)
                    partInfo = value;
            }
        }

        private String comment;
        public String Comment {
            get => comment;
            set {
                if (comment != value) {
                    comment = value;
                    RaisePropertyChanged(nameof(Comment));
                }
            }
        }

        /// <summary>
        /// Starts at 1; ReizeScale sets it to the inverse of the new scale.
        /// </summary>
        private double revScale = 1;
        public double RevScale {
            get => revScale;
            set {
                if (revScale != value) {
                    revScale = value;
                    RaisePropertyChanged(nameof(RevScale));
                }
            }
        }

        private Boolean isFabricSelected = false;
        public Boolean IsFabricSelected {
            get => isFabricSelected;
            set {
                if (isFabricSelected != value) {
                    isFabricSelected = value;
                    RaisePropertyChanged(nameof(IsFabricSelected));
                }
            }
        }

        /// <summary>
        /// Recentres the piece on the origin and scales it by newScale/oldScale. Both steps are
        /// built as transform groups and assigned to geometries rather than applied to their
        /// points. Bounds must be current before the call, because its centre is the pivot.
        /// </summary>
        public void ReizeScale(double newScale, double oldScale) {
            TransformGroup textGroup = new TransformGroup();
            TransformGroup pathGroup = null;
            TransformGroup transformGroup;
            ScaleTransform scaleTransform;
            Point point = Bounds.Center();
            textGroup.Children.Add(new TranslateTransform(0 - point.X, 0 - point.Y));
            // Example: newScale 2, oldScale 1 gives factor 2; with centre (50,30), the point
            // (60,30) becomes (10,0) after the shift and (20,0) after scaling.
            scaleTransform = new ScaleTransform(newScale / oldScale, newScale / oldScale);
            textGroup.Children.Add(scaleTransform);

            // Every text gets the first text's existing transform followed by the shift and scale,
            // which replaces whatever transform that text had.
            if (Texts.Count > 0) {
                pathGroup = new TransformGroup();
                if (Texts.First().Geometry != null) {
                    pathGroup.Children.Add(Texts.First().Geometry.Transform);
                }
                pathGroup.Children.Add(textGroup);
                foreach (PlottingText text in Texts) {
                    if (text.Geometry != null) {
                        if (!text.Geometry.IsEmpty()) {
                            text.Geometry.Transform = pathGroup;
                        }
                    }
                }
                // The outline gets the text transform here, but it is overwritten below whenever
                // there are paths.
                if (StreamSurroundingsGeometry != null && !StreamSurroundingsGeometry.IsEmpty()) {
                    StreamSurroundingsGeometry.Transform = pathGroup;
                }
            }

            // Paths follow the same order: the first path's existing transform comes first, then
            // the shift and scale.
            if (Pathes.Count > 0) {
                transformGroup = new TransformGroup();
                // For paths the first path's existing transform is applied first, then the
                // recentre and scale.
                transformGroup.Children.Add(Pathes.First().Geometry.Transform);
                transformGroup.Children.Add(textGroup);
                foreach (var path in Pathes) {
                    if (path != null) {
                        if (path.Geometry != null) {
                            if (!path.Geometry.IsEmpty()) {
                                // Paths receive a cloned geometry with the new transform,
                                // replacing the old object, whereas texts and the outline are
                                // changed in place.
                                Geometry geometry = path.Geometry.Clone();
                                geometry.Transform = transformGroup;
                                path.Geometry = geometry;
                            }
                        }
                    }
                }
                if (StreamSurroundingsGeometry != null) {
                    if (!StreamSurroundingsGeometry.IsEmpty()) {
                        StreamSurroundingsGeometry.Transform = transformGroup;
                    }
                }
            }

            // Recomputes Bounds from the transformed geometry; Shapes are not rebuilt here.
            UpdateBounds();

            // Double division, so newScale 2 gives 0.5 and newScale 0 gives positive infinity
            // rather than an exception.
            RevScale = 1 / newScale;
        }

        private ObservableCollection<Rect> pieceGrids;
        public ObservableCollection<Rect> PieceGrids =>
            pieceGrids ??= new ObservableCollection<Rect>();

        /// <summary>
        /// Tiles the outline's bounding box with 20-unit cells from its top-left corner and keeps
        /// every cell that the outline does not wholly contain. These are the cells lying on the
        /// edge or outside. StreamSurroundingsGeometry must already be set.
        /// </summary>
        public void UpdatePieceGrid() {
            int gridSize = 20;
            PieceGrids.Clear();
            // Cells are not clipped to the box, e.g. a width of 50 yields columns at 0, 20 and 40,
            // the last reaching 60. An empty box has Bottom below Top, so no cells are made.
            for (double y = StreamSurroundingsGeometry.Bounds.Top; y < StreamSurroundingsGeometry.Bounds.Bottom; y += gridSize) {
                for (double x = StreamSurroundingsGeometry.Bounds.Left; x < StreamSurroundingsGeometry.Bounds.Right; x += gridSize) {
                    Rect rect = new Rect(x, y, gridSize, gridSize);
                    RectangleGeometry rectGeo = new RectangleGeometry(rect);
                    // FullyContains means the outline's fill covers the whole cell; Intersects,
                    // Empty and FullyInside results are all kept.
                    if (StreamSurroundingsGeometry.FillContainsWithDetail(rectGeo) != IntersectionDetail.FullyContains) {
                        PieceGrids.Add(rect);
                    }
                }
            }
        }

        /// <summary>
        /// Shifts the piece so the centre of Bounds lands on the origin, using the same transform
        /// layering as ReizeScale but without scaling. Bounds must be current before the call.
        /// </summary>
        public void MoveCenter() {
            TransformGroup textGroup = new TransformGroup();
            Point point = Bounds.Center();
            textGroup.Children.Add(new TranslateTransform(0 - point.X, 0 - point.Y));
            // A zero-angle rotation about the origin leaves every point where it is.
            textGroup.Children.Add(new RotateTransform(0, 0, 0));

            if (Texts.Count > 0) {
                TransformGroup partsgeoGroup = new TransformGroup();
                if (Texts.First().Geometry != null) {
                    // Texts take the first text's transform first, then the recentre. Paths below
                    // do the same with the first path's transform.
                    partsgeoGroup.Children.Add(Texts.First().Geometry.Transform);
                }
                partsgeoGroup.Children.Add(textGroup);
                foreach (PlottingText parttextitem in Texts) {
                    if (parttextitem.Geometry != null) {
                        if (!parttextitem.Geometry.IsEmpty()) {
                            parttextitem.Geometry.Transform = partsgeoGroup;
                        }
                    }
                }
                if (StreamSurroundingsGeometry != null) {
                    if (!StreamSurroundingsGeometry.IsEmpty()) {
                        StreamSurroundingsGeometry.Transform = partsgeoGroup;
                    }
                }
            }

            if (Pathes.Count > 0) {
                TransformGroup pieceGroup = new TransformGroup();
                // Unlike ReizeScale, path geometries here are modified in place instead of cloned.
                pieceGroup.Children.Add(Pathes.First().Geometry.Transform);
                pieceGroup.Children.Add(textGroup);

                foreach (PlottingPath pathitem in Pathes) {
                    if (pathitem != null) {
                        if (pathitem.Geometry != null) {
                            if (!pathitem.Geometry.IsEmpty()) {
                                pathitem.Geometry.Transform = pieceGroup;
                            }
                        }
                    }
                }
                // With paths present, the outline's transform from the text branch is replaced by
                // this one.
                if (StreamSurroundingsGeometry != null) {
                    if (!StreamSurroundingsGeometry.IsEmpty()) {
                        StreamSurroundingsGeometry.Transform = pieceGroup;
                    }
                }
            }
            // Example: Bounds (100,40,60,20) has centre (130,50), so after the shift and this
            // refresh Bounds becomes (-30,-10,60,20).
            UpdateBounds();
        }

        /// <summary>
        /// Stored without PropertyChanged, like Area, RAngle and PartInfo.
        /// </summary>
        private int system;
        public int System {
            get => system;
            set => system = value;
        }
        #endregion
    }
}
