/*
 * Groups plot lines under an integer ID and a location point. None of its properties raise change
 * notifications.
 */
using System.Collections.Generic;
using System.Windows;

namespace Seldevik.Plotting
{
				public class PlotPartForSort
				{
								public int ID
								{
												get
												{
																return this.m_ID;
												}
												set
												{
																// The equality checks in these setters only skip
																// redundant writes and have no other effect.
																bool flag = this.m_ID != value;
																if (flag)
																{
																				this.m_ID = value;
																}
												}
								}
								public Point Location
								{
												get
												{
																return this.m_Location;
												}
												set
												{
																bool flag = this.m_Location != value;
																if (flag)
																{
																				this.m_Location = value;
																}
												}
								}
								/// <summary>
								/// Never returns null: a missing or nulled list is replaced by an
								/// empty one on read. A list passed to the setter is stored by
								/// reference, not copied.
								/// </summary>
								public List<PlotLineForSort> Lines
								{
												get
												{
																bool flag = this.m_Lines == null;
																if (flag)
																{
																				this.m_Lines = new List<PlotLineForSort>();
																}
																return this.m_Lines;
												}
												set
												{
																bool flag = this.m_Lines != value;
																if (flag)
																{
																				this.m_Lines = value;
																}
												}
								}
								private int m_ID;
								private Point m_Location;
								private List<PlotLineForSort> m_Lines;
				}
}
