/*
 * View model for one viewer page. It holds the page bounds and viewport size and builds a cached
 * TransformGroup that carries model coordinates into view coordinates. Origin and zoom setters
 * update the child transforms in place, drop the cached group and raise notifications so bindings
 * re-read ZoomTransform. ViewWidth and ViewHeight raise nothing and must be set before ZoomFit is
 * called.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Seldevik.ComponentModel;
using Seldevik.Windows;

namespace Seldevik.Plotting
{
				public class ViewerPage : ObservableObject
				{
								public string PageName
								{
												get
												{
																return this.m_PageName;
												}
												set
												{
																bool flag = this.m_PageName != value;
																if (flag)
																{
																				this.m_PageName = value;
																				base.RaisePropertyChanged("PageName");
																}
												}
								}
								public string FileName
								{
												get
												{
																return this.m_File;
												}
												set
												{
																bool flag = this.m_File != value;
																if (flag)
																{
																				this.m_File = value;
																				base.RaisePropertyChanged("FileName");
																}
												}
								}
								/// <summary>
								/// Width and Height are read from PageBounds and raise no
								/// notification of their own when it changes.
								/// </summary>
								public double Width
								{
												get
												{
																return this.PageBounds.Width;
												}
								}
								public double Height
								{
												get
												{
																return this.PageBounds.Height;
												}
								}
								/// <summary>
								/// Negating the bounds' top-left gives the shift that moves it to
								/// zero. For example, bounds starting at (-20, 5) give offsets 20
								/// and -5.
								/// </summary>
								public double XOffset
								{
												get
												{
																return -this.PageBounds.Left;
												}
								}
								public double YOffset
								{
												get
												{
																return -this.PageBounds.Top;
												}
								}
								public Rect PageBounds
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
																				base.RaisePropertyChanged("PageBounds");
																}
												}
								}
								/// <summary>
								/// Plain storage with no notification; ZoomFit and
								/// InitZoomAndOrigin read it.
								/// </summary>
								public double ViewWidth
								{
												get
												{
																return this.m_ViewWidth;
												}
												set
												{
																this.m_ViewWidth = value;
												}
								}
								public double ViewHeight
								{
												get
												{
																return this.m_ViewHeight;
												}
												set
												{
																this.m_ViewHeight = value;
												}
								}
								/// <summary>
								/// Only the cached group is dropped. The child transforms are kept
								/// and already hold their new values, so the next ZoomTransform
								/// read rebuilds around them.
								/// </summary>
								public void InvalidateZoomTransform()
								{
												this.m_ZoomTransform = null;
								}
								public Point ViewOrign
								{
												get
												{
																return this.m_ViewOrign;
												}
												set
												{
																bool flag = this.m_ViewOrign != value;
																if (flag)
																{
																				this.m_ViewOrign = value;
																				// Copies the point into the last transform of the
																				// group, so the model origin lands on this view
																				// point after rotation and scaling.
																				this.m_ViewOrigin.X = this.m_ViewOrign.X;
																				this.m_ViewOrigin.Y = this.m_ViewOrign.Y;
																				this.InvalidateZoomTransform();
																				base.RaisePropertyChanged("PageBounds");
																				base.RaisePropertyChanged("ZoomTransform");
																}
												}
								}
								public Point ModelOrign
								{
												get
												{
																return this.m_ModelOrign;
												}
												set
												{
																bool flag = this.m_ModelOrign != value;
																if (flag)
																{
																				this.m_ModelOrign = value;
																				// Stored negated so that this model point is moved
																				// to (0,0) before rotation and scaling. For example,
																				// ModelOrign (50,30) gives a translate of (-50,-30).
																				this.m_ModelTranslate.X = -this.m_ModelOrign.X;
																				this.m_ModelTranslate.Y = -this.m_ModelOrign.Y;
																				this.InvalidateZoomTransform();
																				base.RaisePropertyChanged("ModelOrign");
																				base.RaisePropertyChanged("ZoomTransform");
																}
												}
								}
								/// <summary>
								/// Children apply in order: model translate, rotate, scale, then
								/// view translate. Scaling before the model translate would also
								/// scale the offset. For example, model point (60,30) with
								/// ModelOrign (50,30), zoom 2 and ViewOrign (200,100) goes (10,0),
								/// then (20,0), then (220,100).
								/// </summary>
								public Transform ZoomTransform
								{
												get
												{
																bool flag = this.m_ZoomTransform == null;
																if (flag)
																{
																				this.m_ZoomTransform = new TransformGroup();
																				this.m_ZoomTransform.Children.Add(this.m_ModelTranslate);
																				this.m_ZoomTransform.Children.Add(this.m_ModelRotate);
																				this.m_ZoomTransform.Children.Add(this.m_ZoomScaleTransform);
																				this.m_ZoomTransform.Children.Add(this.m_ViewOrigin);
																}
																return this.m_ZoomTransform;
												}
								}
								/// <summary>
								/// The current scale is snapped to a ScaleFactor, and that factor's
								/// next larger ratio goes through the ZoomScale setter, which
								/// updates the transform and notifies.
								/// </summary>
								public void Zoomin()
								{
												ScaleFactor scaleFactor = ScaleFactor.FromDouble(this.ZoomScale);
												this.ZoomScale = scaleFactor.GetNextLarger().Ratio;
								}
								public void ZoomOut()
								{
												ScaleFactor scaleFactor = ScaleFactor.FromDouble(this.ZoomScale);
												this.ZoomScale = scaleFactor.GetNextSmaller().Ratio;
								}
								/// <summary>
								/// Leaves a 10-unit margin and returns without change when the
								/// viewport has no usable area. For example, page 200x100 in a
								/// 410x410 view gives usable space 400x400. Then 200*400 &gt;
								/// 100*400, so width limits the fit and the scale becomes 400/200 =
								/// 2.
								/// </summary>
								public void ZoomFit()
								{
												double width = this.Width;
												double height = this.Height;
												double num = Math.Max(this.ViewWidth - 10.0, 0.0);
												double num2 = Math.Max(this.ViewHeight - 10.0, 0.0);
												if (num <= 0.0 || num2 <= 0.0)
												{
																return;
												}
												// Cross-multiplying compares the page aspect ratio
												// with the viewport's without dividing by either
												// height.
												bool flag = width * num2 > height * num;
												if (flag)
												{
																this.ZoomScale = num / width;
												}
												else
												{
																this.ZoomScale = num2 / height;
												}
												// Sets the model origin to half the page width and
												// height and the view origin to the viewport centre.
												this.InitZoomAndOrigin();
								}
								/// <summary>
								/// The attribute is metadata only; the real starting value comes
								/// from m_ZoomScale's initializer.
								/// </summary>
								[DefaultValue(1.0)]
								public double ZoomScale
								{
												get
												{
																return this.m_ZoomScale;
												}
												set
												{
																bool flag = this.m_ZoomScale != value;
																if (flag)
																{
																				this.m_ZoomScale = value;
																				this.m_ZoomScaleTransform.ScaleX = this.m_ZoomScale;
																				this.m_ZoomScaleTransform.ScaleY = this.m_ZoomScale;
																				this.InvalidateZoomTransform();
																				base.RaisePropertyChanged("ZoomScale");
																				base.RaisePropertyChanged("ZoomTransform");
																				// Keeps strokes drawn inside the scaled transform
																				// about one unit wide on screen; zoom 4 gives 0.25.
																				// A scale of 0 yields positive infinity here.
																				this.ZoomedStrokeThickness = 1.0 / this.m_ZoomScale;
																}
												}
								}
								public double ZoomedStrokeThickness
								{
												get
												{
																return this.m_ZoomedStrokeThickness;
												}
												// Private, so the thickness changes only as a
												// consequence of setting ZoomScale.
												private set
												{
																bool flag = this.m_ZoomedStrokeThickness != value;
																if (flag)
																{
																				this.m_ZoomedStrokeThickness = value;
																				base.RaisePropertyChanged("ZoomedStrokeThickness");
																}
												}
								}
								private void InitZoomAndOrigin()
								{
												this.ModelOrign = new Point(this.Width / 2.0, this.Height / 2.0);
												this.ViewOrign = new Point(this.ViewWidth / 2.0, this.ViewHeight / 2.0);
								}
								private string m_PageName;
								private string m_File;
								private Rect m_Bounds;
								private double m_ViewWidth;
								private double m_ViewHeight;
								private Point m_ViewOrign;
								private Point m_ModelOrign;
								/// <summary>
								/// Null means the group must be rebuilt on the next ZoomTransform
								/// read.
								/// </summary>
								private TransformGroup m_ZoomTransform;
								/// <summary>
								/// These four child transforms are created once and mutated in
								/// place, so every rebuilt group reuses the same objects.
								/// </summary>
								private TranslateTransform m_ViewOrigin = new TranslateTransform();
								private RotateTransform m_ModelRotate = new RotateTransform();
								private TranslateTransform m_ModelTranslate = new TranslateTransform();
								private ScaleTransform m_ZoomScaleTransform = new ScaleTransform();
								private double m_ZoomScale = 1.0;
								private double m_ZoomedStrokeThickness = 1.0;
				}
}
