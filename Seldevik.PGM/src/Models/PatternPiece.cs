/*
 * Models a pattern piece that owns a list of entities (paths and texts) and a separate list of
 * drill holes, and derives its outlines and bounds from those paths. Both lists are created
 * lazily, and their change handlers keep each item's back-reference pointing at the piece that
 * holds it. Read-only views filter the entities by type and flatten the notches of every path.
 * Geometry queries select paths by LineType: the first outline or the last cutline, or all paths
 * merged into one figure. UpdateGeometry has each path rebuild its geometry before the piece's
 * Bounds is recomputed, and Copy builds a new piece from another one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;

namespace Seldevik.PGM.Models
{
    /// <summary>
    /// 样片对象，用于存储样片轮廓、刀模线、媒介线以及自定义几何路径。
    /// </summary>
    [ContentProperty("Entities")]
    public class PatternPiece : PatternEntity, IEntityOwner, IAddChild
    {
        /// <summary>
        /// Backing field for Entities, left null until first read so that the change handler is
        /// attached exactly once, when the collection is created.
        /// </summary>
        private ObservableCollection<PatternEntity> entities;

        /// <summary>
        /// Together with ContentProperty on the class, this makes the items of the collection
        /// serialize as the piece's XAML content, rather than a replacement collection being
        /// assigned.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ObservableCollection<PatternEntity> Entities
        {
            // There is no setter, so this instance is never replaced, and every add or remove
            // passes through OnEntityChanged.
            get
            {
                if (entities == null)
                {
                    entities = new ObservableCollection<PatternEntity>();
                    entities.CollectionChanged += OnEntityChanged;
                }
                return entities;
            }
        }

        /// <summary>
        /// 获取所有的几何路径。
        /// </summary>
        public IEnumerable<PatternPath> Pathes
        {
            get
            {
                // The filtering is deferred, so adding to or removing from Entities while a caller
                // is still enumerating makes the ObservableCollection enumerator throw
                // InvalidOperationException.
                foreach (var item in Entities)
                {
                    if (item is PatternPath path)
                    {
                        yield return path;
                    }
                }
            }
        }

        /// <summary>
        /// 获取所有的剪口。
        /// </summary>
        public IEnumerable<PatternNotch> Notches
        {
            get
            {
                // Notches are yielded path by path, in the order the paths appear in Entities, and
                // within each path in that path's own order.
                foreach (var item in Pathes)
                {
                    foreach (var notch in item.Notches)
                    {
                        yield return notch;
                    }
                }
            }
        }

        /// <summary>
        /// 获取所有的文字。
        /// </summary>
        public IEnumerable<PatternText> Texts
        {
            get
            {
                foreach (var item in Entities)
                {
                    if (item is PatternText text)
                    {
                        yield return text;
                    }
                }
            }
        }

        private ObservableCollection<PatternDrillHole> drillHoles;

        /// <summary>
        /// Kept apart from Entities, so drill holes never appear in the path, text or geometry
        /// queries and get no Owner.
        /// </summary>
        public ObservableCollection<PatternDrillHole> DrillHoles
        {
            get
            {
                if (drillHoles == null)
                {
                    drillHoles = new ObservableCollection<PatternDrillHole>();
                    drillHoles.CollectionChanged += OnDrillHoleChanged;
                }
                return drillHoles;
            }
        }

        /// <summary>
        /// Keeps PatternEntity.Owner in step with membership: removed items have it cleared first,
        /// then added items are given this piece. For a Replace action an item can be both, and it
        /// ends up owned.
        /// </summary>
        private void OnEntityChanged(object sender, NotifyCollectionChangedEventArgs ea)
        {
            if (ea.OldItems != null)
            {
                foreach (PatternEntity patternEntity in ea.OldItems)
                {
                    patternEntity.Owner = null;
                }
            }

            if (ea.NewItems != default)
            {
                foreach (PatternEntity patternEntity in ea.NewItems)
                {
                    patternEntity.Owner = this;
                }
            }

            NotifyEntitiesChanged();
        }

        /// <summary>
        /// Does for drill holes what OnEntityChanged does for entities, but through the Piece
        /// property.
        /// </summary>
        private void OnDrillHoleChanged(object sender, NotifyCollectionChangedEventArgs ea)
        {
            if (ea.OldItems != null)
            {
                foreach (PatternDrillHole drillHole in ea.OldItems)
                {
                    drillHole.Piece = null;
                }
            }

            if (ea.NewItems != default)
            {
                foreach (PatternDrillHole drillHole in ea.NewItems)
                {
                    drillHole.Piece = this;
                }
            }
        }

        private string name;

        /// <summary>
        /// 用来标记样片名字。
        /// </summary>
        [DefaultValue(null)]
        public string Name
        {
            get { return name; }
            set
            {
                // Strings compare by value here, so assigning an equal string raises no
                // PropertyChanged. The other text properties below follow the same rule.
                if (name != value)
                {
                    name = value;
                    RaisePropertyChanged("Name");
                }
            }
        }

        private string quantity;

        /// <summary>
        /// 用来标记样片片数。
        /// </summary>
        public string Quantity
        {
            get { return quantity; }
            set
            {
                if (quantity != value)
                {
                    quantity = value;
                    RaisePropertyChanged("Quantity");
                }
            }
        }

        private string size;

        /// <summary>
        /// 用来标记样片尺寸。
        /// </summary>
        public string Size
        {
            get { return size; }
            set
            {
                if (size != value)
                {
                    size = value;
                    RaisePropertyChanged("Size");
                }
            }
        }

        private string category;

        /// <summary>
        /// 用来标记样片分类。
        /// </summary>
        public string Category
        {
            get { return category; }
            set
            {
                if (category != value)
                {
                    category = value;
                    RaisePropertyChanged("Category");
                }
            }
        }

        private string material;

        /// <summary>
        /// 用来标记样片材质。
        /// </summary>
        public string Material
        {
            get { return material; }
            set
            {
                if (material != value)
                {
                    material = value;
                    RaisePropertyChanged("Material");
                }
            }
        }

        /// <summary>
        /// Starts as Rect.Empty and stays that way until Bounds is assigned or UpdateGeometry runs.
        /// It is a cached value and is not refreshed when Entities changes.
        /// </summary>
        private Rect rect = Rect.Empty;

        /// <summary>
        /// 样片的边界矩形
        /// </summary>
        public Rect Bounds
        {
            get { return rect; }
            set
            {
                if (rect != value)
                {
                    rect = value;
                    RaisePropertyChanged("Bounds");
                }
            }
        }


        /// <summary>
        /// Computes the union of path bounds (from GetFastBounds) and text bounds. Union with
        /// Rect.Empty yields the other rectangle, so a path at (0,0,10,10) plus a text at
        /// (20,5,5,5) gives (0,0,25,10). With no paths or texts the result is Rect.Empty.
        /// </summary>
        public Rect GetBounds()
        {
            Rect result = Rect.Empty;
            foreach (var entity in Entities)
            {
                if (entity is PatternPath path)
                {
                    var geometry = path.GetFastBounds();
                    result = Rect.Union( result, geometry );
                }
                if (entity is PatternText text)
                {
                    var geometry = text.GetBounds();
                    result = Rect.Union( result, geometry );
                }
            }
            return result;
        }

        /// <summary>
        /// Plain auto-properties, so changes to them raise no PropertyChanged, unlike the
        /// properties above.
        /// </summary>
        public Point ReferOrign { get; set; }

        public Point ReferEnd { get; set; }

        public Geometry AllLineGeometry
        {
            get
            {
                // The merged geometry is frozen before it is returned, so callers cannot modify
                // it.
                Geometry result = GetAllGeometry();
                result.Freeze();
                return result;
            }
        }

        private Geometry surroundingsGeometry = null;

        /// <summary>
        /// 样片轮廓周边的围绕影响的几何图形
        /// </summary>
        public Geometry SurroundingsGeometry
        {
            get
            {
                return surroundingsGeometry;
            }
            set
            {
                if (surroundingsGeometry != value)
                {
                    surroundingsGeometry = value;
                    RaisePropertyChanged("SurroundingsGeometry");
                }
            }
        }

        /// <summary>
        /// 取得样片的矢量图形：刀模线包含外轮廓时选择刀模线，
        /// 否则选择外轮廓；其中一个为空时选择另一个。
        /// </summary>
        public Geometry Geometry
        {
            // Both candidates are frozen before they are compared. A piece with neither line
            // yields an empty cutline result.
            get
            {
                Geometry outline = GetOutlineGeometry();
                outline.Freeze();
                Geometry cutline = GetCutlineGeometry();
                cutline.Freeze();

                if (outline.Bounds == Rect.Empty)
                {
                    return cutline;
                }

                if (cutline.Bounds == Rect.Empty)
                {
                    return outline;
                }

                // For example, with an outline at (0,0,100,200) and a cutline at (-5,-5,110,210),
                // the cutline encloses the outline and is chosen. A cutline that only partly
                // overlaps falls back to the outline.
                if (cutline.Bounds.Contains(outline.Bounds))
                {
                    return cutline;
                }
                return outline;
            }
        }

        public void UpdateGeometry()
        {
            // Each path's geometry has to be rebuilt first, because GetBounds reads the paths'
            // bounds afterwards. Reversing the two steps would store stale bounds.
            foreach (var item in Entities)
            {
                if (item is PatternPath path)
                {
                    path.UpdateGeometry();
                }
            }
            Bounds = GetBounds();
        }

        /// <summary>
        /// 获取全部路径组成的几何图形组。
        /// </summary>
        /// <returns>样片全部路径的几何图形组</returns>
        public Geometry GetGradingGeometry()
        {
            // Unlike GetGeometry, this keeps each path as a separate child of a GeometryGroup, and
            // paths with null or empty geometry are skipped.
            var result = new GeometryGroup();
            foreach (var item in Entities)
            {
                if (item is PatternPath path)
                {
                    var geometry = path.Geometry;
                    if (geometry != null && !geometry.IsEmpty())
                    {
                        result.Children.Add(geometry);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 获取外轮廓几何图形。
        /// </summary>
        /// <returns>样片外轮廓几何图形</returns>
        public Geometry GetOutlineGeometry()
        {
            PatternPath result = null;

            foreach (var item in Entities)
            {
                if (item is PatternPath path)
                {
                    // The loop stops at the first outline path, so if there are several outlines,
                    // only the earliest in Entities counts.
                    if (path.LineType == LineType.Outline)
                    {
                        result = path;
                        break;
                    }
                }
            }
            // With no outline path, or one whose geometry is null, the shared Geometry.Empty is
            // returned.
            return result?.Geometry ?? Geometry.Empty;
        }

        /// <summary>
        /// 获取全部几何路径。
        /// </summary>
        /// <returns>样片全部线条集合的几何图形</returns>
        public Geometry GetAllGeometry()
        {
            // Each non-null path geometry is appended into one PathGeometry, which is returned.
            PathGeometry result = new PathGeometry();
            for (; ; )
            {
                foreach (var item in Entities)
                {
                    if (item is PatternPath path && path.Geometry != null)
                    {
                        result.AddGeometry(path.Geometry);
                    }
                }
                if (result == null) break;
                if (result == Geometry.Empty) break;
                return result;
            }
            return Geometry.Empty;
        }

        /// <summary>
        /// 获取刀模几何图形。
        /// </summary>
        /// <returns>样片刀模几何图形</returns>
        public Geometry GetCutlineGeometry()
        {
            PatternPath result = null;
            foreach (var item in Entities)
            {
                // There is no break, so when several paths are cutlines the last one in Entities
                // wins, which is the opposite of GetOutlineGeometry.
                if (item is PatternPath path)
                {
                    if (path.LineType == LineType.Cutline)
                    {
                        result = path;
                    }
                }
            }
            return result?.Geometry ?? Geometry.Empty;
        }

        /// <summary>
        /// 获取剪口几何图形。
        /// </summary>
        /// <returns>样片剪口几何图形</returns>
        public List<Geometry> GetNotchGeometry()
        {
            var result = new List<Geometry>();
            foreach (var item in Notches)
            {
                // One entry is added per notch from Notches, in the same path-by-path order.
                result.Add(item.Geometry);
            }
            return result;
        }

        /// <summary>
        /// 获取合并后的刀模几何图形。
        /// </summary>
        /// <returns>样片刀模几何图形</returns>
        public Geometry GetCutlineCombineGeometry()
        {
            // A copy of the first Cutline path's Geometry is returned, and every later cutline
            // geometry is appended into that copy, so the paths' own geometries stay unchanged.
            // SetNodeControlPoint runs on each cutline path, including the first.
            PatternPath result = null;
            PathGeometry combined = null;
            foreach (var item in Entities)
            {
                if (item is PatternPath path)
                {
                    if (path.LineType == LineType.Cutline)
                    {
                        if (result == null)
                        {
                            result = path;
                            // The clone becomes the accumulator, so the AddGeometry calls below
                            // write into this copy and not into the first path's geometry.
                            combined = path.Geometry?.Clone();
                        }
                        else
                        {
                            if (path.Geometry != null)
                            {
                                combined.AddGeometry(path.Geometry);
                            }
                        }
                        path.SetNodeControlPoint();
                    }
                }
            }
            // Geometry.Empty is returned when no cutline path exists, or when the first cutline's
            // geometry was null.
            return combined ?? Geometry.Empty;
        }

        internal void NotifyEntitiesChanged()
        {

        }
         
        public Geometry GetGeometry()
        {
            // Checking for an empty collection first skips the list allocation for pieces that
            // have no entities.
            if (Entities.Count == 0)
                return Geometry.Empty;

            List<Geometry> geometryList = new List<Geometry>();

            foreach (var entity in Entities)
            {
                if (entity is PatternPath path)
                {
                    var geometry = path.Geometry;
                    if (geometry != null && !geometry.IsEmpty())
                    {
                        geometryList.Add(geometry);        
                    }
                }
            }

            if (geometryList.Count == 0)
            {
                return Geometry.Empty;
            }

            // A lone path geometry is returned as the path's own object, without wrapping, so the
            // result shares that instance.
            if (geometryList.Count == 1)
            {
                return geometryList[0];
            }

            // When there are two or more geometries they are merged into one PathGeometry. With
            // Nonzero, a region counts as filled when the winding number is not zero, so areas
            // where paths overlap stay filled.
            PathGeometry pathGeometry = new PathGeometry();
            foreach (var geo in geometryList)
            {
                pathGeometry.AddGeometry(geo);
            }
            pathGeometry.FillRule = FillRule.Nonzero;

            return pathGeometry;
        }

        /// <summary>
        /// Called by the XAML loader for each content child. A nested PatternPiece is rejected with
        /// an exception, and any other value that is not a PatternEntity is silently dropped.
        /// </summary>
        void IAddChild.AddChild(object value)
        {
            if (value is PatternPiece)
                throw new InvalidOperationException();
            if (!(value is PatternEntity))
                return;

            Entities.Add((PatternEntity)value);
        }

        void IAddChild.AddText(string text)
        {
            // Text content directly inside a piece is rejected with an exception.
            throw new NotSupportedException();
        }

        public PatternPiece Copy(PatternDesign design, PatternPiece piece)
        {
            // Scalar properties are assigned through their setters, so each one raises
            // PropertyChanged on the new piece. SurroundingsGeometry and Owner are references, so
            // both pieces share the same objects.
            PatternPiece result = new PatternPiece();
            result.Quantity = piece.Quantity;
            result.Size = piece.Size;
            result.Category = piece.Category;
            result.Material = piece.Material;
            result.ReferOrign = piece.ReferOrign;
            result.ReferEnd = piece.ReferEnd;
            result.SurroundingsGeometry = piece.SurroundingsGeometry;
            result.Bounds = piece.Bounds;
            result.Name = piece.Name;
            result.Owner = piece.Owner;

            // Adding the copies through DrillHoles runs OnDrillHoleChanged, which sets each copy's
            // Piece to the new piece.
            foreach (var item in piece.DrillHoles)
            {
                result.DrillHoles.Add(item.Copy());
            }

            // Only entities that are paths are copied, and OnEntityChanged sets each copy's Owner
            // to the new piece as it is added.
            foreach (var item in piece.Pathes)
            {
                var path = item.Copy();
                result.Entities.Add(path);
            }
            return result;
        }
    }
}
