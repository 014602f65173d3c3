/*
 * Maps WPF's EvenOdd fill rule to GDI+ Alternate and every other rule to Winding.
 */
namespace System.Windows.Media {
    public static class FillRuleExtensions {
        public static System.Drawing.Drawing2D.FillMode ToGdiPlus(this FillRule me) {
            return me == FillRule.EvenOdd
                ? System.Drawing.Drawing2D.FillMode.Alternate
                : System.Drawing.Drawing2D.FillMode.Winding;
        }
    }
}
