/*
 * Hosts a WPF view of a PatternDesign, exposing its display settings as dependency properties for
 * bindings and styles to read. Zooming goes through ZoomTransform: ZoomAt builds a new transform
 * and assigns it. The change callback then recomputes the node and notch radii from the new scale.
 * Visibility flags for nodes, grading rules, notches and grading are plain switches with no logic
 * in this class.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Seldevik.Geometries;
using Seldevik.PGM.Models;

namespace Seldevik.PGM.Controls
{
	public partial class PatternDesignView : UserControl
	{
		public static readonly DependencyProperty DesignProperty = DependencyProperty.Register
		(
			"Design", typeof(PatternDesign), typeof(PatternDesignView),
			new FrameworkPropertyMetadata(null)
		);

		/// <summary>
		/// Defaults to the identity transform; the changed callback does not run for this default,
		/// so the radius properties keep their own defaults until ZoomTransform is first assigned a
		/// different value.
		/// </summary>
		public static readonly DependencyProperty ZoomTransformProperty = DependencyProperty.Register
		(
			"ZoomTransform", typeof(Transform), typeof(PatternDesignView),
			new FrameworkPropertyMetadata(Transform.Identity, ZoomTransformProperty_Changed)
		);

		public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register
		(
			"StrokeThickness", typeof(double), typeof(PatternDesignView),
			new FrameworkPropertyMetadata(0.0)
		);

		/// <summary>
		/// Starts at 0.0 and is rewritten by OnZoomTransformChanged on every zoom change.
		/// </summary>
		public static readonly DependencyProperty NodeRadiusProperty = DependencyProperty.Register
		(
			"NodeRadius", typeof(double), typeof(PatternDesignView),
			new FrameworkPropertyMetadata(0.0)
		);

		public static readonly DependencyProperty NotchRadiusProperty = DependencyProperty.Register
		(
			"NotchRadius", typeof(double), typeof(PatternDesignView),
			new FrameworkPropertyMetadata(0.0)
		);

		public static readonly DependencyProperty IsNodeVisibleProperty = DependencyProperty.Register
		(
			"IsNodeVisible", typeof(bool), typeof(PatternDesignView),
			new FrameworkPropertyMetadata(true)
		);

		public static readonly DependencyProperty IsGRuleVisibleProperty = DependencyProperty.Register
		(
			"IsGRuleVisible", typeof(bool), typeof(PatternDesignView),
			new FrameworkPropertyMetadata(true)
		);

		/// <summary>
		/// Unlike the other visibility flags, notches start hidden.
		/// </summary>
		public static readonly DependencyProperty IsNotchVisibleProperty = DependencyProperty.Register
		(
			"IsNotchVisible", typeof(bool), typeof(PatternDesignView),
			new FrameworkPropertyMetadata(false)
		);

		public static readonly DependencyProperty IsGradingVisibleProperty = DependencyProperty.Register
		(
			"IsGradingVisible", typeof(bool), typeof(PatternDesignView),
			new FrameworkPropertyMetadata(true)
		);

		public PatternDesignView()
		{
			InitializeComponent();
		}

		public PatternDesign Design
		{
			get
			{
				return (PatternDesign)GetValue(DesignProperty);
			}
			set
			{
				SetValue(DesignProperty, value);
			}
		}

		/// <summary>
		/// Static trampoline required by the dependency property system; it forwards the old and
		/// new transforms to the instance handler.
		/// </summary>
		private static void ZoomTransformProperty_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((PatternDesignView)d).OnZoomTransformChanged((Transform)e.OldValue, (Transform)e.NewValue);
		}

		private void OnZoomTransformChanged(Transform oldValue, Transform newValue)
		{
			// The larger of the two axis scales is used, so with ScaleX 2 and ScaleY 4 the divisor
			// is 4.
			TransformDecomposite transformDecomposite = new TransformDecomposite(newValue);
			double scale = Math.Max(transformDecomposite.ScaleX, transformDecomposite.ScaleY);
			// With a scale of 3 this gives 2 model units, which spans 6 units once the zoom scale
			// is applied to it; a scale of 0 would make it infinite.
			NodeRadius = 6.0 / scale;
			NotchRadius = 6.0 / scale;
			StrokeThickness = 0.0 / scale;
		}

		public Transform ZoomTransform
		{
			get
			{
				return (Transform)GetValue(ZoomTransformProperty);
			}
			set
			{
				SetValue(ZoomTransformProperty, value);
			}
		}

		/// <summary>
		/// Places the model point modelOffset at the view point viewOffset and multiplies the
		/// current scale by scaleX and scaleY. Any translation in the old transform is dropped, so
		/// only its scale carries over.
		/// </summary>
		public void ZoomAt(double scaleX, double scaleY, Point modelOffset, Point viewOffset)
		{
			TransformGroup transformGroup = new TransformGroup();
			TransformDecomposite transformDecomposite = new TransformDecomposite(ZoomTransform);
			// Example with current scale 2, factor 1.5, modelOffset (10,20) and viewOffset
			// (100,50): the point (12,20) becomes (2,0), then (6,0), then (106,50).
			transformGroup.Children.Add(new TranslateTransform(-modelOffset.X, -modelOffset.Y));
			transformGroup.Children.Add(new ScaleTransform
			(
				transformDecomposite.ScaleX * scaleX,
				transformDecomposite.ScaleY * scaleY
			));
			transformGroup.Children.Add(new TranslateTransform(viewOffset.X, viewOffset.Y));
			// Assigning the property fires ZoomTransformProperty_Changed, which updates the radii
			// for the new scale.
			ZoomTransform = transformGroup;
		}

		public double StrokeThickness
		{
			get
			{
				return (double)GetValue(StrokeThicknessProperty);
			}
			set
			{
				SetValue(StrokeThicknessProperty, value);
			}
		}

		public double NodeRadius
		{
			get
			{
				return (double)GetValue(NodeRadiusProperty);
			}
			set
			{
				SetValue(NodeRadiusProperty, value);
			}
		}

		public double NotchRadius
		{
			get
			{
				return (double)GetValue(NotchRadiusProperty);
			}
			set
			{
				SetValue(NotchRadiusProperty, value);
			}
		}

		public bool IsNodeVisible
		{
			get
			{
				return (bool)GetValue(IsNodeVisibleProperty);
			}
			set
			{
				SetValue(IsNodeVisibleProperty, value);
			}
		}

		public bool IsGRuleVisible
		{
			get
			{
				return (bool)GetValue(IsGRuleVisibleProperty);
			}
			set
			{
				SetValue(IsGRuleVisibleProperty, value);
			}
		}

		public bool IsNotchVisible
		{
			get
			{
				return (bool)GetValue(IsNotchVisibleProperty);
			}
			set
			{
				SetValue(IsNotchVisibleProperty, value);
			}
		}

		public bool IsGradingVisible
		{
			get
			{
				return (bool)GetValue(IsGradingVisibleProperty);
			}
			set
			{
				SetValue(IsGradingVisibleProperty, value);
			}
		}
	}
}
