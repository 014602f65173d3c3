/*
 * Builds plotting data from a MyuDesign: GetSize turns the design's size grid into a PlottingSize,
 * and the two iterator methods turn sew-line and link-mark lines into PlottingPath objects,
 * dropping any that ToPlottingPath returns as null. The private helpers build bare two-point
 * MyuLine segments from a start and end Point. GetWillSetHOrigin is a fixed value mapping.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Seldevik.Plotting;

namespace Seldevik.AlphaMyu
{
    public static partial class MyuToPlotting
    {
        /// <summary>
        /// Static, so one collection is shared by every caller of this partial class rather than
        /// held per design.
        /// </summary>
        private static ObservableCollection<MyuFabricInfo> partFabricInfos = new();
        private static string partComment = "";

        public static PlottingSize GetSize( MyuDesign myuDesign )
        {
            PlottingSize plottingSize = new()
            {
                ColCount = myuDesign.Size.ColNames.Count,
                RowCount = myuDesign.Size.RowNames.Count,
            };

            // Counts size indexes in enumeration order, so SizeEnableds in each view is expected
            // to be parallel to Size.Indexes.
            int sizeNo = 0;

            foreach ( var index in myuDesign.Size.Indexes ) {
                int viewNo = 0;

                PlottingSizeIndex plottingSizeIndex = new();
                plottingSizeIndex.Col = index.col;
                plottingSizeIndex.Row = index.row;
                plottingSizeIndex.SizeValue = index.value;
                plottingSizeIndex.IsChecked = false;
                plottingSizeIndex.ColName = myuDesign.Size.ColNames[index.col].name;
                plottingSizeIndex.RowName = myuDesign.Size.RowNames[index.row].name;

                foreach ( var view in myuDesign.Views.Views ) {
                    // Only the view whose position equals currentView can set the flag, and it
                    // does so when that size is disabled there; e.g. with currentView 1 and view 1
                    // having SizeEnableds[2] false, the third size is checked.
                    if ( !view.SizeEnableds[sizeNo] && myuDesign.Views.currentView == viewNo ) {
                        plottingSizeIndex.IsChecked = true;
                    }

                    viewNo++;
                }

                sizeNo++;
                // Sizes keep the order of Size.Indexes, so a size's position in Sizes matches
                // sizeNo.
                plottingSize.Sizes.Add( plottingSizeIndex );
            }

            return plottingSize;
        }

        /// <summary>
        /// Lazily yields the first element for each key and skips later elements whose key was
        /// already seen, using the key type's default equality.
        /// </summary>
        public static IEnumerable<T0> DistinctBy<T0, T1>( this IEnumerable<T0> source, Func<T0, T1> keySelector )
        {
            HashSet<T1> seenKeys = new();
            foreach ( T0 element in source ) {
                if ( seenKeys.Add( keySelector( element ) ) ) {
                    yield return element;
                }
            }
        }

        public static IEnumerable<PlottingPath> PlottingPlattingPath(MyuSewLines myuSewLines)
        {
            // Flattens every sew line's lines into one sequence of paths.
            foreach (MyuSewLine myuSewLine in myuSewLines.SewLines) {
                foreach (MyuLine myuLine in myuSewLine.Lines) {
                    PlottingPath plottingPath = new();
                    plottingPath = ToPlottingPath(myuLine);
                    // Lines that ToPlottingPath cannot convert come back as null and are
                    // skipped rather than yielded.
                    if (plottingPath == null) {
                        continue;
                    }
                    // Each path from this method is marked as a sew line and gets false for
                    // IsPlotOut and IsView.
                    plottingPath.IsSewLine = true;
                    plottingPath.IsPlotOut = false;
                    plottingPath.IsView = false;
                    yield return plottingPath;
                }
            }
            yield break;
        }

        public static IEnumerable<PlottingPath> PlottingMarklinkpattern(MyuLinkMark myuLinkMark)
        {
            foreach (MyuLine myuLine in myuLinkMark.Lines) {
                PlottingPath plottingPath = new();
                plottingPath = ToPlottingPath(myuLine);
                if (plottingPath == null) {
                    continue;
                }
                // Unlike sew-line paths, these keep whatever flags ToPlottingPath set.
                yield return plottingPath;
            }
            yield break;
        }

        private static MyuLine makePath(Point p1, Point p2, MyuLine line)
        {
            // The start point takes color and style from the template line; Type 1 on the start
            // and Type 0 on the end separate the two points.
            MyuStartPoint myuStartPoint = new() {
                X = p1.X, Y = p1.Y,
                Color = line.LineColor,
                Num = 0,
                Style = line.LineStyle,
                Type = 1,
                Width = 0.3,
            };
            MyuPoint endPoint = new() {
                X = p2.X, Y = p2.Y,
                Num = 0,
                Type = 0,
            };

            // Id, color and style are copied from the template, so the new segment keeps the
            // original line's identity.
            return new MyuLine() {
                Points = {
                    myuStartPoint,
                    endPoint,
                },
                Id = line.Id,
                LineColor = line.LineColor,
                LineStyle = line.LineStyle,
            };
        }

        private static MyuLine CretePolygonalLine(Point p1, Point p2)
        {
            // Same two-point shape as makePath, but color and style are zero and width is 0.3.
            MyuStartPoint myuStartPoint = new() {
                X = p1.X, Y = p1.Y,
                Color = 0,
                Num = 0,
                Style = 0,
                Type = 1,
                Width = 0.3,
            };
            MyuPoint endPoint = new() {
                X = p2.X, Y = p2.Y,
                Num = 0,
                Type = 0,
            };

            return new MyuLine() {
                Points = {
                    myuStartPoint,
                    endPoint,
                },
                LineColor = 0,
                LineStyle = 0,
                LineWidth = 0.3,
            };
        }

        private static int GetWillSetHOrigin(int x)
        {
            if (x == 1) {
                return 3;
            }

            // Maps 1 to 3 and 3 to 1; any other input, including 0 or 2, gives 6.
            return (x == 3) ? 1 : 6;
        }
    }
}
