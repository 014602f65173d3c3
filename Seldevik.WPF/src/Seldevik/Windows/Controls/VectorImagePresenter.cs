/*
 * Draws a VectorImage's drawing inside a WPF element under an optional transform. Changing Source
 * or Transform triggers a re-render. OnRender sets the image's stroke thickness to offset the
 * transform's horizontal scale, then draws under that transform, clipped to the element's bounds
 * by default.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using Seldevik.Windows.Media;

namespace Seldevik.Windows.Controls
{
  public class VectorImagePresenter : FrameworkElement
  {
    /// <summary>
    /// AffectsRender on both properties means setting either one invalidates the visual, so
    /// OnRender runs again.
    /// </summary>
    public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof (VectorImage), typeof (VectorImagePresenter), new FrameworkPropertyMetadata((object) null, FrameworkPropertyMetadataOptions.AffectsRender));
    public static readonly DependencyProperty TransformProperty = DependencyProperty.Register("Transform", typeof (Transform), typeof (VectorImagePresenter), new FrameworkPropertyMetadata((object) null, FrameworkPropertyMetadataOptions.AffectsRender));

    static VectorImagePresenter()
    {
      // ClipToBounds defaults to true for this type, so a scaled or shifted drawing is cut off at
      // the element's edges.
      UIElement.ClipToBoundsProperty.OverrideMetadata(typeof (VectorImagePresenter), new PropertyMetadata((object) true));
    }

    public VectorImage Source
    {
      get => (VectorImage) this.GetValue(VectorImagePresenter.SourceProperty);
      set => this.SetValue(VectorImagePresenter.SourceProperty, (object) value);
    }

    public Transform Transform
    {
      get => (Transform) this.GetValue(VectorImagePresenter.TransformProperty);
      set => this.SetValue(VectorImagePresenter.TransformProperty, (object) value);
    }

    protected override void OnRender(DrawingContext dc)
    {
      base.OnRender(dc);
      if (DesignerProperties.GetIsInDesignMode((DependencyObject) this))
        return;
      VectorImage source = this.Source;
      if (source == null)
        return;
      Transform transform = this.Transform;
      if (transform == null)
        transform = Transform.Identity;
      // With M11 = 4 the thickness becomes 0.25, which the pushed scale brings back to about 1
      // unit. Abs keeps the thickness positive under a mirrored (negative) scale.
      this.Source.StrokeThickness = System.Math.Abs(1.0 / transform.Value.M11);
      dc.PushTransform(this.Transform);
      dc.DrawDrawing((System.Windows.Media.Drawing) this.Source.DrawingImage.Drawing);
      // Pop undoes the pushed transform so later drawing in this context is not transformed.
      dc.Pop();
    }
  }
}
