/*
 * Places a pattern part at a location and computes its bounds by offsetting the part's piece
 * bounds by that location. Part and Location raise property-change notifications only when the
 * assigned value differs. The Bounds and GradingGeometry getters read through Part on every
 * access, so Part must be set before either is read.
 */
using Seldevik.PGM.Models;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Seldevik.PGM.Models
{
    /// <summary>
    /// パターンの現物のモデル。
    /// </summary>
    public partial class PatternPlace : PatternEntity
    {
        private PatternPart patternPart;
        private Point location;

        /// <summary>
        /// 現物を取得または設定します。
        /// </summary>
        public PatternPart Part
        {
            get
            {
                return this.patternPart;
            }
            set
            {
                if (this.patternPart != value)
                {
                    this.patternPart = value;
                    this.RaisePropertyChanged(nameof(this.Part));
                }
            }
        }

        /// <summary>
        /// 配置場所を取得または設定します。
        /// </summary>
        public Point Location
        {
            get
            {
                return this.location;
            }
            set
            {
                if (this.location != value)
                {
                    this.location = value;
                    this.RaisePropertyChanged(nameof(this.Location));
                }
            }
        }

        /// <summary>
        /// 境界を取得します。
        /// </summary>
        public Rect Bounds
        {
            get
            {
                // The piece bounds are in the piece's own coordinates; an empty rect returns early
                // so that Rect.Empty is passed on instead of being offset by Location.
                Rect partBounds = this.Part.Piece.GetBounds();
                if (partBounds.IsEmpty)
                {
                    return Rect.Empty;
                }

                // Only the first path whose line type is P decides the orientation; when there is
                // no such path, the plain offset rect is returned.
                PatternPath path = this.Part.Piece.Pathes.Where(a => a.LineType == PatternLineType.P).FirstOrDefault();

                bool isUpside;
                if (path != null)
                {
                    // The path needs at least two nodes, and only its first two are compared.
                    double offsetY = Math.Abs(path.Nodes[1].Location.Y - path.Nodes[0].Location.Y);
                    double offsetX = Math.Abs(path.Nodes[1].Location.X - path.Nodes[0].Location.X);
                    // A segment wider than it is tall counts as upside; equal spans do not. For
                    // example, nodes (0,0) and (10,2) give 10 > 2, so the piece is upside.
                    isUpside = offsetX > offsetY;
                    if (isUpside)
                    {
                        // Extends the rect upward by one full height and doubles its height: piece
                        // bounds (0,0,5,4) at location (1,1) give (1,-3,5,8).
                        return new Rect(partBounds.X + this.Location.X, partBounds.Y + this.Location.Y - partBounds.Height, partBounds.Width, partBounds.Height + partBounds.Height);
                    }

                    return new Rect(partBounds.X + this.Location.X, partBounds.Y + this.Location.Y, partBounds.Width, partBounds.Height);
                }
                else
                {
                    return new Rect(partBounds.X + this.Location.X, partBounds.Y + this.Location.Y, partBounds.Width, partBounds.Height);
                }
            }
        }

        /// <summary>
        /// グレーディングを描画する形状を取得します。
        /// </summary>
        public Geometry GradingGeometry
        {
            get { return this.Part.GradingGeometry; }
        }
    }
}
