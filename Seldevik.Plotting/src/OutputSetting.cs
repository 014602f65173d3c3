/*
 * Holds plotter output settings as plain get/set values with no change notification. They cover a
 * lazily created pen mapping list, plot order and origin, full- and half-cut lengths and
 * pressures, and the segment widths of the dotted, dashed, one-point and two-point dash patterns.
 * Callers read and write the properties directly. Nothing checks ranges, so zero, negative or NaN
 * values are stored as given.
 */
using System.Collections.ObjectModel;

namespace Seldevik.Plotting
{
				public class OutputSetting
				{
								/// <summary>
								/// Has no setter, so the only way to change the mapping is to edit
								/// this collection in place. Bindings then see additions and
								/// removals through ObservableCollection's own notifications, even
								/// though this class raises none.
								/// </summary>
								public ObservableCollection<int> PenMapping
								{
												get
												{
																ObservableCollection<int> observableCollection = this.m_PenMapping;
																// On first read a new collection is stored in the
																// field and returned through the chained assignment,
																// so the getter never returns null and later reads
																// return the same instance.
																bool flag = observableCollection == null;
																if (flag)
																{
																				ObservableCollection<int> observableCollection2;
																				this.m_PenMapping = (observableCollection2 = new ObservableCollection<int>());
																				observableCollection = observableCollection2;
																}
																return observableCollection;
												}
								}
								/// <summary>
								/// Any int is accepted, including negative values; the field starts
								/// at 0.
								/// </summary>
								public int PlotOrder
								{
												get
												{
																return this.m_plotOrder;
												}
												set
												{
																this.m_plotOrder = value;
												}
								}
								/// <summary>
								/// Has no initializer, so it is null until something assigns it.
								/// </summary>
								public string PlotOrigin
								{
												get
												{
																return this.m_plotOrigin;
												}
												set
												{
																this.m_plotOrigin = value;
												}
								}
								/// <summary>
								/// The inequality check only skips a redundant write; no event or
								/// side effect follows, so this acts like a plain setter.
								/// </summary>
								public double FullCutLength
								{
												get
												{
																return this.fullCutLength;
												}
												set
												{
																// NaN never equals itself, so assigning NaN always
																// passes this check and is stored.
																bool flag = this.fullCutLength != value;
																if (flag)
																{
																				this.fullCutLength = value;
																}
												}
								}
								public double HalfCutLength
								{
												get
												{
																return this.halfCutLength;
												}
												set
												{
																bool flag = this.halfCutLength != value;
																if (flag)
																{
																				this.halfCutLength = value;
																}
												}
								}
								public double FullCutPress
								{
												get
												{
																return this.fullCutPress;
												}
												set
												{
																bool flag = this.fullCutPress != value;
																if (flag)
																{
																				this.fullCutPress = value;
																}
												}
								}
								public double HalfCutPress
								{
												get
												{
																return this.halfCutPress;
												}
												set
												{
																bool flag = this.halfCutPress != value;
																if (flag)
																{
																				this.halfCutPress = value;
																}
												}
								}
								/// <summary>
								/// The dotted pattern has two widths and the dash pattern two,
								/// while the one-point pattern below has four and the two-point
								/// pattern six. Each width is an independent value that defaults to
								/// 0.0.
								/// </summary>
								public double DottedLineWidth1
								{
												get
												{
																return this.m_DottedLineWidth1;
												}
												set
												{
																this.m_DottedLineWidth1 = value;
												}
								}
								public double DottedLineWidth2
								{
												get
												{
																return this.m_DottedLineWidth2;
												}
												set
												{
																this.m_DottedLineWidth2 = value;
												}
								}
								public double DashLineWidth1
								{
												get
												{
																return this.m_DashLineWidth1;
												}
												set
												{
																this.m_DashLineWidth1 = value;
												}
								}
								public double DashLineWidth2
								{
												get
												{
																return this.m_DashLineWidth2;
												}
												set
												{
																this.m_DashLineWidth2 = value;
												}
								}
								/// <summary>
								/// Four separate widths describe the one-point dash pattern. None
								/// of them is derived from the others or from the dashed widths
								/// above.
								/// </summary>
								public double OnePointDashWidth1
								{
												get
												{
																return this.m_OnePointDashWidth1;
												}
												set
												{
																this.m_OnePointDashWidth1 = value;
												}
								}
								public double OnePointDashWidth2
								{
												get
												{
																return this.m_OnePointDashWidth2;
												}
												set
												{
																this.m_OnePointDashWidth2 = value;
												}
								}
								public double OnePointDashWidth3
								{
												get
												{
																return this.m_OnePointDashWidth3;
												}
												set
												{
																this.m_OnePointDashWidth3 = value;
												}
								}
								public double OnePointDashWidth4
								{
												get
												{
																return this.m_OnePointDashWidth4;
												}
												set
												{
																this.m_OnePointDashWidth4 = value;
												}
								}
								/// <summary>
								/// The six TowPoint widths follow the same plain pattern as the
								/// others, with no validation or defaults beyond 0.0.
								/// </summary>
								public double TowPointDashWidth1
								{
												get
												{
																return this.m_TowPointDashWidth1;
												}
												set
												{
																this.m_TowPointDashWidth1 = value;
												}
								}
								public double TowPointDashWidth2
								{
												get
												{
																return this.m_TowPointDashWidth2;
												}
												set
												{
																this.m_TowPointDashWidth2 = value;
												}
								}
								public double TowPointDashWidth3
								{
												get
												{
																return this.m_TowPointDashWidth3;
												}
												set
												{
																this.m_TowPointDashWidth3 = value;
												}
								}
								public double TowPointDashWidth4
								{
												get
												{
																return this.m_TowPointDashWidth4;
												}
												set
												{
																this.m_TowPointDashWidth4 = value;
												}
								}
								public double TowPointDashWidth5
								{
												get
												{
																return this.m_TowPointDashWidth5;
												}
												set
												{
																this.m_TowPointDashWidth5 = value;
												}
								}
								public double TowPointDashWidth6
								{
												get
												{
																return this.m_TowPointDashWidth6;
												}
												set
												{
																this.m_TowPointDashWidth6 = value;
												}
								}
								/// <summary>
								/// Stays null until PenMapping is first read.
								/// </summary>
								private ObservableCollection<int> m_PenMapping;
								private int m_plotOrder;
								private string m_plotOrigin;
								/// <summary>
								/// The dash-pattern width fields have no initializers, so every
								/// width reads 0.0 until set.
								/// </summary>
								private double m_DottedLineWidth1;
								private double m_DottedLineWidth2;
								private double m_DashLineWidth1;
								private double m_DashLineWidth2;
								private double m_OnePointDashWidth1;
								private double m_OnePointDashWidth2;
								private double m_OnePointDashWidth3;
								private double m_OnePointDashWidth4;
								private double m_TowPointDashWidth1;
								private double m_TowPointDashWidth2;
								private double m_TowPointDashWidth3;
								private double m_TowPointDashWidth4;
								private double m_TowPointDashWidth5;
								private double m_TowPointDashWidth6;
								/// <summary>
								/// These four starting values apply until a setter replaces them.
								/// Unlike the width fields, they are not zero on a new instance.
								/// </summary>
								private double fullCutLength = 8.0;
								private double halfCutLength = 9.0;
								private double fullCutPress = 10.0;
								private double halfCutPress = 11.0;
				}
}
