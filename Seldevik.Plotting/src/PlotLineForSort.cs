/*
 * A polyline made of segments and identified by a Guid. The copy constructor builds new segment
 * objects under a fresh Id. Length recomputes the total drawn length on every read.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace Seldevik.Plotting
{
				public class PlotLineForSort
				{
								public Guid Id
								{
												get
												{
																return this.m_Id;
												}
												set
												{
																this.m_Id = value;
												}
								}
								public PlotLineForSort()
								{
												this.Id = Guid.NewGuid();
								}
								/// <summary>
								/// The copy never shares the source's Id or its segment objects, so
								/// editing the copy leaves the source unchanged. Only EndPoint,
								/// StartPoint, LineType, PartNum and PenColor are carried into each
								/// new segment. A null line throws when its Segments is read.
								/// </summary>
								public PlotLineForSort(PlotLineForSort line)
								{
												this.Id = Guid.NewGuid();
												using (List<PlotSegForSort>.Enumerator enumerator = line.Segments.GetEnumerator())
												{
																while (enumerator.MoveNext())
																{
																				PlotSegForSort segment = enumerator.Current;
																				PlotSegForSort item = new PlotSegForSort
																				{
																								EndPoint = segment.EndPoint,
																								StartPoint = segment.StartPoint,
																								LineType = segment.LineType,
																								PartNum = segment.PartNum,
																								PenColor = segment.PenColor
																				};
																				this.Segments.Add(item);
																}
												}
								}
								/// <summary>
								/// The getter lazily creates an empty list, so it never returns
								/// null. Assigning null is therefore replaced by a fresh empty list
								/// on the next read. An assigned list is kept by reference, so
								/// later edits to it show here.
								/// </summary>
								public List<PlotSegForSort> Segments
								{
												get
												{
																bool flag = this.m_Segments == null;
																if (flag)
																{
																				this.m_Segments = new List<PlotSegForSort>();
																}
																return this.m_Segments;
												}
												set
												{
																bool flag = this.m_Segments != value;
																if (flag)
																{
																				this.m_Segments = value;
																}
												}
								}
								/// <summary>
								/// Sums the distance between each segment's start and end point.
								/// For example, segments (0,0)-(3,4) and (3,4)-(3,10) give 5 + 6 =
								/// 11, and a line with no segments gives 0.
								/// </summary>
								public double Length
								{
												get
												{
																double num = 0.0;
																using (List<PlotSegForSort>.Enumerator enumerator = this.Segments.GetEnumerator())
																{
																				while (enumerator.MoveNext())
																				{
																								PlotSegForSort plotSegForSort = enumerator.Current;
																								num += (plotSegForSort.StartPoint - plotSegForSort.EndPoint).Length;
																				}
																}
																return num;
												}
								}
								private List<PlotSegForSort> m_Segments;
								private Guid m_Id;
				}
}
