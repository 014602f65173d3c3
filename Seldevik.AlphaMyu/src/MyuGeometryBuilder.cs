/*
 * Turns pattern-part drawing data into WPF Geometry objects: lines, arrows, ellipses and whole
 * placed part positions. A line is split at each start point into runs, and the Type of a run's
 * first point picks a polyline, a three-point circular arc or a chain of cubic Béziers. A closed
 * three-point line becomes a full circle. The MyuPos overload gathers every mark on the position's
 * parent part, choosing fabric-specific grain edges, notch endpoints and seams by matching
 * pos.FabricID against the part's fabric list, and then places the result with mirror, rotate,
 * translate and Y-flip transforms. Arc figures rest on a circle-center routine that tries point
 * orderings until one avoids zero or vertical chord slopes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Seldevik.AlphaMyu
{
    /// <summary>
    /// Stateless helpers. Every public entry point returns a new Geometry, but notch lines of the
    /// model are edited in place by the MyuPos overload.
    /// </summary>
    public static class MyuGeometryBuilder
    {
        /// <summary>
        /// Builds the geometry for one line. A lone three-point line whose first point has Type 2
        /// becomes a circle or arc. Anything else with two or more points is split into runs and
        /// drawn figure by figure.
        /// </summary>
        public static Geometry GetGeometry(MyuLine line)
        {
            // A Type 2 line with exactly three points is handled here directly rather than through
            // the run splitting below.
            if (line.Points.First().Type == 2 && line.Points.Count == 3)
            {
                var p1 = line.Points[0].Location;
                var p3 = line.Points[1].Location;
                var p6 = line.Points[2].Location;

                // When the third point repeats the first, the shape is a full circle with the
                // first and second points as ends of a diameter. For example (0,0),(4,0),(0,0)
                // gives center (2,0) and radius 2.
                if (p6 == p1)
                {
                    var p2 = new Point((p1.X + p3.X) / 2, (p1.Y + p3.Y) / 2);
                    var r = Dis(p1, p2);

                    return new EllipseGeometry(p2, r, r);
                }

                // The three points are distinct, so an open arc is drawn from the first point
                // through the second to the third.
                return Make_Rectangle(p1, p3, p6);
            }

            // Each run from Make_Divide becomes one PathFigure. Runs whose first point has a Type
            // other than 1, 2 or 3 add nothing.
            if (line.Points.Count > 1)
            {
                var pathGeometry = new PathGeometry();
                foreach (var figs in Make_Divides(Make_Divide(line).ToList()))
                    pathGeometry.Figures.Add(figs);

                return pathGeometry;
            }

            // Lines with fewer than two points yield an empty geometry.
            return new PathGeometry();
        }

        /// <summary>
        /// Lazily maps each run to a figure by its first point's Type: 1 gives a polyline, 2 gives
        /// a three-point arc, 3 gives cubic Béziers. Any other Type is skipped.
        /// </summary>
        static IEnumerable<PathFigure> Make_Divides(List<MyuLine> list)
        {
            foreach (var line in list)
            {
                if (line.Points.First().Type == 1)
                    yield return Make_Divide2(line);
                else if (line.Points.First().Type == 2)
                    yield return Make_Rectangle(line);
                else if (line.Points.First().Type == 3)
                    yield return Make_Divide5(line);
            }
        }

        /// <summary>
        /// Uses only the first three points as start, through-point and end of an arc.
        /// </summary>
        static PathFigure Make_Rectangle(MyuLine line)
        {
            var p0 = line.Points[0].Location;
            var p1 = line.Points[1].Location;
            var p2 = line.Points[2].Location;

            return Make_Figure(p0, p1, p2);
        }

        /// <summary>
        /// Splits a line into runs at every MyuStartPoint. A start point inside the line closes the
        /// current run and also opens the next one, so neighbouring runs share it. For example
        /// S0,a,b,S1,c gives [S0,a,b,S1] and [S1,c].
        /// </summary>
        static IEnumerable<MyuLine> Make_Divide(MyuLine line)
        {
            var divided = new MyuLine();
            var isFirst = true;
            foreach (var point in line.Points)
            {
                // The first point is kept only when it is a MyuStartPoint. Otherwise it is dropped
                // and the first run begins with the second point.
                if (isFirst)
                {
                    if (point is MyuStartPoint)
                        divided.Points.Add(point);

                    isFirst = false;
                    continue;
                }

                // The start point ends the current run here and is added to the new run just
                // below.
                if (point is MyuStartPoint)
                {
                    divided.Points.Add(point);
                    yield return divided;

                    divided = new MyuLine();
                }

                divided.Points.Add(point);
            }

            // Only the trailing run is filtered, so a leftover single point is not yielded.
            if (divided.Points.Count > 1)
                yield return divided;
        }

        /// <summary>
        /// Draws an arrowhead at StartPoint whose barbs are Length long and open by Angle degrees
        /// to each side of the shaft, which runs toward EndPoint.
        /// </summary>
        public static Geometry GetGeometry(MyuArrow arrow)
        {
            // The shaft direction is made a unit vector so that Length alone sets the barb size.
            var v = arrow.EndPoint - arrow.StartPoint;
            v.Normalize();

            // For example, start (0,0), end (10,0), Length 5 and Angle 30 give c=(5,0),
            // point11=(4.33,-2.5) and point12=(4.33,2.5).
            var d = v * arrow.Length;
            var c = d + arrow.StartPoint;

            // Both barb tips are c rotated about the tip, in opposite directions.
            var rotatel = new RotateTransform(-(arrow.Angle), arrow.StartPoint.X, arrow.StartPoint.Y);
            var point11 = rotatel.Transform(c);

            var rotatel2 = new RotateTransform(arrow.Angle, arrow.StartPoint.X, arrow.StartPoint.Y);
            var point12 = rotatel2.Transform(c);

            var pathGeometry = new PathGeometry();

            // Type 1 adds the second barb for an open V. Type 2 joins the two tips. Type 3 does
            // both, giving a closed triangle.
            if (arrow.Type == 1)
            {
                pathGeometry.AddGeometry(new LineGeometry(point12, arrow.StartPoint));
            }
            else if (arrow.Type == 2)
            {
                pathGeometry.AddGeometry(new LineGeometry(point12, point11));
            }
            else if (arrow.Type == 3)
            {
                pathGeometry.AddGeometry(new LineGeometry(point12, arrow.StartPoint));
                pathGeometry.AddGeometry(new LineGeometry(point12, point11));
            }

            // The barb from point11 to the tip is drawn for every Type.
            pathGeometry.AddGeometry(new LineGeometry(point11, arrow.StartPoint));
            return pathGeometry;
        }

        /// <summary>
        /// Location is the center, and Width and Height are full diameters, so they are halved into
        /// radii.
        /// </summary>
        public static Geometry GetGeometry(MyuEllipse ellipse)
        {
            return new EllipseGeometry(ellipse.Location, ellipse.Width / 2, ellipse.Height / 2);
        }

        /// <summary>
        /// Collects all marks of the position's parent part into one group, in part coordinates,
        /// and then places the group for this position.
        /// </summary>
        public static Geometry GetGeometry(MyuPos pos)
        {
            var geometryGroup = new GeometryGroup();
            foreach (var line in pos.ParentPart.Lines)
            {
                geometryGroup.Children.Add(GetGeometry(line));
            }
            foreach (var button in pos.ParentPart.Buttons)
                foreach (var uniButton in button.UniButtons)
                {
                    foreach (var line in uniButton.Lines)
                        geometryGroup.Children.Add(GetGeometry(line));

                    foreach (var ellipse in uniButton.Ellipses)
                        geometryGroup.Children.Add(GetGeometry(ellipse));
                }
            // For fit-seam grains, the position of the matching fabric in FabricInfos selects the
            // grain edge endpoints. Other grains draw their own lines.
            foreach (var grain in pos.ParentPart.Grains)
            {
                if (grain.IsFitSeam)
                {
                    // Counts fabrics up to the one whose NameID equals pos.FabricID. With no
                    // match, index ends equal to the fabric count.
                    var index = 0;
                    foreach (var fab in pos.ParentPart.FabricInfos)
                    {
                        if (fab.NameID == pos.FabricID)
                            break;

                        index += 1;
                    }
                    // The edge lines borrow the id, color and style of the grain's first line.
                    // When Edgepnts3 holds points, a second edge from Edgepnts3/Edgepnts4 is
                    // added.
                    if (index < grain.Edgepnts1.Count)
                    {
                        var line = grain.Lines[0];
                        if (grain.Edgepnts3.Count == 0)
                        {
                            var item = Make_Divide(grain.Edgepnts1[index], grain.Edgepnts2[index], line);
                            geometryGroup.Children.Add(GetGeometry(item));
                        }
                        else
                        {
                            var item = Make_Divide(grain.Edgepnts1[index], grain.Edgepnts2[index], line);
                            geometryGroup.Children.Add(GetGeometry(item));

                            var item2 = Make_Divide(grain.Edgepnts3[index], grain.Edgepnts4[index], line);
                            geometryGroup.Children.Add(GetGeometry(item2));
                        }
                    }
                }
                else
                    foreach (var line in grain.Lines)
                        geometryGroup.Children.Add(GetGeometry(line));

                // Grain arrows are drawn in both branches.
                foreach (var arrow in grain.Arrows)
                    geometryGroup.Children.Add(GetGeometry(arrow));
            }

            foreach (var con in pos.ParentPart.Contractions)
            {
                foreach (var line in con.Lines)
                    geometryGroup.Children.Add(GetGeometry(line));
                foreach (var arrow in con.Arrows)
                    geometryGroup.Children.Add(GetGeometry(arrow));
            }
            foreach (var exe in pos.ParentPart.Extends)
            {
                foreach (var line in exe.Lines)
                    geometryGroup.Children.Add(GetGeometry(line));
                foreach (var arrow in exe.Arrows)
                    geometryGroup.Children.Add(GetGeometry(arrow));
            }
            foreach (var ger in pos.ParentPart.Gathers)
                foreach (var line in ger.Lines)
                    geometryGroup.Children.Add(GetGeometry(line));

            foreach (var cross in pos.ParentPart.CrossMarks)
                foreach (var line in cross.Lines)
                    geometryGroup.Children.Add(GetGeometry(line));

            foreach (var head in pos.ParentPart.ArrowHeads)
            {
                foreach (var item in head.Lines)
                    geometryGroup.Children.Add(GetGeometry(item));

                foreach (var item in head.Arrows)
                    geometryGroup.Children.Add(GetGeometry(item));
            }
            foreach (var bust in pos.ParentPart.Bustpoints)
                foreach (var line in bust.Lines)
                    geometryGroup.Children.Add(GetGeometry(line));

            foreach (var padding in pos.ParentPart.Paddings)
                foreach (var line in padding.Lines)
                    geometryGroup.Children.Add(GetGeometry(line));

            foreach (var hanging in pos.ParentPart.HangingHoles)
                foreach (var line in hanging.Lines)
                    geometryGroup.Children.Add(GetGeometry(line));

            foreach (var drill in pos.ParentPart.Drills)
                foreach (var line in drill.Lines)
                    geometryGroup.Children.Add(GetGeometry(line));

            // Only the first MyuLine shape of each notch gets its end point moved to the
            // fabric-specific endpoint. The check flag is cleared even when the fabric index is
            // out of range.
            foreach (var notch in pos.ParentPart.Notches)
            {
                var check = true;
                foreach (var shapo in notch.Shapes)
                {
                    if (shapo is MyuLine)
                    {
                        // The points are added to the notch's own line object, so the change stays
                        // in the part data after this call.
                        if (check && notch.Endpnts.Count != 0)
                        {
                            check = false;
                            var i = 0;
                            foreach (var fab in pos.ParentPart.FabricInfos)
                            {
                                if (fab.NameID == pos.FabricID)
                                    break;
                                i += 1;
                            }
                            if (i < notch.Endpnts.Count)
                            {
                                var pp = new MyuPoint
                                {
                                    Num = 0,
                                    Type = 0,
                                    X = notch.Endpnts[i].X,
                                    Y = notch.Endpnts[i].Y,
                                };
                                ((IList)(shapo as MyuLine).Points).RemoveLast();
                                (shapo as MyuLine).Points.Add(pp);
                            }
                        }
                        geometryGroup.Children.Add(GetGeometry(shapo as MyuLine));
                    }
                    else if (shapo is MyuEllipse)
                        geometryGroup.Children.Add(GetGeometry(shapo as MyuEllipse));
                }
            }
            foreach (var sti in pos.ParentPart.Stitchses)
                foreach (var line in sti.Lines)
                    geometryGroup.Children.Add(GetGeometry(line));

            // fabId stays 0 when no fabric matches, so seams whose FabricNameId is 0 are drawn in
            // that case.
            var fabId = 0;
            foreach (var fabinfo in pos.ParentPart.FabricInfos)
                if (fabinfo.NameID == pos.FabricID)
                    fabId = fabinfo.NameID;

            foreach (var seam in pos.ParentPart.Seams)
                if (fabId == seam.FabricNameId)
                {
                    foreach (var pp in seam.SeamCorners)
                    {
                        // The foreach casts each shape to MyuLine, so every corner and seam-notch
                        // shape here must be a MyuLine.
                        foreach (MyuLine line in pp.Shapes)
                            geometryGroup.Children.Add(GetGeometry(line));

                        foreach (MyuLine line in pp.SeamNotchesFig0.Shapes)
                            geometryGroup.Children.Add(GetGeometry(line));

                        foreach (MyuLine line in pp.SeamNotchesFig1.Shapes)
                            geometryGroup.Children.Add(GetGeometry(line));
                    }
                    foreach (var width in seam.SeamWidths)
                    {
                        foreach (var line in width.Lines)
                            geometryGroup.Children.Add(GetGeometry(line));
                    }
                }

            foreach (var sew in pos.ParentPart.Sews)
                foreach (var sew2 in sew.SewLines)
                    foreach (var line in sew2.Lines)
                        geometryGroup.Children.Add(GetGeometry(line));

            foreach (var link in pos.ParentPart.LinkMarks)
                foreach (var line in link.Lines)
                    geometryGroup.Children.Add(GetGeometry(line));

            // 位置調整5
            var axis = new PositionAxis(pos.X0, pos.Y0, pos.X1, pos.Y1, pos.X2, pos.Y2);
            // Signed rotation in degrees from the +X axis to the position's axis from point0 to
            // point1.
            var angle = Vector.AngleBetween(new Vector(1, 0), axis.point1 - axis.point0);

            // TransformGroup applies its children in order: optional back-side mirror, rotation,
            // translation and then the Y flip.
            var trans5Group = new TransformGroup();

            // 裏面配置
            if (pos.IsMirrored)
                trans5Group.Children.Add(new ScaleTransform(-1, 1, pos.ParentPart.X, pos.ParentPart.Y));

            // The rotation pivots on the part origin, so the origin stays fixed until the
            // translation.
            var trans5Rotate = new RotateTransform(angle, pos.ParentPart.X, pos.ParentPart.Y);
            // Moves the part origin onto (X0,Y0). For example, origin (10,20) and X0,Y0 (100,50)
            // shift by (90,30) before the flip sends it to (100,-50).
            var trans5Move = new TranslateTransform(-pos.ParentPart.X + pos.X0, -pos.ParentPart.Y + pos.Y0);
            trans5Group.Children.Add(trans5Rotate);
            trans5Group.Children.Add(trans5Move);

            // Negates Y about the coordinate origin after placement.
            trans5Group.Children.Add(new ScaleTransform(1, -1));

            // Adds a reflected copy of everything collected so far across the part's mirror line,
            // in part coordinates, so the trans5 placement applies to both copies.
            if (pos.ParentPart.isSetMirror)
            {
                var mirrors = new Point(pos.ParentPart.mirrorX1, pos.ParentPart.mirrorY1);
                var mirrore = new Point(pos.ParentPart.mirrorX2, pos.ParentPart.mirrorY2);
                var mirvec = mirrore - mirrors;
                var mircen = Make_Half(mirrors, mirrore);
                // Reflection across a line is a flip across the vertical followed by a rotation of
                // twice the line's angle from vertical. An axis from (0,0) to (10,0) gives -90
                // doubled to -180, which turns the flip into a flip across the horizontal.
                var mirang = Vector.AngleBetween(new Vector(0, 1), mirvec) * 2;
                var mirgrp = new TransformGroup();

                mirgrp.Children.Add(new ScaleTransform(-1, 1, mircen.X, mircen.Y));
                mirgrp.Children.Add(new RotateTransform(mirang, mircen.X, mircen.Y));

                // The copy is taken before fg joins the group, so the group never contains itself.
                var fg = new PathGeometry();
                fg.AddGeometry(geometryGroup);
                fg.Transform = mirgrp;
                geometryGroup.Children.Add(fg);
            }

            // Set last so that placement covers the mirrored copy as well.
            geometryGroup.Transform = trans5Group;

            return geometryGroup;
        }

        /// <summary>
        /// Straight stroked segments from the first point through each following point in order.
        /// </summary>
        private static PathFigure Make_Divide2(MyuLine line)
        {
            var i = 1;
            var figure = new PathFigure();
            figure.StartPoint = line.Points.First().Location;

            while (i < line.Points.Count)
            {
                figure.Segments.Add(new LineSegment(line.Points[i].Location, true));
                i += 1;
            }

            return figure;
        }

        /// <summary>
        /// Each Bézier consumes three points after the start: two control points and an end point.
        /// The point count must therefore be 1 plus a multiple of 3. For example, 7 points give two
        /// curves, at i=1 and i=4.
        /// </summary>
        static PathFigure Make_Divide5(MyuLine line)
        {
            var i = 1;
            var figure = new PathFigure();
            figure.StartPoint = line.Points.First().Location;

            // Stops once i passes the last point. With a count that does not fit, the i+1 or i+2
            // index runs past the end of the list.
            while (i < line.Points.Count)
            {
                var p0 = line.Points[i].Location;
                var p1 = line.Points[i + 1].Location;
                var p2 = line.Points[i + 2].Location;

                figure.Segments.Add(new BezierSegment(p0, p1, p2, true));
                i += 3;
            }

            return figure;
        }

        /// <summary>
        /// Builds a two-point line from p1 to p3 with the style of the given line. Its start point
        /// has Type 1, so Make_Divides draws it as a straight segment.
        /// </summary>
        static MyuLine Make_Divide(Point p1, Point p3, MyuLine line)
        {
            return new MyuLine
            {
                Id = line.Id,

                LineColor = line.LineColor,
                LineStyle = line.LineStyle,
                Points =
                 {
                     new MyuStartPoint
                     {
                         Color = line.LineColor,
                         Num = 0,
                         Style = line.LineStyle,
                         Type = 1,
                         Width = 1,

                         X = p1.X,
                         Y = p1.Y
                     },
                     new MyuPoint
                     {
                         Num = 0,
                         Type = 0,
                         X = p3.X,
                         Y = p3.Y
                     }
                 }
            };
        }
        /// <summary>
        /// Same two-point Type 1 line, but with color and style 0 and no id.
        /// </summary>
        static MyuLine Make_Divide(Point point1, Point point2)
        {
            var p1 = new MyuStartPoint
            {
                Color = 0,
                Num = 0,
                Style = 0,
                Type = 1,
                Width = 1,
                X = point1.X,
                Y = point1.Y,
            };
            var p2 = new MyuPoint
            {
                Num = 0,
                Type = 0,
                X = point2.X,
                Y = point2.Y,
            };

            return new MyuLine
            {
                LineColor = 0,
                LineStyle = 0,
                Points =
                 {
                     p1,
                     p2,
                 }
            };
        }
        /// <summary>
        /// Wraps a single three-point arc figure in its own PathGeometry.
        /// </summary>
        static Geometry Make_Rectangle(Point p1, Point p2, Point p3)
        {
            return new PathGeometry
            {
                Figures =
                {
                    Make_Figure(p1, p2, p3)
                }
            };
        }
        /// <summary>
        /// Draws the arc of the circle through the three points, from point1 to point3 and passing
        /// point2.
        /// </summary>
        static PathFigure Make_Figure(Point point1, Point point2, Point point3)
        {
            var p1 = new Point(point1.X, point1.Y);
            var p2 = new Point(point2.X, point2.Y);
            var p3 = new Point(point3.X, point3.Y);
            var center = default(Point);

            // Tries orderings until Collorsion accepts one, so Make_Temp never divides by a zero
            // or near-vertical slope. If every ordering is rejected, the center stays at (0,0).
            if (!Collorsion(p1, p2, p3))
                center = Make_Temp(p1, p2, p3);
            else if (!Collorsion(p1, p3, p2))
                center = Make_Temp(p1, p3, p2);
            else if (!Collorsion(p2, p1, p3))
                center = Make_Temp(p2, p1, p3);
            else if (!Collorsion(p2, p3, p1))
                center = Make_Temp(p2, p3, p1);
            else if (!Collorsion(p3, p2, p1))
                center = Make_Temp(p3, p2, p1);
            else if (!Collorsion(p3, p1, p2))
                center = Make_Temp(p3, p1, p2);

            // For example, (0,0),(1,1),(2,0) gives center (1,0) and r=1.
            var r = (point1 - center).Length;
            // The angle at point2 is an inscribed angle θ. The arc through point2 spans 360-2θ
            // degrees, so it is the large arc when θ is at most 90.
            var isLargeArc = Math.Abs(Vector.AngleBetween(point2 - point1, point2 - point3)) <= 90;

            // The sign of this cross product tells which side of the chord point1 to point3 point2
            // lies on. The example above gives 2, so the sweep is Counterclockwise.
            var temp0 = (point2.X - point1.X) * (point1.Y - point3.Y) - (point2.Y - point1.Y) * (point1.X - point3.X);

            var figure = new PathFigure();
            figure.StartPoint = point1;

            if (temp0 >= 0)
                figure.Segments.Add(new ArcSegment(point3, new Size(r, r), 0, isLargeArc, SweepDirection.Counterclockwise, true));
            else
                figure.Segments.Add(new ArcSegment(point3, new Size(r, r), 0, isLargeArc, SweepDirection.Clockwise, true));

            return figure;
        }

        /// <summary>
        /// Returns false when this ordering suits Make_Temp's slope formula, and true when a chord
        /// slope would be zero or near-infinite.
        /// </summary>
        static bool Collorsion(Point thePoint1, Point thePoint2, Point thePoint3)
        {
            double temp1, temp2, temp3, temp4;
            temp1 = thePoint2.Y - thePoint1.Y;
            temp2 = thePoint2.X - thePoint1.X;
            temp3 = thePoint3.Y - thePoint2.Y;
            temp4 = thePoint3.X - thePoint2.X;

            // A vertical first chord with a horizontal second chord is accepted, because Make_Temp
            // handles it without slopes.
            if (Math.Abs(temp2) <= 0.0001 && Math.Abs(temp3) <= 0.0001)
                return false;

            // Horizontal chords are rejected only on exact zero, whereas the X checks below use a
            // 0.0001 tolerance.
            if (Math.Abs(temp1) <= 0)
                return true;

            if (Math.Abs(temp3) <= 0)
                return true;

            // Near-vertical chords are rejected because their slope would blow up.
            if (Math.Abs(temp2) <= 0.0001)
                return true;

            if (Math.Abs(temp4) <= 0.0001)
                return true;

            return false;
        }
        /// <summary>
        /// Circumcenter of three points, found by intersecting the perpendicular bisectors of
        /// chords p1p2 and p2p3.
        /// </summary>
        static Point Make_Temp(Point p1, Point p2, Point p3)
        {
            double temp1, temp2, temp3, temp4;

            //結果格納用
            Point result = default(Point);

            temp1 = p2.Y - p1.Y;
            temp2 = p2.X - p1.X;
            temp3 = p3.Y - p2.Y;
            temp4 = p3.X - p2.X;

            // With a right angle at p2, the center is the midpoint of p1 and p3, taking X from
            // p2/p3 and Y from p1/p2.
            if (Math.Abs(temp2) <= 0.0001 && Math.Abs(temp3) <= 0.0001)
            {
                result.X = 0.5 * (p2.X + p3.X);
                result.Y = 0.5 * (p1.Y + p2.Y);
                return result;
            }

            var slope1 = temp1 / temp2;
            var slope2 = temp3 / temp4;

            // Near-equal slopes mean the points are almost collinear and no center exists, so
            // (0,0) is returned.
            if (Math.Abs(slope1 - slope2) <= 0.0001)
                return new Point(.0, .0);

            // For example, p1=(0,0), p2=(1,1), p3=(2,0) give slopes 1 and -1, and X = (0 - 1 -
            // 3)/(-4) = 1.
            result.X = (slope1 * slope2 * (p1.Y - p3.Y) + slope2 * (p1.X + p2.X) - slope1 * (p2.X + p3.X)) / (2 * (slope2 - slope1));
            // Y is read off the perpendicular bisector of p1p2: -(1-0.5)/1 + 0.5 = 0, so the
            // center is (1,0).
            result.Y = -1 * (result.X - (p1.X + p2.X) / 2) / slope1 + (p1.Y + p2.Y) / 2;
            return result;
        }

        /// <summary>
        /// Euclidean distance between the two points.
        /// </summary>
        static double Dis(Point p1, Point p2)
        {
            var pvector = p1 - p2;
            return pvector.Length;
        }

        /// <summary>
        /// Midpoint of the two points. It is used as the pivot for the mirror transform.
        /// </summary>
        static Point Make_Half(Point p1, Point p2)
        {
            var res = new Point();
            res.X = (p2.X + p1.X) / 2.0;
            res.Y = (p2.Y + p1.Y) / 2.0;
            return res;
        }
    }
}
