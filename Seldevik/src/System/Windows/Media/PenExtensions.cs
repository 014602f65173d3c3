/*
 * Converts WPF pens and their enum settings to GDI+ pens. The overload without bounds maps the
 * dash style to a built-in GDI+ style by comparing dash arrays. The bounds overload builds a
 * custom dash pattern instead. It adjusts dash and gap lengths for dash caps, merges zero-length
 * segments, and rotates the pattern so it begins with a dash, as GDI+ patterns do.
 */
using System.Collections.Generic;
using System.Windows;

namespace System.Windows.Media {
    public static class PenExtensions {
        public static System.Drawing.Pen ToGdiPlus(this Pen pen) {
            // Only a built-in dash style is set here, so a dash array matching none of the
            // predefined ones ends up Solid.
            return new System.Drawing.Pen(pen.Brush.ToGdiPlus((System.Drawing.Drawing2D.GraphicsPath)null)) {
                DashCap = pen.DashCap.ToDashCap(),
                DashStyle = pen.DashStyle.ToGdiPlus(),
                StartCap = pen.StartLineCap.ToGdiPlus(),
                EndCap = pen.EndLineCap.ToGdiPlus(),
                LineJoin = pen.LineJoin.ToGdiPlus(),
                MiterLimit = (float)pen.MiterLimit,
                Width = (float)pen.Thickness
            };
        }

        public static System.Drawing.Pen ToGdiPlus(this Pen pen, Rect bounds) {
            System.Drawing.Pen output;
            // A solid brush becomes a plain colour with the brush opacity folded into alpha; other
            // brushes are mapped over the given bounds.
            if (pen.Brush is SolidColorBrush brush) {
                output = new System.Drawing.Pen((brush.Color.ToGdiPlus(brush.Opacity)),
                                                (float)pen.Thickness);
            }
            else {
                output = new System.Drawing.Pen(pen.Brush.ToGdiPlus(bounds),
                                                (float)pen.Thickness);
            }
            output.LineJoin = pen.LineJoin.ToGdiPlus();
            output.MiterLimit = (float)pen.MiterLimit;
            output.StartCap = pen.StartLineCap.ToGdiPlus();
            output.EndCap = pen.EndLineCap.ToGdiPlus();

            var dashStyle = pen.DashStyle;
            // The Solid style needs no pattern, so the pen is returned with default solid dashing.
            if (dashStyle == DashStyles.Solid) {
                return output;
            }

            var dashes = new List<float>();
            // With non-flat dash caps each dash is lengthened by 1 and each gap shortened by 1,
            // since WPF dash caps reach half a unit past each dash end, e.g. WPF Dot [0,2] becomes
            // GDI+ Dot [1,1]; the first toggle makes the offset +1 before it is applied to dashes.
            var capOffset = pen.DashCap == PenLineCap.Flat ? 0 : -1;
            // An odd-length array is run through twice so the pattern has even length and keeps
            // alternating dash and gap. For example, [3,1,1] becomes dash 3, gap 1, dash 1, gap 3,
            // dash 1, gap 1. The cap offset keeps toggling across the repeat.
            for (var repeat = 0; repeat < dashStyle.Dashes.Count % 2 + 1; repeat++) {
                foreach (var dash in dashStyle.Dashes) {
                    capOffset *= -1;
                    dashes.Add((float)dash + capOffset);
                }
            }

            var startsWithDash = true;
            var index = 0;
            // Removes zero-length entries. A zero at the front flips whether the pattern starts
            // with a dash. A zero elsewhere joins its neighbours: dash 2, gap 0, dash 3 gives
            // [2,3] after removal and then a single dash of 5. A zero at the end is dropped.
            while (index < dashes.Count) {
                if (dashes[index] == 0f) {
                    dashes.RemoveAt(index);
                    if (index == 0) {
                        startsWithDash = !startsWithDash;
                        continue;
                    }
                    if (index > dashes.Count - 1) {
                        break;
                    }
                    var previous = index - 1;
                    dashes[previous] += dashes[index];
                    dashes.RemoveAt(index);
                    continue;
                }
                index += 1;
            }

            // With fewer than two entries there is no gap to draw. A dash-only pattern is a solid
            // line. A gap-only one, such as flat Dot [0,2] reduced to [2], gives a fully
            // transparent pen.
            if (dashes.Count < 2) {
                if (startsWithDash) {
                    return output;
                }
                return new System.Drawing.Pen(System.Drawing.Color.FromArgb(0, 0, 0, 0),
                                              (float)pen.Thickness);
            }

            var offset = dashStyle.Offset;
            // GDI+ patterns begin with a dash, so a leading gap is moved to the end and the offset
            // is pulled back by its length to keep the same phase. For example, gap 2, dash 3 as
            // [2,3] becomes [3,2] with offset −2.
            if (!startsWithDash) {
                var first = dashes[0];
                dashes.RemoveAt(0);
                dashes.Add(first);
                offset -= first;
            }
            output.DashPattern = dashes.ToArray();
            output.DashOffset = (float)offset;
            // GDI+ has no square dash cap, so flat caps are used. Each dash already grew by 1
            // above, and shifting the pattern by 0.5 centres that growth, extending each dash half
            // a unit at both ends.
            if (pen.DashCap == PenLineCap.Square) {
                output.DashOffset += 0.5f;
            }
            output.DashCap = pen.DashCap.ToDashCap();
            return output;
        }

        public static System.Drawing.Drawing2D.LineJoin ToGdiPlus(this PenLineJoin me) {
            switch (me) {
                case PenLineJoin.Bevel:
                    return System.Drawing.Drawing2D.LineJoin.Bevel;
                case PenLineJoin.Round:
                    return System.Drawing.Drawing2D.LineJoin.Round;
                default:
                    return System.Drawing.Drawing2D.LineJoin.Miter;
            }
        }

        public static System.Drawing.Drawing2D.LineCap ToGdiPlus(this PenLineCap me) {
            switch (me) {
                case PenLineCap.Square:
                    return System.Drawing.Drawing2D.LineCap.Square;
                case PenLineCap.Round:
                    return System.Drawing.Drawing2D.LineCap.Round;
                case PenLineCap.Triangle:
                    return System.Drawing.Drawing2D.LineCap.Triangle;
                default:
                    return System.Drawing.Drawing2D.LineCap.Flat;
            }
        }

        /// <summary>
        /// Square maps to Flat because GDI+ DashCap offers only Flat, Round and Triangle.
        /// </summary>
        public static System.Drawing.Drawing2D.DashCap ToDashCap(this PenLineCap me) {
            switch (me) {
                case PenLineCap.Round:
                    return System.Drawing.Drawing2D.DashCap.Round;
                case PenLineCap.Triangle:
                    return System.Drawing.Drawing2D.DashCap.Triangle;
                default:
                    return System.Drawing.Drawing2D.DashCap.Flat;
            }
        }
        /// <summary>
        /// Null, or any dash array not equal to one of the four predefined WPF styles, gives Solid;
        /// the offset is not considered.
        /// </summary>
        public static System.Drawing.Drawing2D.DashStyle ToGdiPlus(this DashStyle dashStyle) {
            var output = System.Drawing.Drawing2D.DashStyle.Solid;
            switch (dashStyle) {
                case null:
                    break;
                default:
                    if (dashStyle.Dashes.IsEqualTo(DashStyles.Dash.Dashes)) {
                        output = System.Drawing.Drawing2D.DashStyle.Dash;
                    }
                    if (dashStyle.Dashes.IsEqualTo(DashStyles.DashDot.Dashes)) {
                        output = System.Drawing.Drawing2D.DashStyle.DashDot;
                    }
                    if (dashStyle.Dashes.IsEqualTo(DashStyles.DashDotDot.Dashes)) {
                        output = System.Drawing.Drawing2D.DashStyle.DashDotDot;
                    }
                    if (!dashStyle.Dashes.IsEqualTo(DashStyles.Dot.Dashes)) {
                        break;
                    }
                    output = System.Drawing.Drawing2D.DashStyle.Dot;
                    break;
            }
            return output;
        }

        /// <summary>
        /// Compares doubles exactly, element by element; collections of different length are never
        /// equal.
        /// </summary>
        private static bool IsEqualTo(this DoubleCollection a, DoubleCollection b) {
            if (a.Count != b.Count) {
                return false;
            }
            var index = 0;
            while (index < a.Count) {
                var aElement = a[index];
                var bElement = b[index];
                if (aElement != bElement) {
                    return false;
                }
                index += 1;
            }
            return true;
        }
    }
}
