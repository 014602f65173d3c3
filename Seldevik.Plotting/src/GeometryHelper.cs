/*
 * Converts text into WPF Geometry in two ways. The stroke-font overloads check for a font file
 * under the application base directory and fill in a default font-name list from that file, then
 * hand the layout to StrokeFont. The TrueType method builds each character with FormattedText and
 * places it on a grid scaled by height and the pitch factors. It then skews each glyph, aligns the
 * lines or columns by an origin code, and flips the whole result vertically.
 * FontCache.IsFontFileExist is shared between calls: once it is set to true, later calls skip the
 * file check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using Seldevik.Plotting.StrokeFonts;

namespace Seldevik.Plotting
{
    public static class GeometryHelper
    {
        /// <summary>
        /// 文字列をジオメトリに変換します。
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        public static Geometry GetStrokeTextGeometry(string text, double height, double pitch, double pitchLow, Point location, double slantAngle, bool isVertical, int hOrigin, int vOrigin, List<string> fontList)
        {
            // The path is plain concatenation, so it depends on BaseDirectory ending with a
            // separator.
            string pathName = AppDomain.CurrentDomain.BaseDirectory + @"storage\fonts\CPA2_16.ttf";

            // Blank text is checked before the font file, so empty input never shows the message
            // box.
            if (string.IsNullOrWhiteSpace(text))
                return Geometry.Empty;

            // The flag is set only after a successful check. While the file is missing, every call
            // shows the message box again and returns Geometry.Empty.
            if (!FontCache.IsFontFileExist)
            {
                if (!File.Exists(pathName))
                {
                    MessageBox.Show(Properties.Resources.yh);
                    return Geometry.Empty;
                }
                FontCache.IsFontFileExist = true;
            }

            // A null or empty list is replaced by a new list holding every name that PlotFont
            // reads from the font file. The caller's own list object is not filled in.
            if (fontList == null || (fontList != null && fontList.Count == 0))
            {
                fontList = new List<string>();
                fontList.AddRange(PlotFont.GetFontNames(pathName));
            }

            // StrokeFont does all the layout. Its geometry is returned without any further
            // transform.
            StrokeFont f = new StrokeFont(pathName, text, height, pitch, pitchLow, location, slantAngle, isVertical, hOrigin, vOrigin, fontList);
            return f.GetGeometry();
        }

        /// <summary>
        /// 文字列をジオメトリに変換します。
        /// </summary>
        /// <returns></returns>
        public static Geometry GetStrokeTextGeometry(PlottingText plottingText, List<string> fontList)
        {
            string pathName = AppDomain.CurrentDomain.BaseDirectory + @"storage\fonts\CPA2_16.ttf";
            // Reading Text before any check means a null plottingText throws
            // NullReferenceException here.
            string text = plottingText.Text;

            if (string.IsNullOrWhiteSpace(text))
                return Geometry.Empty;

            if (!FontCache.IsFontFileExist)
            {
                if (!File.Exists(pathName))
                {
                    MessageBox.Show(Properties.Resources.yh);
                    return Geometry.Empty;
                }
                FontCache.IsFontFileExist = true;
            }

            if (fontList == null || (fontList != null && fontList.Count == 0))
            {
                fontList = new List<string>();
                fontList.AddRange(PlotFont.GetFontNames(pathName));
            }


            // This overload takes size, pitch, slant and origin from plottingText instead of
            // separate arguments. Otherwise it follows the same checks as the overload above.
            StrokeFont f = new StrokeFont(pathName, plottingText, fontList);
            return f.GetGeometry();
        }

        /// <summary>
        /// 文字列をジオメトリに変換します。
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="font">フォント。</param>
        /// <returns></returns>
        public static Geometry GetTextGeometry(
            string text,
            string font,
            double height,
            double pitch,
            double pitchLow,
            Point location,
            double slantAngle,
            bool isVertical,
            int HOrigin,
            int VOrigin
            )
        {
            // The font is checked before the text, so a null font throws even when the text is
            // blank.
            if (font == null)
                throw new ArgumentNullException("TTF. (fileName, body) : Requires Font parameter.");

            if (string.IsNullOrWhiteSpace(text))
                return Geometry.Empty;

            // og collects every glyph for the bounds and the result, lg collects the glyphs of the
            // current line, and listed keeps one group per line for alignment. Each glyph is added
            // to both og and lg.
            GeometryGroup og = new GeometryGroup();
            GeometryGroup lg = new GeometryGroup();

            List<GeometryGroup> listed = new List<GeometryGroup>();

            // Heights below 1 are raised to 1, so the glyph size and all pitch offsets are at
            // least one unit.
            if (height < 1)
                height = 1;

            //文字設定
            Typeface tf
                = new Typeface(
                    new FontFamily(font),
                    TextElement.FontStyleProperty.DefaultMetadata.DefaultValue as FontStyle? ?? default,
                    TextElement.FontWeightProperty.DefaultMetadata.DefaultValue as FontWeight? ?? default,
                    TextElement.FontStretchProperty.DefaultMetadata.DefaultValue as FontStretch? ?? default);


            //処理を簡単にするため、x,y座標で保存しておく。
            int distX = 0;
            // distX counts character cells along a line and distY counts lines. Both are grid
            // indices, scaled later by pitch times height.
            int distY = 0;

            foreach (var c in text)
            {
                // A carriage return closes the current line group and starts a new one at cell
                // zero.
                if (c.Equals('\r'))
                {
                    distX = 0;
                    distY += 1;//CRは常に改行
                    listed.Add(lg);
                    lg = new GeometryGroup();
                    continue;
                }
                // These control characters take up one empty cell and produce no glyph.
                if (c.Equals('\t') || c.Equals('\v') || c.Equals('\f'))
                {
                    distX += 1;//タブ文字は1文字分ずらす
                    continue;
                }
                // Only '\n' can still match here, so a lone LF is dropped with no line break,
                // while CRLF breaks once through its CR.
                if ((c.Equals('\r') || c.Equals('\n')
                    || c.Equals('\t') || c.Equals('\v') || c.Equals('\f'))) continue;

                TransformGroup tg = new TransformGroup();

                // Each character is formatted on its own, so no kerning or shaping applies between
                // neighbours.
                FormattedText t = new FormattedText(
                    c.ToString(),
                    System.Globalization.CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight,
                    tf,
                    height,
                    Brushes.Black
                    );

                Point dstLocation = new Point(0, 0);
                Geometry gm = new PathGeometry();
                // Every glyph is moved up by a quarter of the height; for example, a height of 10
                // gives 2.5.
                double adj = height / 4.0;
                if (isVertical)
                {
                    // In vertical mode, characters go down by pitch times height and each new line
                    // moves left. For example, height 10, pitch 1.2, pitchLow 1.5, distX 2 and
                    // distY 1 give X = location.X - 15 and Y = location.Y + 24 - 2.5.
                    dstLocation = new Point(location.X - pitchLow * height * distY, location.Y + pitch * height * distX - adj);
                }
                else
                {
                    // In horizontal mode, characters advance right by pitch times height and lines
                    // move down by pitchLow times height.
                    dstLocation = new Point(location.X + pitch * height * distX, location.Y + pitchLow * height * distY - adj);
                }
                gm = t.BuildGeometry(dstLocation);

                Rect b = gm.Bounds;
                // Characters with empty bounds, such as a space, add no geometry but still advance
                // distX by one cell.
                if (!b.IsEmpty)
                {
                    // The skew is applied around the glyph's own origin. It is wrapped in a
                    // TransformGroup so that the alignment translations below can be appended to
                    // it.
                    tg.Children.Add(new SkewTransform(-slantAngle, 0, dstLocation.X, dstLocation.Y));
                    gm.Transform = tg;

                    og.Children.Add(gm);
                    lg.Children.Add(gm);
                }

                //次の文字へ。
                distX += 1;
            }

            // The last line is added here, so listed holds one group per carriage return plus one.
            listed.Add(lg);

            // In horizontal mode, HOrigin 2 centres each line within the widest extent and 3
            // right-aligns it. Any other value leaves the lines as laid out.
            if (!isVertical)
            {
                switch (HOrigin)
                {
                    case 2:
                        {
                            // The width is read before og is cleared. For example, an overall
                            // width of 100 and a line width of 60 give a shift of 50 - 30 = 20.
                            double w = og.Bounds.Width / 2.0;
                            // og is emptied and refilled with the same glyph objects, which now
                            // carry the extra translation, so the bounds are recomputed.
                            og.Children.Clear();
                            foreach (var item in listed)
                            {
                                TransformGroup t = new TransformGroup();
                                t.Children.Add(new TranslateTransform((w - item.Bounds.Width / 2), 0));
                                foreach(var child in item.Children)
                                {
                                    ((TransformGroup)child.Transform).Children.Add(t);
                                    og.Children.Add(child);
                                }
                            }
                        }
                        break;
                    case 3:
                        {
                            // For right alignment, a line of width 60 in an overall width of 100
                            // moves right by 40.
                            double w = og.Bounds.Width;
                            og.Children.Clear();
                            foreach (var item in listed)
                            {
                                TransformGroup t = new TransformGroup();
                                t.Children.Add(new TranslateTransform(w - item.Bounds.Width, 0));
                                foreach (var child in item.Children)
                                {
                                    ((TransformGroup)child.Transform).Children.Add(t);
                                    og.Children.Add(child);
                                }
                            }
                        }
                        break;
                }
            }
            else
            {
                // Every column is shifted right by the total width minus one height. For example,
                // w = 50 and height = 10 give 40, which offsets the leftward growth of later
                // columns.
                double w = og.Bounds.Width;
                switch (VOrigin)
                {
                    case 2:
                        {
                            // Each column is centred vertically against the tallest extent of the
                            // block.
                            double h = og.Bounds.Height / 2.0;
                            og.Children.Clear();
                            foreach (var item in listed)
                            {
                                TransformGroup t = new TransformGroup();
                                t.Children.Add(new TranslateTransform(w - height, h - item.Bounds.Height / 2));
                                foreach (var child in item.Children)
                                {
                                    ((TransformGroup)child.Transform).Children.Add(t);
                                    og.Children.Add(child);
                                }
                            }
                        }
                        break;
                    case 1:
                        {
                            // Each column is moved down by the difference to the full height, so
                            // shorter columns end level with the longest one.
                            double h = og.Bounds.Height;
                            og.Children.Clear();
                            foreach (var item in listed)
                            {
                                TransformGroup t = new TransformGroup();
                                t.Children.Add(new TranslateTransform(w - height, h - item.Bounds.Height));
                                foreach (var child in item.Children)
                                {
                                    ((TransformGroup)child.Transform).Children.Add(t);
                                    og.Children.Add(child);
                                }
                            }

                        }
                        break;
                    default:
                        // Any other VOrigin applies only the horizontal shift, with no vertical
                        // alignment.
                        og.Children.Clear();
                        foreach (var item in listed)
                        {
                            TransformGroup t = new TransformGroup();
                            t.Children.Add(new TranslateTransform(w - height, 0));
                            foreach (var child in item.Children)
                            {
                                ((TransformGroup)child.Transform).Children.Add(t);
                                og.Children.Add(child);
                            }
                        }
                        break;
                }
            }

            // The mirror is applied around the centre of the final bounds, so the block flips
            // upside down but stays in the same place.
            ScaleTransform st = new ScaleTransform(1, -1, og.Bounds.Center().X, og.Bounds.Center().Y);
            og.Transform = st;

            return og;
        }
    }
}
