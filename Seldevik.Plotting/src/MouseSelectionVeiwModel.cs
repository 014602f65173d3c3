/*
 * Tracks a drag-selection rectangle and publishes it as Bounds, raising a change notification only
 * when it actually changes. MouseDown stores the anchor and clears the rectangle. Each MouseMove
 * rebuilds Bounds from that anchor to the current point, and MouseUp clears it again, so MouseDown
 * must come first.
 */
using System.Windows;
using Seldevik.ComponentModel;

namespace Seldevik.Plotting
{
				public class MouseSelectionVeiwModel : ObservableObject
				{
								public Rect Bounds
								{
												get
												{
																return this.m_Bounds;
												}
												set
												{
																bool flag = this.m_Bounds != value;
																if (flag)
																{
																				this.m_Bounds = value;
																				base.RaisePropertyChanged("Bounds");
																}
												}
								}
								private Point m_Start { get; set; }
								private Point m_End { get; set; }
								public void MouseDown(Point start)
								{
												this.m_Start = start;
												this.Bounds = Rect.Empty;
								}
								public void MouseMove(Point end)
								{
												this.m_End = end;
												// Rect(Point, Point) sorts the two corners itself,
												// so dragging left or up from the anchor still gives
												// a rectangle with positive width and height.
												this.Bounds = new Rect(this.m_Start, this.m_End);
								}
								public void MouseUp()
								{
												this.Bounds = Rect.Empty;
								}
								private Rect m_Bounds = Rect.Empty;
				}
}
