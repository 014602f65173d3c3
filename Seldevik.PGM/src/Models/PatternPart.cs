/*
 * Groups the pieces of a design that share this part's name and merges their grading outlines into
 * one geometry aligned to the reference piece. Pieces filters Design.Pieces by name on every read,
 * and GradingGeometry walks that set once and caches the result. Design must be set before either
 * is read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Seldevik.ComponentModel;

namespace Seldevik.PGM.Models
{
    /// <summary>
    /// 图纸部件，存储了样片文件的相关数据
    /// </summary>
    public class PatternPart : ObservableObject
    {
        /// <summary>
        /// Set only from inside the assembly; its setter raises change notification only when the
        /// reference actually changes.
        /// </summary>
        private PatternDesign design;
        /// <summary>
        /// Null until GradingGeometry is first read; from then on it holds the cached result.
        /// </summary>
        private Geometry gradingGeometry;

        /// <summary>
        /// 当前部件所属的图纸
        /// </summary>
        public PatternDesign Design
        {
            get => design;
            internal set
            {
                if (design == value) return;
                design = value;
                RaisePropertyChanged(nameof(Design));
            }
        }
        public string Name 
        {
            get;
            set;
        }
        /// <summary>
        /// 最小尺寸图片的引用
        /// </summary>
        public PatternPiece Piece 
        { 
            get;
            set;
        }
        /// <summary>
        /// 图纸的代码
        /// </summary>
        public string Code 
        {
            get; 
            set;
        }
        public string Description 
        {
            get; 
            set;
        }


        /// <summary>
        /// 当前部件的所有纸样
        /// </summary>
        public IEnumerable<PatternPiece> Pieces
        {
            // A piece belongs to this part when its Name equals the part's Name, compared with
            // ordinal string equality.
            get => Design.Pieces.Where(HasSameName);
        }
        /// <summary>
        /// 当前部件的所有纸样缩放图形集合
        /// </summary>
        public Geometry GradingGeometry
        {
            get
            {
                // The group is built once, so later changes to Pieces do not reach the cached
                // value.
                if (gradingGeometry == null)
                {
                    GeometryGroup geometryGroup = new GeometryGroup();
                    foreach (PatternPiece current in Pieces)
                    {
                        if (current != Piece)
                        {
                            Geometry pieceGeometry = current.GetGradingGeometry();
                            // The offset moves each piece's reference origin onto Piece's. For
                            // example, with Piece at (10,20) and current at (4,5), the shift is
                            // (6,15).
                            pieceGeometry.Transform = new TranslateTransform(Piece.ReferOrign.X - current.ReferOrign.X, 
                                                                             Piece.ReferOrign.Y - current.ReferOrign.Y);
                            geometryGroup.Children.Add(pieceGeometry);
                        }
                        else
                        {
                            // The reference piece is not added to the group; only UpdateGeometry
                            // is called on it.
                            current.UpdateGeometry();
                        }
                    }
                    // If Pieces holds only the reference piece or nothing at all, the group is
                    // empty and Geometry.Empty is cached.
                    if (!geometryGroup.IsEmpty())
                    {
                        gradingGeometry = geometryGroup;
                    }
                    else
                    {
                        gradingGeometry = Geometry.Empty;
                    }
                }
                return gradingGeometry;
            }
        }

        private bool HasSameName(PatternPiece piece)
        {
            return piece.Name == Name;
        }
    }
}
