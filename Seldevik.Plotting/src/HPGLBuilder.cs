/*
 * Turns a plotting page of placed pieces into one HPGL command string for a pen plotter or a
 * cutting machine. The constructor does all the work, in order: CollectParts rotates, translates
 * and flattens each placement's plottable paths and texts into straight segments.
 * SortPartsByLocation reorders the parts along a serpentine sweep of a grid over the page, and
 * SortLines orders and orients each part's lines so each one starts near where the last ended.
 * BuildPenPlotCommands or BuildCuttingCommands, chosen by device, then writes into the shared hpgl
 * buffer, where DrawStitch and DrawCutting also append directly; GetHpgl applies text
 * substitutions and returns it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;

namespace Seldevik.Plotting
{
    /// <summary>
    /// Single-use builder: every command is generated inside the constructor, and GetHpgl only
    /// post-processes and returns the buffered text.
    /// </summary>
    public class HPGLBuilder
    {
        /// <summary>
        /// Page size copied from the PlottingPage; it is in the same units as UnitConvert.MMToDIP
        /// output, because SortPartsByLocation divides it by such a value to size its grid.
        /// </summary>
        private double pageWidth;
        private double pageLength;
        /// <summary>
        /// Filled by CollectParts, then reordered in place by SortPartsByLocation and SortLines
        /// before any command is written, so the command builders see the sorted order.
        /// </summary>
        private readonly List<PlotPartForSort> plotParts = new List<PlotPartForSort>();
        /// <summary>
        /// Output buffer shared by the command builders and by DrawStitch and DrawCutting, which
        /// append to this field rather than to the builder argument they are given.
        /// </summary>
        private StringBuilder hpgl = new StringBuilder();
        /// <summary>
        /// Pen number that marks cut segments: segments with this PenColor are written after all
        /// other pens, and GetPenCommand maps it to PenMapping[1].
        /// </summary>
        private int cutPen = 1;
        /// <summary>
        /// Replaced by the constructor's argument; it supplies plot order, dash and cut lengths,
        /// pressures and the pen mapping.
        /// </summary>
        private OutputSetting outputSetting = new OutputSetting();
        private PlotterDevice plotterDevice;
        /// <summary>
        /// Converts page points to plotter coordinates and supplies the GL type that picks between
        /// the two command syntaxes.
        /// </summary>
        private Plotter plotter;

        /// <summary>
        /// A zero width, like a zero length, makes GetHpgl return an empty string.
        /// </summary>
        public double PageWidth
        {
            get => pageWidth;
            set => pageWidth = value;
        }

        public double PageLength
        {
            get => pageLength;
            set => pageLength = value;
        }

        /// <summary>
        /// The order of steps matters: plotterDevice must be set before CollectParts, because
        /// CreatePlotLine picks its flattening tolerance from it, and both sorts must run before
        /// commands are built. For the two Graphtec pen plotters, axisRotate is passed on as
        /// BuildPenPlotCommands' isPageDraw flag, choosing a page label over SP0; the other devices
        /// get it as the RO90 switch, with isCuttingMachine choosing perforated cutting.
        /// </summary>
        public HPGLBuilder(PlottingPage page, OutputSetting plotterSetting, PlotterDevice device, string PlotterOrigin, bool isCuttingMachine, bool axisRotate)
        {
            this.PageWidth = page.Width;
            this.PageLength = page.Length;
            this.cutPen = 1;
            this.outputSetting = plotterSetting;
            this.plotterDevice = device;
            this.plotter = new Plotter(device, page, PlotterOrigin);
            this.CollectParts(page);
            this.SortPartsByLocation(this.plotParts);
            this.SortLines(this.plotParts);

            // Only the two listed Graphtec models get pen-plot output; every other device value,
            // including Mutoh_AC800 and Other, gets cutting-machine output.
            switch (device)
            {
                case PlotterDevice.Graphtec_CE5000:
                case PlotterDevice.Graphtec_FCX2000:
                    this.BuildPenPlotCommands(this.plotParts, this.hpgl, axisRotate);
                    break;
                default:
                    this.BuildCuttingCommands(this.plotParts, this.hpgl, isCuttingMachine, axisRotate);
                    break;
            }
        }

        /// <summary>
        /// Writes a header, then the segments, then a device-specific trailer. Segments whose
        /// PenColor differs from cutPen are drawn first, and dashed types are expanded by
        /// DrawStitch; cut-pen segments follow as solid lines. With PlotOrder.LowApperance this
        /// happens part by part; otherwise every part's non-cut segments come before any cut
        /// segment. Callers must pass this.hpgl as sb, because DrawStitch writes to that field.
        /// </summary>
        private void BuildPenPlotCommands(List<PlotPartForSort> partList, StringBuilder sb, bool isPageDraw)
        {
            sb.AppendLine("IN;");
            if (!isPageDraw)
            {
                sb.AppendLine("SP0;");
            }
            else
            {
                // The label holds page length, width and part count and ends with the ETX
                // character, which closes an HPGL LB label; for example, length 500, width 300 and
                // 4 parts give "LB Page1-500X300-4" followed by ETX. The doubles are formatted
                // with the current culture.
                sb.AppendLine(string.Format("LB Page1-{0}X{1}-{2}\u0003", this.PageLength, this.PageWidth, partList.Count));
            }
            sb.AppendLine("PU;");
            // The format string has no placeholders, so the scaled sizes are not used and the line
            // written is always the literal "SC;", which GetHpgl later strips from the buffer.
            sb.AppendLine(string.Format("SC;", this.PageLength * 96, this.PageWidth * 96));

            // The CE5000 selects pen 4 before drawing and pen 0 again in its trailer.
            if (this.plotterDevice == PlotterDevice.Graphtec_CE5000)
            {
                sb.AppendLine("SP4;");
            }

            // Starts at (0,0), so a first segment that begins exactly at the origin gets no move
            // command before it is drawn.
            var lastLocation = new Point();
            // One status is shared by every dashed segment on the page, so a dash pattern's
            // leftover length and phase carry over from one segment, line or part into the next.
            var ptStatus = new DrawStitchStatus();

            // Part-by-part order: each part's drawings and then its cuts are finished before the
            // next part starts.
            if (this.outputSetting.PlotOrder == PlotOrder.LowApperance)
            {
                foreach (var plotPartForSort in partList)
                {
                    sb.AppendLine("PU;");

                    foreach (var plotLineForSort in plotPartForSort.Lines)
                    {
                        foreach (var plotSegForSort in plotLineForSort.Segments)
                        {
                            // First pass over the part: everything except the cut pen.
                            if (plotSegForSort.PenColor != this.cutPen)
                            {
                                // A move is written only when the segment does not continue from
                                // the previous endpoint, so a chain of connected segments becomes
                                // one move followed by draws.
                                if (plotSegForSort.StartPoint != lastLocation)
                                {
                                    sb.AppendLine(this.GetMoveCommand(plotSegForSort.StartPoint));

                                    // The five patterned line types are broken into pieces by
                                    // DrawStitch, which appends straight to hpgl; every other type
                                    // is drawn as one solid stroke to the endpoint.
                                    if ((plotSegForSort.LineType == PathType.DashLine) || (plotSegForSort.LineType == PathType.DottedLine) || (plotSegForSort.LineType == PathType.OnePointDash)
                                        || (plotSegForSort.LineType == PathType.TowPointDash) || (plotSegForSort.LineType == PathType.DottedAddLine))
                                    {
                                        ptStatus = this.DrawStitch(plotSegForSort.StartPoint, plotSegForSort.EndPoint, plotSegForSort.LineType, ptStatus);
                                    }
                                    else
                                    {
                                        sb.AppendLine(this.GetDrawCommand(plotSegForSort.EndPoint));
                                    }
                                }
                                else if ((plotSegForSort.LineType == PathType.DashLine) || (plotSegForSort.LineType == PathType.DottedLine) || (plotSegForSort.LineType == PathType.OnePointDash)
                                         || (plotSegForSort.LineType == PathType.TowPointDash) || (plotSegForSort.LineType == PathType.DottedAddLine))
                                {
                                    ptStatus = this.DrawStitch(plotSegForSort.StartPoint, plotSegForSort.EndPoint, plotSegForSort.LineType, ptStatus);
                                }
                                else
                                {
                                    sb.AppendLine(this.GetDrawCommand(plotSegForSort.EndPoint));
                                }

                                // Updated for dashed segments as well, because DrawStitch always
                                // finishes at the segment's endpoint.
                                lastLocation = plotSegForSort.EndPoint;
                            }
                        }
                    }

                    // Second pass over the same part: cut-pen segments only, always solid whatever
                    // their LineType.
                    sb.AppendLine("PU;");

                    foreach (var plotLineForSort in plotPartForSort.Lines)
                    {
                        foreach (var plotSegForSort in plotLineForSort.Segments)
                        {
                            if (plotSegForSort.PenColor == this.cutPen)
                            {
                                if (plotSegForSort.StartPoint != lastLocation)
                                {
                                    sb.AppendLine(this.GetMoveCommand(plotSegForSort.StartPoint));
                                    sb.AppendLine(this.GetDrawCommand(plotSegForSort.EndPoint));
                                }
                                else
                                {
                                    sb.AppendLine(this.GetDrawCommand(plotSegForSort.EndPoint));
                                }

                                lastLocation = plotSegForSort.EndPoint;
                            }
                        }
                    }
                }
            }
            else
            {
                // Page-wide order: all non-cut segments of all parts, then all cut segments of all
                // parts, so the cuts start only after the whole page has been drawn.
                sb.AppendLine("PU;");

                foreach (var plotPartForSort in partList)
                {
                    foreach (var plotLineForSort in plotPartForSort.Lines)
                    {
                        foreach (var plotSegForSort in plotLineForSort.Segments)
                        {
                            if (plotSegForSort.PenColor != this.cutPen)
                            {
                                if (plotSegForSort.StartPoint != lastLocation)
                                {
                                    sb.AppendLine(this.GetMoveCommand(plotSegForSort.StartPoint));

                                    if ((plotSegForSort.LineType == PathType.DashLine) || (plotSegForSort.LineType == PathType.DottedLine) || (plotSegForSort.LineType == PathType.OnePointDash)
                                        || (plotSegForSort.LineType == PathType.TowPointDash) || (plotSegForSort.LineType == PathType.DottedAddLine))
                                    {
                                        ptStatus = this.DrawStitch(plotSegForSort.StartPoint, plotSegForSort.EndPoint, plotSegForSort.LineType, ptStatus);
                                    }
                                    else
                                    {
                                        sb.AppendLine(this.GetDrawCommand(plotSegForSort.EndPoint));
                                    }
                                }
                                else if ((plotSegForSort.LineType == PathType.DashLine) || (plotSegForSort.LineType == PathType.DottedLine) || (plotSegForSort.LineType == PathType.OnePointDash)
                                         || (plotSegForSort.LineType == PathType.TowPointDash) || (plotSegForSort.LineType == PathType.DottedAddLine))
                                {
                                    ptStatus = this.DrawStitch(plotSegForSort.StartPoint, plotSegForSort.EndPoint, plotSegForSort.LineType, ptStatus);
                                }
                                else
                                {
                                    sb.AppendLine(this.GetDrawCommand(plotSegForSort.EndPoint));
                                }

                                lastLocation = plotSegForSort.EndPoint;
                            }
                        }
                    }
                }

                sb.AppendLine("PU;");

                foreach (var plotPartForSort in partList)
                {
                    foreach (var plotLineForSort in plotPartForSort.Lines)
                    {
                        foreach (var plotSegForSort in plotLineForSort.Segments)
                        {
                            if (plotSegForSort.PenColor == this.cutPen)
                            {
                                if (plotSegForSort.StartPoint != lastLocation)
                                {
                                    sb.AppendLine(this.GetMoveCommand(plotSegForSort.StartPoint));
                                    sb.AppendLine(this.GetDrawCommand(plotSegForSort.EndPoint));
                                }
                                else
                                {
                                    sb.AppendLine(this.GetDrawCommand(plotSegForSort.EndPoint));
                                }

                                lastLocation = plotSegForSort.EndPoint;
                            }
                        }
                    }
                }
            }

            // The CE5000 trailer reselects pen 0, lifts the pen and writes PG and EC commands;
            // other devices end with LT and OE;EC0.
            if (this.plotterDevice == PlotterDevice.Graphtec_CE5000)
            {
                sb.AppendLine("SP0;");
                sb.AppendLine("PU;");
                sb.AppendLine("PG;");
                sb.AppendLine("EC0;EC1;EC2;EC3;EC4;");
            }
            else
            {
                sb.AppendLine("LT;");
                sb.AppendLine("OE;EC0;");
            }
        }

        /// <summary>
        /// Builds one PlotPartForSort per placement, in page order, with IDs 0, 1, 2 and so on.
        /// Only paths and texts flagged IsPlotOut contribute lines; texts are always given
        /// PathType.Normal, so they are drawn solid. A placement with nothing to plot still yields
        /// a part with an empty Lines list.
        /// </summary>
        private void CollectParts(PlottingPage page)
        {
            List<PlotLineForSort> plotLineForSortList;
            TransformGroup transform;
            var partNum = 0;
            foreach (var placement in page.Placements)
            {
                plotLineForSortList = new List<PlotLineForSort>();
                transform = new TransformGroup();
                // TransformGroup applies its children in order, so points are rotated about the
                // origin first and then moved to the placement location; for example, angle 90
                // sends (10,0) to (0,10), which is then offset by Location.
                transform.Children.Add(new RotateTransform(placement.Angle));
                transform.Children.Add(new TranslateTransform(placement.Location.X, placement.Location.Y));
                foreach (var plottingPath in placement.Piece.Pathes)
                {
                    if (plottingPath.IsPlotOut)
                        plotLineForSortList.Add(this.CreatePlotLine(plottingPath.Geometry, transform, plottingPath.Color, partNum, plottingPath.PlottingPathType));
                }
                foreach (var plottingText in placement.Piece.Texts)
                {
                    if (plottingText.IsPlotOut)
                        plotLineForSortList.Add(this.CreatePlotLine(plottingText.Geometry, transform, plottingText.Color, partNum, PathType.Normal));
                }
                // The post-increment gives this part the same number that CreatePlotLine stamped
                // on its segments as PartNum, then advances to the next part.
                this.plotParts.Add(new PlotPartForSort()
                {
                    ID = partNum++,
                    Lines = plotLineForSortList,
                    Location = placement.Location
                });
            }
        }

        /// <summary>
        /// Returns an empty string when either page dimension is zero. Otherwise it rewrites the
        /// buffer in place with fixed text substitutions and returns the result;
        /// StringBuilder.Replace changes every occurrence anywhere in the text, not just in the
        /// header.
        /// </summary>
        public string GetHpgl()
        {
            if (this.PageLength == 0.0 || this.PageWidth == 0.0)
            {
                return "";
            }
            // Removes the "SC;" line written by the pen-plot header, along with any other "SC;"
            // text in the buffer.
            this.hpgl = this.hpgl.Replace("SC;", "");
            this.hpgl = this.hpgl.Replace("VS100,0;VS100,0;", "VS50,50;");
            this.hpgl = this.hpgl.Replace("VS_PATTERN;", "VS_REPLACEMENT;");
            this.hpgl = this.hpgl.Replace("VS80,15;0;0;", "VS25,20;");
            return this.hpgl.ToString();
        }

        /// <summary>
        /// Reorders parts by their Location along a serpentine sweep of a grid with a spacing of 3
        /// mm converted by MMToDIP. Grid X comes from the row index, with pltUnitY+2 rows derived
        /// from PageLength, and grid Y comes from the column index derived from PageWidth. Even
        /// rows run Y upward from 0 to pltUnitX; odd rows run downward from pltUnitX+1 to 1. Parts
        /// are emitted in the order their location first comes within one grid spacing of a grid
        /// point.
        /// </summary>
        private void SortPartsByLocation(List<PlotPartForSort> partList)
        {
            var plotUnitPointList = new List<Point>();
            var pltUnit = UnitConvert.MMToDIP(3.0);
            // Convert.ToInt32 rounds to the nearest integer, with ties to even; for example, a
            // width of 10.4 grid units gives pltUnitX 10, so an even row has 11 points, at Y = 0
            // to 10 units.
            var pltUnitX = Convert.ToInt32(this.PageWidth / pltUnit);
            var pltUnitY = Convert.ToInt32(this.PageLength / pltUnit);
            var lSpace = 0;
            while (lSpace < pltUnitY + 2)
            {
                if (lSpace % 2 == 0)
                {
                    for (var xCnt = 0; xCnt < pltUnitX + 1; xCnt++)
                    {
                        plotUnitPointList.Add(new Point((lSpace * pltUnit), (xCnt * pltUnit)));
                    }
                }
                else
                {
                    for (var xCnt = pltUnitX + 1; xCnt > 0; xCnt--)
                    {
                        plotUnitPointList.Add(new Point((lSpace * pltUnit), (xCnt * pltUnit)));
                    }
                }
                lSpace++;
            }

            var placeList = new List<PlotPartForSort>();
            foreach (var plotUnitPoint in plotUnitPointList)
            {
                var plotPartForSortList = new List<PlotPartForSort>();
                foreach (var plotPartForSort in partList)
                {
                    // A part near two grid points is taken at the first one in sweep order;
                    // removing it from partList below keeps it from being added again.
                    var transformVector = plotUnitPoint - plotPartForSort.Location;
                    if (!(transformVector.Length <= pltUnit))
                        continue;
                    // The copy shares the same Lines list object as the original part, so
                    // SortLines later reorders lines that belong to both.
                    var newPlotPartForSort = new PlotPartForSort()
                    {
                        ID = plotPartForSort.ID,
                        Lines = plotPartForSort.Lines,
                        Location = plotPartForSort.Location,
                    };
                    placeList.Add(newPlotPartForSort);
                    plotPartForSortList.Add(plotPartForSort);
                }
                foreach (var plotPartForSort in plotPartForSortList)
                {
                    partList.Remove(plotPartForSort);
                }
            }
            // The list is refilled in place so that the caller's list, the plotParts field, now
            // holds the new order. A part is kept only when some grid point lies within pltUnit of
            // its Location; any other part is gone after this Clear.
            partList.Clear();
            partList.AddRange(placeList);
        }

        /// <summary>
        /// For each part, greedily chains its lines: starting from the part's Location, it picks
        /// the remaining line whose start or end lies nearest the current point, orients it so it
        /// starts from that nearer end, and continues from its new end. The ordered, oriented lines
        /// replace the part's Lines list.
        /// </summary>
        private void SortLines(List<PlotPartForSort> partList)
        {
            foreach (var plotPartForSort in partList)
            {
                var location = plotPartForSort.Location;
                var plotLineForSortList = new List<PlotLineForSort>();
                var plotLineForSortReverse = new PlotLineForSort();
                while (plotPartForSort.Lines.Count != 0)
                {
                    // A starting minimum of 10000 mm, converted, so that any realistic line
                    // distance replaces it.
                    var minLength = UnitConvert.MMToDIP(10000.0);
                    var plotLineForSort1 = new PlotLineForSort();
                    // Removes zero-length lines walking down to index 1; a zero-length line at
                    // index 0 is instead skipped by the check in the loop below.
                    for (var index = plotPartForSort.Lines.Count - 1; index != 0; index--)
                    {
                        if (plotPartForSort.Lines[index].Length == 0.0)
                        {
                            plotPartForSort.Lines.Remove(plotPartForSort.Lines[index]);
                        }
                    }
                    foreach (var plotLineForSort in plotPartForSort.Lines)
                    {
                        if (plotLineForSort.Length == 0.0)
                            continue;

                        // The distance to the line's own start keeps the line in its existing
                        // direction, as a copy.
                        var length = (location - plotLineForSort.Segments.First<PlotSegForSort>().StartPoint).Length;
                        if (length < minLength)
                        {
                            plotLineForSortReverse = new PlotLineForSort(plotLineForSort);
                            minLength = length;
                            plotLineForSort1 = plotLineForSort;
                        }

                        // The end is tested after the start and only wins on a strictly smaller
                        // distance, so when both are equally near the line keeps its direction.
                        length = (location - plotLineForSort.Segments.Last<PlotSegForSort>().EndPoint).Length;
                        if (length < minLength)
                        {
                            plotLineForSortReverse = this.ReverseLine(plotLineForSort);
                            minLength = length;
                            plotLineForSort1 = plotLineForSort;
                        }

                        // A distance of exactly zero cannot be beaten, so the scan stops early.
                        if (minLength == 0.0)
                            break;
                    }
                    // The next search starts from the end of the line as it will be plotted, which
                    // is its original start if the line was reversed.
                    var endPoint = plotLineForSortReverse.Segments.Last<PlotSegForSort>().EndPoint;
                    location = new Point(endPoint.X, endPoint.Y);
                    // The original line object, not the oriented copy, is removed from the list of
                    // lines still to place.
                    plotPartForSort.Lines.Remove(plotLineForSort1);
                    plotLineForSortList.Add(plotLineForSortReverse);
                }
                plotPartForSort.Lines = plotLineForSortList;
            }
        }

        /// <summary>
        /// Builds a new line whose segments run backwards: each segment's endpoints are swapped and
        /// inserted at the front, so A→B, B→C becomes C→B, B→A. Pen, part number and line type are
        /// carried over unchanged.
        /// </summary>
        private PlotLineForSort ReverseLine(PlotLineForSort plotLine)
        {
            var plotLineForSort1 = new PlotLineForSort();
            foreach (var plotSegForSort in plotLine.Segments)
            {
                var plotSeg1 = new PlotSegForSort()
                {
                    LineType = plotSegForSort.LineType,
                    PartNum = plotSegForSort.PartNum,
                    PenColor = plotSegForSort.PenColor,
                };
                plotSeg1.StartPoint = new Point(plotSegForSort.EndPoint.X, plotSegForSort.EndPoint.Y);
                plotSeg1.EndPoint = new Point(plotSegForSort.StartPoint.X, plotSegForSort.StartPoint.Y);
                plotLineForSort1.Segments.Insert(0, plotSeg1);
            }
            return plotLineForSort1;
        }

        /// <summary>
        /// Writes a one-line header, then non-cut segments grouped by each PenType value other than
        /// cutPen, then all cut-pen segments. When isPageDrow is true, cut segments are split by
        /// DrawCutting into alternating full and half cuts; otherwise they are cut as single
        /// strokes. As in the pen builder, sb must be this.hpgl, since DrawStitch and DrawCutting
        /// append to that field.
        /// </summary>
        private void BuildCuttingCommands(List<PlotPartForSort> partList, StringBuilder sb, bool isPageDrow, bool axisRotate)
        {
            sb.Append("PU;");
            if (axisRotate)
                sb.Append("RO90;");
            sb.Append("FS100;;");
            sb.Append("PC;");
            sb.Append("");
            // The Mutoh_AC800 adds FX to the header and ends with SP0 instead of the CN trailer.
            if (this.plotterDevice == PlotterDevice.Mutoh_AC800)
                sb.Append("FX;");
            sb.AppendLine();
            Point lastLocation = new Point();
            var drawStitchStatus = new DrawStitchStatus();
            var cuttingStatus = new CuttingStatus();

            if (this.outputSetting.PlotOrder == PlotOrder.LowApperance)
            {
                // Holds the last pen command written and is shared across all parts, so a part
                // that starts with the pen already selected does not select it again.
                string str = null;
                foreach (var plotPartForSort in partList)
                {
                    // Pens are visited in the order Enum.GetValues returns them, so that order
                    // decides the drawing order within each part.
                    foreach (int penType in Enum.GetValues(typeof(PenType)))
                    {
                        if (penType != this.cutPen)
                        {
                            // Makes the pen check happen only at the first segment of this pen in
                            // this part, not for every segment.
                            bool flag = false;
                            foreach (PlotLineForSort plotLineForSort in plotPartForSort.Lines)
                            {
                                foreach (PlotSegForSort plotSegForSort in plotLineForSort.Segments)
                                {
                                    if (plotSegForSort.PenColor == penType)
                                    {
                                        if (!flag)
                                        {
                                            string pen = this.GetPenCommand(penType);
                                            if (str != pen)
                                            {
                                                sb.AppendLine(this.GetPenCommand(penType));
                                                str = pen;
                                            }
                                            flag = true;
                                        }
                                        if (plotSegForSort.StartPoint != lastLocation)
                                        {
                                            sb.AppendLine(this.GetMoveCommand(plotSegForSort.StartPoint));
                                            if ((plotSegForSort.LineType == PathType.DashLine) || (plotSegForSort.LineType == PathType.DottedLine) || (plotSegForSort.LineType == PathType.OnePointDash)
                                                || (plotSegForSort.LineType == PathType.TowPointDash) || (plotSegForSort.LineType == PathType.DottedAddLine))
                                            {
                                                drawStitchStatus = this.DrawStitch(plotSegForSort.StartPoint, plotSegForSort.EndPoint, plotSegForSort.LineType, drawStitchStatus);
                                            }
                                            else
                                            {
                                                sb.AppendLine(this.GetDrawCommand(plotSegForSort.EndPoint));
                                            }
                                        }
                                        else if ((plotSegForSort.LineType == PathType.DashLine) || (plotSegForSort.LineType == PathType.DottedLine) || (plotSegForSort.LineType == PathType.OnePointDash)
                                                 || (plotSegForSort.LineType == PathType.TowPointDash) || (plotSegForSort.LineType == PathType.DottedAddLine))
                                        {
                                            drawStitchStatus = this.DrawStitch(plotSegForSort.StartPoint, plotSegForSort.EndPoint, plotSegForSort.LineType, drawStitchStatus);
                                        }
                                        else
                                        {
                                            sb.AppendLine(this.GetDrawCommand(plotSegForSort.EndPoint));
                                        }
                                        lastLocation = plotSegForSort.EndPoint;
                                    }
                                }
                            }
                        }
                    }
                    // Cut pass for this part, after all its other pens; its pen command is skipped
                    // if it matches the last one written.
                    bool flag1 = false;
                    foreach (var plotLineForSort2 in plotPartForSort.Lines)
                    {
                        foreach (var plotSegForSort in plotLineForSort2.Segments)
                        {
                            if (plotSegForSort.PenColor == this.cutPen)
                            {
                                if (!flag1)
                                {
                                    string str1 = this.GetPenCommand(this.cutPen);
                                    if (str != str1)
                                    {
                                        sb.AppendLine(str1);
                                        str = str1;
                                    }
                                    flag1 = true;
                                }
                                if (plotSegForSort.StartPoint != lastLocation)
                                {
                                    sb.AppendLine(this.GetMoveCommand(plotSegForSort.StartPoint));
                                    // isPageDrow chooses perforated cutting through DrawCutting
                                    // over one continuous stroke.
                                    if (isPageDrow)
                                    {
                                        cuttingStatus = this.DrawCutting(plotSegForSort.StartPoint, plotSegForSort.EndPoint, cuttingStatus);
                                    }
                                    else
                                    {
                                        sb.AppendLine(this.GetDrawCommand(plotSegForSort.EndPoint));
                                    }
                                }
                                else if (isPageDrow)
                                {
                                    cuttingStatus = this.DrawCutting(plotSegForSort.StartPoint, plotSegForSort.EndPoint, cuttingStatus);
                                }
                                else
                                {
                                    sb.AppendLine(this.GetDrawCommand(plotSegForSort.EndPoint));
                                }
                                lastLocation = plotSegForSort.EndPoint;
                            }
                        }
                    }
                }
            }
            else
            {
                // Page-wide order: for each pen in turn, its segments across all parts, so each
                // pen is selected once in total.
                foreach (int penType in Enum.GetValues(typeof(PenType)))
                {
                    if (penType != this.cutPen)
                    {
                        bool flag1 = false;
                        foreach (var plotPartForSort in partList)
                        {
                            foreach (var plotLineForSort in plotPartForSort.Lines)
                            {
                                foreach (var plotSegForSort in plotLineForSort.Segments)
                                {
                                    if (plotSegForSort.PenColor == penType)
                                    {
                                        if (!flag1)
                                        {
                                            // Written at the pen's first segment only; a pen with
                                            // no segments on the page never gets a pen command.
                                            sb.AppendLine(this.GetPenCommand(penType));
                                            flag1 = true;
                                        }
                                        if (plotSegForSort.StartPoint != lastLocation)
                                        {
                                            sb.AppendLine(this.GetMoveCommand(plotSegForSort.StartPoint));
                                            if ((plotSegForSort.LineType == PathType.DashLine) || (plotSegForSort.LineType == PathType.DottedLine) || (plotSegForSort.LineType == PathType.OnePointDash)
                                                || (plotSegForSort.LineType == PathType.TowPointDash) || (plotSegForSort.LineType == PathType.DottedAddLine))
                                            {
                                                drawStitchStatus = this.DrawStitch(plotSegForSort.StartPoint, plotSegForSort.EndPoint, plotSegForSort.LineType, drawStitchStatus);
                                            }
                                            else
                                            {
                                                sb.AppendLine(this.GetDrawCommand(plotSegForSort.EndPoint));
                                            }
                                        }
                                        else if ((plotSegForSort.LineType == PathType.DashLine) || (plotSegForSort.LineType == PathType.DottedLine) || (plotSegForSort.LineType == PathType.OnePointDash)
                                                 || (plotSegForSort.LineType == PathType.TowPointDash) || (plotSegForSort.LineType == PathType.DottedAddLine))
                                        {
                                            drawStitchStatus = this.DrawStitch(plotSegForSort.StartPoint, plotSegForSort.EndPoint, plotSegForSort.LineType, drawStitchStatus);
                                        }
                                        else
                                        {
                                            sb.AppendLine(this.GetDrawCommand(plotSegForSort.EndPoint));
                                        }
                                        lastLocation = plotSegForSort.EndPoint;
                                    }
                                }
                            }
                        }
                    }
                }
                // All cut segments of the whole page follow the drawing pens, under a single pen
                // selection.
                bool flag2 = false;
                foreach (var plotPartForSort in partList)
                {
                    foreach (var plotLineForSort in plotPartForSort.Lines)
                    {
                        foreach (PlotSegForSort plotSegForSort in plotLineForSort.Segments)
                        {
                            if (plotSegForSort.PenColor == this.cutPen)
                            {
                                if (!flag2)
                                {
                                    sb.AppendLine(this.GetPenCommand(this.cutPen));
                                    flag2 = true;
                                }
                                if (plotSegForSort.StartPoint != lastLocation)
                                {
                                    sb.AppendLine(this.GetMoveCommand(plotSegForSort.StartPoint));
                                    if (isPageDrow)
                                    {
                                        cuttingStatus = this.DrawCutting(plotSegForSort.StartPoint, plotSegForSort.EndPoint, cuttingStatus);
                                    }
                                    else
                                    {
                                        sb.AppendLine(this.GetDrawCommand(plotSegForSort.EndPoint));
                                    }
                                }
                                else if (isPageDrow)
                                {
                                    cuttingStatus = this.DrawCutting(plotSegForSort.StartPoint, plotSegForSort.EndPoint, cuttingStatus);
                                }
                                else
                                {
                                    sb.AppendLine(this.GetDrawCommand(plotSegForSort.EndPoint));
                                }
                                lastLocation = plotSegForSort.EndPoint;
                            }
                        }
                    }
                }
            }
            // The trailer is appended without a line break, after the last command line.
            if (this.plotterDevice == PlotterDevice.Mutoh_AC800)
                sb.Append("SP0;");
            else
                sb.Append("CN;@Plotter.out;");
        }

        /// <summary>
        /// Splits one segment into alternating pieces whose lengths follow the pattern for
        /// stitchType, writing each piece with GetDrawCommand or GetPointCommand as isDraw
        /// alternates. The returned status carries the unused part of the current piece,
        /// restLineLength, the 1-based pattern index, DotCount, and isDraw, so the next segment
        /// continues the pattern. When a whole pattern cycle fits inside the segment, the method
        /// recurses from the last division point with the pattern restarted.
        /// </summary>
        private DrawStitchStatus DrawStitch(Point startPoint, Point endtPoint, PathType stitchType, DrawStitchStatus stitchStatus)
        {
            // A change of line type resets the incoming status before its fields are copied.
            if (stitchStatus.stitchType != stitchType)
            {
                stitchStatus.Reset();
            }

            // A new status is built from the incoming one, so callers must keep the returned value
            // to continue the pattern.
            var status = new DrawStitchStatus()
            {
                DotCount = stitchStatus.DotCount,
                isDraw = stitchStatus.isDraw,
                restLineLength = stitchStatus.restLineLength,
                stitchType = stitchType,
            };

            // Dash and dotted lines use two widths, one-point dash four and two-point dash six;
            // DottedAddLine falls to the default and uses the dotted widths.
            double[] numArray;
            switch (stitchType)
            {
                case PathType.DashLine:
                    numArray = new double[2]
                    {
                        this.outputSetting.DashLineWidth1,
                        this.outputSetting.DashLineWidth2,
                    };
                    break;
                case PathType.DottedLine:
                    numArray = new double[2]
                    {
                        this.outputSetting.DottedLineWidth1,
                        this.outputSetting.DottedLineWidth2,
                    };
                    break;
                case PathType.OnePointDash:
                    numArray = new double[4]
                    {
                        this.outputSetting.OnePointDashWidth1,
                        this.outputSetting.OnePointDashWidth2,
                        this.outputSetting.OnePointDashWidth3,
                        this.outputSetting.OnePointDashWidth4,
                    };
                    break;
                case PathType.TowPointDash:
                    numArray = new double[6]
                    {
                        this.outputSetting.TowPointDashWidth1,
                        this.outputSetting.TowPointDashWidth2,
                        this.outputSetting.TowPointDashWidth3,
                        this.outputSetting.TowPointDashWidth4,
                        this.outputSetting.TowPointDashWidth5,
                        this.outputSetting.TowPointDashWidth6,
                    };
                    break;
                default:
                    numArray = new double[2]
                    {
                        this.outputSetting.DottedLineWidth1,
                        this.outputSetting.DottedLineWidth2,
                    };
                    break;
            }

            var isEnd = false;
            var startPoint2 = startPoint;
            var count = 0.0;
            // count measures distance from this call's startPoint and grows by the same amounts
            // that startPoint2 advances, so comparing it with length1 tells whether the next
            // division still falls inside the segment.
            var length1 = (endtPoint - startPoint).Length;

            // The leftover from the previous segment is used first. With a leftover of 1 on a
            // segment 4 long, a division is written 1 along and the pattern resumes from there; on
            // a segment 0.5 long, the whole segment belongs to that piece and a leftover of 0.5 is
            // carried on.
            if (status.restLineLength > 0.0)
            {
                count += status.restLineLength;
                if (length1 > count)
                {
                    var dPoint = GetDividedPoint(startPoint2, endtPoint, status.restLineLength);
                    if (status.isDraw)
                    {
                        this.hpgl.AppendLine(this.GetDrawCommand(dPoint));
                        status.isDraw = false;
                    }
                    else
                    {
                        this.hpgl.AppendLine(this.GetPointCommand(dPoint));
                        status.isDraw = true;
                    }
                    status.DotCount++;
                    // DotCount steps to the next pattern entry and wraps to 0 once it passes the
                    // pattern's length.
                    if (status.DotCount > numArray.Length)
                        status.DotCount = 0;
                    status.restLineLength = 0.0;
                    startPoint2 = dPoint;
                }
                else
                {
                    if (status.isDraw)
                    {
                        this.hpgl.AppendLine(this.GetDrawCommand(endtPoint));
                        status.isDraw = true;
                    }
                    else
                    {
                        this.hpgl.AppendLine(this.GetPointCommand(endtPoint));
                        status.isDraw = false;
                    }
                    status.restLineLength = count - length1;
                    isEnd = true;
                }
            }

            // Walks the pattern from the entry in progress: entries whose 1-based position is
            // below DotCount are skipped.
            if (!isEnd)
            {
                int num1 = 0;
                foreach (var num2 in numArray)
                {
                    num1++;
                    if (num1 < status.DotCount)
                        continue;

                    if (status.restLineLength > 0.0)
                        count += status.restLineLength;
                    else
                        count += num2;

                    // Only a division strictly inside the segment is written as an intermediate
                    // point; otherwise the piece runs past the endpoint and the overshoot is
                    // carried as restLineLength. Example with widths 5 and 3 on a fresh 12-long
                    // segment: divisions at 5 and 8, then a recursive call on the last 4, where
                    // the 5-wide piece ends at the endpoint and leaves restLineLength 1 with
                    // DotCount 1.
                    if (length1 > count)
                    {
                        Point dPoint;
                        if (status.restLineLength > 0.0)
                        {
                            dPoint = GetDividedPoint(startPoint2, endtPoint, status.restLineLength);
                        }
                        else
                        {
                            dPoint = GetDividedPoint(startPoint2, endtPoint, num2);
                        }
                        if (status.isDraw)
                        {
                            this.hpgl.AppendLine(this.GetDrawCommand(dPoint));
                            status.isDraw = false;
                        }
                        else
                        {
                            this.hpgl.AppendLine(this.GetPointCommand(dPoint));
                            status.isDraw = true;
                        }
                        status.restLineLength = 0.0;
                        startPoint2 = dPoint;
                    }
                    else
                    {
                        if (status.isDraw)
                        {
                            this.hpgl.AppendLine(this.GetDrawCommand(endtPoint));
                            status.isDraw = true;
                        }
                        else
                        {
                            this.hpgl.AppendLine(this.GetPointCommand(endtPoint));
                            status.isDraw = false;
                        }
                        status.restLineLength = count - length1;
                        isEnd = true;
                        // Records which entry was cut short, so the next call skips to it after
                        // using up the leftover; in the example above, the next segment finishes
                        // the first width's leftover 1 and then uses width 3.
                        status.DotCount = num1;
                        break;
                    }
                    status.DotCount = num1;
                }
            }

            if (isEnd)
            {
                return status;
            }
            // The whole pattern fitted, so the next call begins again at the first entry, from the
            // last division point; each recursion handles one full pattern cycle.
            status.DotCount = 0;
            status = this.DrawStitch(startPoint2, endtPoint, stitchType, status);
            return status;
        }

        /// <summary>
        /// Returns the point that lies diviseneLength along the direction from start to end,
        /// measured in the segment's own units; for example, start (10,10), end (10,30) and length
        /// 5 give (10,15).
        /// </summary>
        private static Point GetDividedPoint(Point start, Point end, double diviseneLength)
        {
            var vector = end - start;
            vector.Normalize();
            var vector1 = vector * diviseneLength;
            var point = new Point(vector1.X, vector1.Y);
            return new TranslateTransform(start.X, start.Y).Transform(point);
        }

        /// <summary>
        /// Works like DrawStitch, but the pattern is FullCutLength followed by HalfCutLength, and
        /// every piece is written as a point command preceded by a tool selection. isDraw true
        /// selects the full cut, SP12, or SP10 with FullCutPress on the Mutoh_AC800; false selects
        /// the half cut, SP11, or SP10 with HalfCutPress. A leftover piece from the previous
        /// segment is finished with no tool command, just a point and a toggle of isDraw.
        /// </summary>
        private CuttingStatus DrawCutting(Point startPoint, Point endtPoint, CuttingStatus stitchStatus)
        {
            var status = new CuttingStatus()
            {
                DotCount = stitchStatus.DotCount,
                isDraw = stitchStatus.isDraw,
                restLineLength = stitchStatus.restLineLength,
            };
            var numArray = new double[2]
            {
                this.outputSetting.FullCutLength,
                this.outputSetting.HalfCutLength,
            };
            var flag = false;
            var startPoint2 = startPoint;
            var current1 = 0.0;
            var length1 = (endtPoint - startPoint).Length;

            if (status.restLineLength > 0.0)
            {
                current1 += status.restLineLength;
                if (length1 > current1)
                {
                    var ptNextPoint1 = GetDividedPoint(startPoint2, endtPoint, status.restLineLength);
                    this.hpgl.AppendLine(this.GetPointCommand(ptNextPoint1));
                    status.isDraw = !status.isDraw;
                    status.DotCount++;
                    if (status.DotCount > numArray.Length)
                        status.DotCount = 0;
                    status.restLineLength = 0.0;
                    startPoint2 = ptNextPoint1;
                }
                else
                {
                    this.hpgl.AppendLine(this.GetPointCommand(endtPoint));
                    status.restLineLength = current1 - length1;
                    flag = true;
                }
            }

            if (!flag)
            {
                var DotCount = 0;
                foreach (var num2 in numArray)
                {
                    DotCount++;
                    if (DotCount < status.DotCount)
                        continue;

                    // Unlike DrawStitch, the pattern index is recorded before the fit test, so a
                    // piece that runs past the endpoint leaves DotCount pointing at it for the
                    // next call.
                    status.DotCount = DotCount;
                    if (status.restLineLength > 0.0)
                        current1 += status.restLineLength;
                    else
                        current1 += num2;

                    if (length1 > current1)
                    {
                        Point ptNextPoint1;
                        if (status.restLineLength > 0.0)
                            ptNextPoint1 = GetDividedPoint(startPoint2, endtPoint, status.restLineLength);
                        else
                            ptNextPoint1 = GetDividedPoint(startPoint2, endtPoint, num2);

                        if (status.isDraw)
                        {
                            // The Mutoh_AC800 always uses tool 10 and switches between full and
                            // half cuts through the pressure value in the TB command; other
                            // devices switch between tools 12 and 11.
                            if (this.plotterDevice == PlotterDevice.Mutoh_AC800)
                            {
                                this.hpgl.AppendLine(string.Format("SP10;TB50,{0};", this.outputSetting.FullCutPress));
                            }
                            else
                            {
                                this.hpgl.AppendLine("SP12;");
                            }
                            status.isDraw = false;
                        }
                        else
                        {
                            if (this.plotterDevice == PlotterDevice.Mutoh_AC800)
                            {
                                this.hpgl.AppendLine(string.Format("SP10;TB50,{0};", this.outputSetting.HalfCutPress));
                            }
                            else
                            {
                                this.hpgl.AppendLine("SP11;");
                            }
                            status.isDraw = true;
                        }
                        this.hpgl.AppendLine(this.GetPointCommand(ptNextPoint1));
                        status.restLineLength = 0.0;
                        startPoint2 = ptNextPoint1;
                        continue;
                    }

                    // The final piece runs past the endpoint: its tool is selected, the cut goes
                    // to the segment end, and the overshoot is carried as restLineLength.
                    if (status.isDraw)
                    {
                        if (this.plotterDevice == PlotterDevice.Mutoh_AC800)
                        {
                            this.hpgl.AppendLine(string.Format("SP10;TB50,{0};", this.outputSetting.FullCutPress));
                        }
                        else
                        {
                            this.hpgl.AppendLine("SP12;");
                        }
                    }
                    else if (this.plotterDevice == PlotterDevice.Mutoh_AC800)
                    {
                        this.hpgl.AppendLine(string.Format("SP10;TB50,{0};", this.outputSetting.HalfCutPress));
                    }
                    else
                    {
                        this.hpgl.AppendLine("SP11;");
                    }
                    this.hpgl.AppendLine(this.GetPointCommand(endtPoint));
                    status.restLineLength = current1 - length1;
                    flag = true;
                    break;
                }
            }

            if (flag)
            {
                return status;
            }
            status.DotCount = 0;
            status = this.DrawCutting(startPoint2, endtPoint, status);
            return status;
        }

        /// <summary>
        /// Converts one geometry into a PlotLineForSort of straight segments, each stamped with the
        /// pen, part number and line type given. The geometry is copied into a new PathGeometry,
        /// given the placement transform and flattened; each figure's segments are then chained end
        /// to start.
        /// </summary>
        private PlotLineForSort CreatePlotLine(Geometry geo, TransformGroup trans, int pen, int num, PathType lineType)
        {
            var plotLineForSort = new PlotLineForSort();
            var pathGeometry = new PathGeometry();
            // Copying into a new PathGeometry means that setting Transform on it leaves the
            // caller's geometry object unchanged.
            pathGeometry.AddGeometry(geo);
            pathGeometry.Transform = trans;
            // Mutoh_AC800 and Other are flattened with an absolute tolerance of 15 units and every
            // other device with 0.1, so those two devices get much coarser polylines from curves.
            if (this.plotterDevice == PlotterDevice.Mutoh_AC800 || this.plotterDevice == PlotterDevice.Other)
                pathGeometry = pathGeometry.GetFlattenedPathGeometry(15.0, ToleranceType.Absolute);
            else
                pathGeometry = pathGeometry.GetFlattenedPathGeometry(0.1, ToleranceType.Absolute);

            foreach (var figure in pathGeometry.Figures)
            {
                // Each segment starts where the previous one ended, starting from the figure's
                // start point.
                var point = figure.StartPoint;
                foreach (var segment in figure.Segments)
                {
                    // Flattening leaves only line and polyline segments; any other segment type
                    // stops processing with NotSupportedException.
                    if (segment is LineSegment)
                    {
                        var lineSegment = segment as LineSegment;
                        var plotSegForSort = new PlotSegForSort();
                        plotSegForSort.PenColor = pen;
                        plotSegForSort.PartNum = num;
                        plotSegForSort.LineType = lineType;
                        plotSegForSort.StartPoint = point;
                        plotSegForSort.EndPoint = lineSegment.Point;
                        point = lineSegment.Point;
                        plotLineForSort.Segments.Add(plotSegForSort);
                        continue;
                    }
                    if (segment is PolyLineSegment)
                    {
                        foreach (var polyPoint in (segment as PolyLineSegment).Points)
                        {
                            var plotSegForSort = new PlotSegForSort();
                            plotSegForSort.PenColor = pen;
                            plotSegForSort.PartNum = num;
                            plotSegForSort.LineType = lineType;
                            plotSegForSort.StartPoint = point;
                            plotSegForSort.EndPoint = polyPoint;
                            plotLineForSort.Segments.Add(plotSegForSort);
                            point = polyPoint;
                        }
                        continue;
                    }
                    throw new NotSupportedException();
                }
                // A closed figure also plots its closing edge back to the start point.
                if (figure.IsClosed && point != figure.StartPoint)
                    plotLineForSort.Segments.Add(new PlotSegForSort { PenColor = pen, PartNum = num, LineType = lineType, StartPoint = point, EndPoint = figure.StartPoint });
            }
            // A geometry with no figures yields a line with no segments; SortLines drops such
            // lines only if their Length is zero.
            return plotLineForSort;
        }

        /// <summary>
        /// Maps a pen number to a select-pen command through PenMapping: the cut pen always uses
        /// entry 1, pens 0 to 8 use their own entry, and any other number falls back to entry 0.
        /// For example, pen 12 writes the command for PenMapping[0].
        /// </summary>
        private string GetPenCommand(int penNum)
        {
            if (penNum == this.cutPen)
                return string.Format("SP{0};", outputSetting.PenMapping[1]);
            else if (penNum >= 0 && penNum < 9)
                return string.Format("SP{0};", outputSetting.PenMapping[penNum]);
            return string.Format("SP{0};", outputSetting.PenMapping[0]);
        }

        /// <summary>
        /// GL2 plotters get a JD command and others get PD with coordinates, both with the
        /// translated, rounded point.
        /// </summary>
        private string GetPointCommand(Point movePoint)
        {
            if (this.plotter.Type == GLType.GL2)
                return string.Format("JD{0};", this.FormatPointGL2(movePoint));
            else
                return string.Format("PD{0};", this.FormatPoint(movePoint));
        }

        /// <summary>
        /// The GL2 form is a single "PD;PA x,y;" with no line break; the other form is two lines,
        /// and since callers use AppendLine, it is followed by an empty line in the output.
        /// </summary>
        private string GetDrawCommand(Point drawPoint)
        {
            var stringBuilder = new StringBuilder();
            if (this.plotter.Type == GLType.GL2)
            {
                stringBuilder.Append(string.Format("PD;PA{0};", this.FormatPointGL2(drawPoint)));
            }
            else
            {
                stringBuilder.AppendLine("PD;");
                stringBuilder.AppendLine(string.Format("PA{0};", this.FormatPoint(drawPoint)));
                stringBuilder.Append("");
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// The GL2 form writes only an absolute position, with no PU; the other form writes PU; and
        /// the position on separate lines, ending in a line break that the caller's AppendLine
        /// follows with an empty line.
        /// </summary>
        private string GetMoveCommand(Point movePoint)
        {
            var stringBuilder = new StringBuilder();
            var glType = this.plotter.Type;
            if (glType == GLType.GL2)
            {
                stringBuilder.Append(string.Format("PA{0};", this.FormatPointGL2(movePoint)));
            }
            else
            {
                stringBuilder.AppendLine("PU;");
                stringBuilder.Append("");
                stringBuilder.Append(string.Format("PA{0};", this.FormatPoint(movePoint)));
                stringBuilder.AppendLine("");
                stringBuilder.Append("");
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Maps the point through Plotter.TranslatePoint and rounds each coordinate with
        /// Convert.ToInt32, which rounds ties to even, so 12.5 becomes 12 and 13.5 becomes 14.
        /// </summary>
        private string FormatPoint(Point point)
        {
            var plotterPoint = this.plotter.TranslatePoint(point);
            var x = Convert.ToInt32(plotterPoint.X);
            var y = Convert.ToInt32(plotterPoint.Y);
            return string.Format("{0},{1}", x, y);
        }

        /// <summary>
        /// Produces the same text as FormatPoint; it is the one called by the GL2 branches of the
        /// command helpers.
        /// </summary>
        private string FormatPointGL2(Point point)
        {
            var plotterPoint = this.plotter.TranslatePoint(point);
            var x = Convert.ToInt32(plotterPoint.X);
            var y = Convert.ToInt32(plotterPoint.Y);
            return string.Format("{0},{1}", x, y);
        }
    }
}
