/*
 * Draws a ruler strip whose ticks and numeric labels follow a view transform, so it can sit beside
 * a zoomed or panned canvas. OnRender turns ViewTransform into a world-to-view mapping in the
 * chosen ScaleUnit, using GetViewTransform and the nested MeasureConv conversions. It inverts that
 * mapping to find which world values the control's width or height covers, then asks GetTickParam
 * for a tick step that suits the current zoom. It walks that range in fixed steps: each step gets
 * a full-length major tick with a rounded label, and shorter minor ticks fill the gaps, along the
 * axis chosen by Orientation. Every registered property is marked AffectsRender, so changing any
 * of them redraws the ruler.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Seldevik.Windows.Controls
{
    /// <summary>
    /// A ruler control.
    /// </summary>
    public class Ruler : Control
    {
        /// <summary>
        /// Result of GetTickParam: MinorCnt is the leading digit 1, 4 or 9 chosen from the zoom,
        /// and MajorLen is that digit times a power of ten; OnRender places labelled ticks 8 ×
        /// MajorLen apart and uses MinorCnt to decide the minor subdivisions.
        /// </summary>
        private struct TickParam
        {
            private Double _majorLen;
            private Int32 _minorCnt;

            public Double MajorLen
            {
                get { return _majorLen; }
                set { _majorLen = value; }
            }

            public Int32 MinorCnt
            {
                get { return _minorCnt; }
                set { _minorCnt = value; }
            }
        }

        /// <summary>
        /// Converts lengths between device-independent pixels and ruler units, treating one pixel
        /// as 1/96 inch as WPF does.
        /// </summary>
        private static class MeasureConv
        {
            /// <summary>
            /// 25.4 mm per inch divided by 96 pixels per inch; PxPerMm below is its reciprocal.
            /// </summary>
            private const Double MmPerPx = 0.26458333333333334;

            private const Double PxPerMm = 3.7795275590551185;

            public static Double PxToMm(Double value)
            {
                return value * MmPerPx;
            }

            public static Double MmToPx(Double value)
            {
                return value * PxPerMm;
            }

            /// <summary>
            /// Converts element by element into a new array of the same length.
            /// </summary>
            public static Double[] MmToPx(Double[] values)
            {
                var result = new Double[values.Length];
                for (var i = 0; i < values.Length; i++)
                {
                    result[i] = MmToPx(values[i]);
                }
                return result;
            }

            /// <summary>
            /// Position and size are scaled by the same factor, with no offset added.
            /// </summary>
            public static Rect MmToPx(Rect value)
            {
                return new Rect(
                    MmToPx(value.X),
                    MmToPx(value.Y),
                    MmToPx(value.Width),
                    MmToPx(value.Height)
                    );
            }

            public static Point PxToMm(Point value)
            {
                return new Point(
                    PxToMm(value.X),
                    PxToMm(value.Y)
                    );
            }

            public static Point MmToPx(Point value)
            {
                return new Point(
                    MmToPx(value.X),
                    MmToPx(value.Y)
                    );
            }

            public static Size PxToMm(Size value)
            {
                return new Size(
                    PxToMm(value.Width),
                    PxToMm(value.Height)
                    );
            }

            public static Size MmToPx(Size value)
            {
                return new Size(
                    MmToPx(value.Width),
                    MmToPx(value.Height)
                    );
            }

            public static Double PxToInch(Double value)
            {
                return value / 96;
            }

            public static Double InchToPx(Double value)
            {
                return value * 96;
            }

            /// <summary>
            /// Centimetres go through millimetres, so 1 cm becomes 10 mm, about 37.8 px; PX and any
            /// unmatched unit pass through unchanged.
            /// </summary>
            public static Double UnitToPx(Double value, RulerUnit unit)
            {
                switch (unit)
                {
                    case RulerUnit.MM: return MmToPx(value);
                    case RulerUnit.CM: return MmToPx(value * 10);
                    case RulerUnit.Inch: return InchToPx(value);
                    case RulerUnit.PX:
                    default: return value;
                }
            }

            /// <summary>
            /// Inverse of UnitToPx: for example 96 px gives 25.4 mm, 2.54 cm or 1 inch.
            /// </summary>
            public static Double PxToUnit(Double value, RulerUnit unit)
            {
                switch (unit)
                {
                    case RulerUnit.MM: return PxToMm(value);
                    case RulerUnit.CM: return PxToMm(value) / 10;
                    case RulerUnit.Inch: return PxToInch(value);
                    case RulerUnit.PX:
                    default: return value;
                }
            }
        }

        /// <summary>
        /// Defaults to 2.0; AffectsRender makes a new value invalidate the rendering.
        /// </summary>
        public static readonly DependencyProperty ZoomScaleProperty = DependencyProperty.Register(
            "ZoomScale", typeof (Double), typeof (Ruler),
            new FrameworkPropertyMetadata(2.0, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// This and the other properties declared without an initializer are registered in the
        /// static constructor.
        /// </summary>
        public static readonly DependencyProperty ViewOrignProperty;

        public static readonly DependencyProperty WorldOrignProperty;

        public static readonly DependencyProperty OrientationProperty;

        private static DependencyProperty ScaleUnitProperty;

        /// <summary>
        /// Gap in pixels between a major tick and its label along the ruler.
        /// </summary>
        private const Double MajorMinLen = 2.0;

        private const Double TextLen = 100.0;

        /// <summary>
        /// Created lazily by GetPen.
        /// </summary>
        private Pen _pen;

        /// <summary>
        /// Created lazily by GetTypeface.
        /// </summary>
        private Typeface _typeface;

        /// <summary>
        /// Maps world coordinates to view pixels; GetViewTransform reads only its translation and
        /// its X scale.
        /// </summary>
        public static readonly DependencyProperty ViewTransformProperty;

        /// <summary>
        /// Registers the remaining properties and overrides two inherited defaults for this type.
        /// </summary>
        static Ruler()
        {
            // The ruler does not take keyboard focus by default.
            FocusableProperty.OverrideMetadata(
                typeof (Ruler),
                new FrameworkPropertyMetadata(false));

            // Clips drawing to the control, so ticks and labels past the edges are cut off,
            // including those from the extra step drawn before the visible range.
            ClipToBoundsProperty.OverrideMetadata(
                typeof (Ruler),
                new FrameworkPropertyMetadata(true));

            // 注册WorldOrignProperty属性    
            WorldOrignProperty = DependencyProperty.Register(
                "WorldOrign", typeof (Double), typeof (Ruler),
                new FrameworkPropertyMetadata(
                    0.0, FrameworkPropertyMetadataOptions.AffectsRender)
                );
            // 注册ViewOrignProperty属性    
            ViewOrignProperty = DependencyProperty.Register(
                "ViewOrign", typeof (Double), typeof (Ruler),
                new FrameworkPropertyMetadata(
                    0.0, FrameworkPropertyMetadataOptions.AffectsRender)
                );
            // 注册ViewTransformProperty属性    
            ViewTransformProperty = DependencyProperty.Register(
                "ViewTransform", typeof (Transform), typeof (Ruler),
                new FrameworkPropertyMetadata(
                    Transform.Identity, FrameworkPropertyMetadataOptions.AffectsRender)
                );
            // 注册ScaleUnitProperty属性    
            ScaleUnitProperty = DependencyProperty.Register(
                "ScaleUnit", typeof (RulerUnit), typeof (Ruler),
                new FrameworkPropertyMetadata(
                    RulerUnit.CM, FrameworkPropertyMetadataOptions.AffectsRender)
                );
            // 注册OrientationProperty属性    
            OrientationProperty = DependencyProperty.Register(
                "Orientation", typeof (Orientation), typeof (Ruler),
                new FrameworkPropertyMetadata(
                    Orientation.Horizontal, FrameworkPropertyMetadataOptions.AffectsRender)
                );
        }

        public Double ZoomScale
        {
            get { return (Double) GetValue(ZoomScaleProperty); }
            set { SetValue(ZoomScaleProperty, value); }
        }

        public Double ViewOrign
        {
            get { return (Double) GetValue(ViewOrignProperty); }
            set { SetValue(ViewOrignProperty, value); }
        }

        public Double WorldOrign
        {
            get { return (Double) GetValue(WorldOrignProperty); }
            set { SetValue(WorldOrignProperty, value); }
        }

        public Orientation Orientation
        {
            get { return (Orientation) GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Unit the labels are expressed in; defaults to CM.
        /// </summary>
        public RulerUnit ScaleUnit
        {
            get { return (RulerUnit) GetValue(ScaleUnitProperty); }
            set { SetValue(ScaleUnitProperty, value); }
        }

        /// <summary>
        /// Creates the 2-pixel pen once and reassigns its brush on every call, so a changed
        /// Foreground shows on the next render.
        /// </summary>
        private Pen GetPen()
        {
            if (_pen == null)
            {
                _pen = new Pen();
                _pen.Thickness = 2;
            }
            _pen.Brush = Foreground;
            return _pen;
        }

        /// <summary>
        /// Built from the font properties on the first call and reused unchanged afterwards.
        /// </summary>
        private Typeface GetTypeface()
        {
            if (_typeface == null)
            {
                _typeface = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);
            }
            return _typeface;
        }

        public Transform ViewTransform
        {
            get { return (Transform) GetValue(ViewTransformProperty); }
            set { SetValue(ViewTransformProperty, value); }
        }

        /// <summary>
        /// Builds a uniform scale plus translation that maps values in ScaleUnit to view pixels. It
        /// sends (0,0) and (2,2) through ViewTransform and takes their X distance as the pixels
        /// that 2 px of world span. It then divides that by 2 px expressed in ScaleUnit. With an
        /// identity ViewTransform and CM, size is about 0.0529 cm and width is 2, giving about 37.8
        /// px per cm with no offset. Only X is measured, so both axes get the same scale.
        /// </summary>
        public Transform GetViewTransform()
        {
            var start = ViewTransform.Transform(new Point(0, 0));
            var end = ViewTransform.Transform(new Point(2, 2));
            var size = MeasureConv.PxToUnit(2, ScaleUnit);
            var width = (end - start).X;
            // Scale comes before translate, so the world origin lands where ViewTransform puts
            // (0,0).
            return new TransformGroup
                       {
                           Children =
                               {
                                   new ScaleTransform(width / size, width / size),
                                   new TranslateTransform(start.X, start.Y)
                               }
                       };
        }

        /// <summary>
        /// Paints the background, then the borders, then the ticks and labels; nothing is drawn
        /// when the control has no width or no height.
        /// </summary>
        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);

            if (ActualWidth <= 0.0)
            {
                return;
            }
            if (ActualHeight <= 0.0)
            {
                return;
            }
            // Compares against the shared Brushes.Transparent instance only; any other brush,
            // transparent or not, is painted.
            if (ReferenceEquals(Background, Brushes.Transparent) == false)
                dc.DrawRectangle(Background, null, new Rect(0, 0, ActualWidth, ActualHeight));
            // Each side with a positive thickness is drawn as a line along that edge, using a pen
            // of that width.
            if (ReferenceEquals(BorderBrush, Brushes.Transparent) == false)
            {
                Point a = new Point(0, 0);
                Point b = new Point(ActualWidth, 0);
                Point c = new Point(ActualWidth, ActualHeight);
                Point d = new Point(0, ActualHeight);
                Thickness itm = BorderThickness;
                if (itm.Left > 0)
                    dc.DrawLine(new Pen(BorderBrush, BorderThickness.Left), a, d);
                itm = BorderThickness;
                if (itm.Top > 0)
                    dc.DrawLine(new Pen(BorderBrush, BorderThickness.Top), a, b);
                itm = BorderThickness;
                if (itm.Right > 0)
                    dc.DrawLine(new Pen(BorderBrush, BorderThickness.Right), b, c);
                itm = BorderThickness;
                if (itm.Bottom > 0)
                    dc.DrawLine(new Pen(BorderBrush, BorderThickness.Bottom), d, c);
            }
            // Rebuilt on every render from the current ViewTransform and ScaleUnit.
            var viewTransform = GetViewTransform();
            if (viewTransform == null)
            {
                return;
            }
            // A zero X scale from ViewTransform makes the matrix singular, and then no ticks are
            // drawn.
            if (viewTransform.Value.HasInverse == false)
            {
                return;
            }
            // Maps view pixels back to world values in ScaleUnit; its M11 or M22 is the world
            // length of one pixel.
            var worldTransform = viewTransform.Inverse as Transform;

            var pen = GetPen();
            var typeface = GetTypeface();

            // 间隔参数
            var param = GetTickParam(Orientation == Orientation.Horizontal ? worldTransform.Value.M11 : worldTransform.Value.M22, true);
            // Example for CM with an identity transform: one pixel is about 0.02646 cm, so
            // GetTickParam gives exponent -2, leading digit 2.65, MinorCnt 4 and MajorLen 0.04.
            // Labelled ticks are then 0.32 cm apart, and digits is -round(log10(0.01)) = 2,
            // clamped to the 0..15 range that Math.Round accepts.
            var interval = param.MajorLen * 8;
            // Labels are rounded to the decimal places of the tick step.
            var digits = Math.Min(15, Math.Max(0, -(int)Math.Round(Math.Log10(param.MajorLen / param.MinorCnt))));

            // Horizontal ruler: ticks are vertical lines placed at view X positions.
            if (Orientation == Orientation.Horizontal)
            {
                var top = ActualHeight;
                // 视图绝对位置
                Double bottom = 0.0;
                // Major ticks span the full height, while minor ticks rise 40% of it from the
                // bottom edge; ActualHeight 30 gives minorBottom 18, a 12-pixel tick.
                var minorBottom = top + (bottom - top) * 0.4;

                Double min;
                Double max;
                // 世界绝对位置
                // 偏移最小量
                var start = worldTransform.Transform(new Point(0, 0));
                // World X span visible across the width; Min and Max keep it ordered even if the
                // transform flips direction.
                var end = worldTransform.Transform(new Point(ActualWidth, 0));
                min = Math.Min(start.X, end.X);
                max = Math.Max(start.X, end.X);
                // 取得起始X点位置
                var x = (int)(min / interval) * interval - interval;

                // The start x is min truncated toward zero to a multiple of interval, minus one
                // more interval, so it lies at or before min even for negative values. For
                // example, min -0.5 with interval 0.32 gives -0.64, and min 0.5 gives 0. The loop
                // then steps by interval until it passes max.
                while (x < max)
                {
                    //
                    // 重绘刻度（主标,文本）
                    //
                    start = viewTransform.Transform(new Point(x, 0));
                    var viewX = start.X;
                    DrawHorizontalTick(dc, pen, viewX, top, bottom);
                    // Adding 0.0 turns a rounded negative zero into positive zero; ToString
                    // formats with the current thread culture.
                    DrawHorizontalText(dc, typeface, viewX, (Math.Round(x, digits) + 0.0).ToString());

                    //
                    // 重绘刻度（次标）
                    //
                    int minorCount = 9;
                    // MinorCnt 4 splits each interval into 4 parts (3 minor ticks, 0.08 apart for
                    // an interval of 0.32); MinorCnt 1 or 9 splits it into 9 parts (8 minor
                    // ticks).
                    if (param.MinorCnt == 4)
                    {
                        minorCount = 4;
                    }
                    for (int i = 1; i < minorCount; i++)
                    {
                        Double subval = x + interval / minorCount * i;
                        start = viewTransform.Transform(new Point(subval, 0));
                        var viewVal = start.X;
                        DrawHorizontalTick(dc, pen, viewVal, top, minorBottom);
                    }
                    x += interval;
                }
            }
            else
            {
                // Vertical ruler mirrors the horizontal branch with X and Y swapped; ticks are
                // horizontal lines placed at view Y positions.
                Double left = ActualWidth;
                Double right = 0.0;
                // Major ticks span the full width, while minor ticks run leftward from the right
                // edge across 40% of it.
                Double minorRight = left + (right - left) * 0.4;

                Double min;
                Double max;
                var start = worldTransform.Transform(new Point(0, 0));
                var end2 = worldTransform.Transform(new Point(0, ActualHeight));
                min = Math.Min(start.Y, end2.Y);
                max = Math.Max(start.Y, end2.Y);
                // 取得起始Y点位置
                var y = (int)(min / interval) * interval - interval;

                // Uses the same start rule as the horizontal branch: truncate to a multiple of
                // interval toward zero, step back one interval, then walk to max.
                while (y < max)
                {
                    //
                    // 绘制主刻度及文本（副标，文本）
                    //
                    start = viewTransform.Transform(new Point(0, y));
                    var viewY = start.Y;
                    DrawVerticalTick(dc, pen, viewY, left, right);
                    DrawVerticalText(dc, typeface, viewY, (Math.Round(y, digits) + 0.0).ToString());

                    //
                    // 绘制次刻度（副标）
                    //
                    int minorCount = 9;
                    if (param.MinorCnt == 4)
                    {
                        minorCount = 4;
                    }
                    for (int i = 1; i < minorCount; i++)
                    {
                        Double subval = y + interval / minorCount * i;
                        start = viewTransform.Transform(new Point(0, subval));
                        var viewVal = start.Y;
                        DrawVerticalTick(dc, pen, viewVal, left, minorRight);
                    }
                    y += interval;
                }
            }
        }

        /// <summary>
        /// Draws a vertical line at view X val, between the two given Y values.
        /// </summary>
        private void DrawHorizontalTick(DrawingContext dc, Pen pen, Double val, Double top, Double bottom)
        {
            dc.DrawLine(pen, new Point(val, top), new Point(val, bottom));
        }

        /// <summary>
        /// Draws a horizontal line at view Y val, between the two given X values.
        /// </summary>
        private void DrawVerticalTick(DrawingContext dc, Pen pen, Double val, Double left, Double right)
        {
            dc.DrawLine(pen, new Point(left, val), new Point(right, val));
        }

        /// <summary>
        /// Places the label at the top edge, MajorMinLen pixels right of its tick, laid out left to
        /// right in the current UI culture.
        /// </summary>
        private void DrawHorizontalText(DrawingContext dc, Typeface typeface, Double val, String str)
        {
            var text = new FormattedText(
                str, Thread.CurrentThread.CurrentUICulture, FlowDirection.LeftToRight, typeface, FontSize, Foreground
                );

            Point point = new Point(val + MajorMinLen, 0);
            dc.DrawText(text, point);
        }

        /// <summary>
        /// Rotates the label 90 degrees clockwise about an anchor 2 pixels before its tick; Pop
        /// restores the context so later drawing is not rotated.
        /// </summary>
        private void DrawVerticalText(DrawingContext dc, Typeface typeface, Double val, String str)
        {
            var text = new FormattedText(
                str, Thread.CurrentThread.CurrentUICulture, FlowDirection.LeftToRight, typeface, FontSize, Foreground
                );

            Point point = new Point(0, val - MajorMinLen);
            dc.PushTransform(new RotateTransform(90.0, point.X, point.Y));
            dc.DrawText(text, point);
            dc.Pop();
        }

        /// <summary>
        /// Snaps val to 2, 5 or 10 times its power of ten. For example, 0.0265 gives exponent -2
        /// and leading digit 2.65, which maps to 5, so the result is 0.05. isFasten only moves the
        /// lowest cut: leading digits between 2 and 2.5 give 2 when it is true and 5 when it is
        /// false.
        /// </summary>
        private static Double GetActualLen(Double val, Boolean isFasten)
        {
            var exp = Math.Floor(Math.Log10(val));
            var temp = val / Math.Pow(10, exp);
            Double result;
            if (isFasten == false)
            {
                if (temp <= 2.0)
                {
                    result = 2.0;
                }
                else if (temp < 5.0)
                {
                    result = 5.0;
                }
                else
                {
                    result = 10.0;
                }
            }
            else
            {
                if (temp < 2.5)
                {
                    result = 2.0;
                }
                else if (temp < 5.0)
                {
                    result = 5.0;
                }
                else
                {
                    result = 10.0;
                }
            }
            return result * Math.Pow(10, exp);
        }

        /// <summary>
        /// Splits val into a leading digit temp in [1,10) and a power of ten, picks MinorCnt 1, 4
        /// or 9 from where temp falls, and sets MajorLen to MinorCnt times that power. For example,
        /// 0.0265 gives exponent -2, temp 2.65, MinorCnt 4 and MajorLen 0.04. With isFasten the
        /// band for 1 ends below 2.5; without it, the band ends at 2.0 inclusive.
        /// </summary>
        private static TickParam GetTickParam(Double val, Boolean isFasten)
        {
            var param = new TickParam();

            var exp = Math.Floor(Math.Log10(val));
            var temp = val / Math.Pow(10, exp);

            Int32 minorCnt;
            Double majorLen;
            if (isFasten)
            {
                if (temp < 2.5)
                {
                    minorCnt = 1;
                }
                else if (temp < 5.0)
                {
                    minorCnt = 4;
                }
                else
                {
                    minorCnt = 9;
                }
            }
            else
            {
                if (temp <= 2.0)
                {
                    minorCnt = 1;
                }
                else if (temp < 5.0)
                {
                    minorCnt = 4;
                }
                else
                {
                    minorCnt = 9;
                }
            }
            majorLen = minorCnt * Math.Pow(10, exp);
            param.MajorLen = majorLen;
            param.MinorCnt = minorCnt;

            return param;
        }
    }
}
