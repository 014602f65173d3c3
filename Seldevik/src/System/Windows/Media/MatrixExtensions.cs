namespace System.Windows.Media
{
    public static class MatrixExtensions
    {
        /// <summary>
        /// WPF and GDI+ both use the order M11, M12, M21, M22, OffsetX, OffsetY.
        /// </summary>
        public static System.Drawing.Drawing2D.Matrix ToGdipMatrix(this Matrix matrix)
        {
            return new System.Drawing.Drawing2D.Matrix((float)matrix.M11, (float)matrix.M12, (float)matrix.M21, (float)matrix.M22, (float)matrix.OffsetX, (float)matrix.OffsetY);
        }

        /// <summary>
        /// The name GeometryExtensions and DrawingExtensions call; the same conversion.
        /// </summary>
        public static System.Drawing.Drawing2D.Matrix ToGdiPlus(this Matrix matrix) => matrix.ToGdipMatrix();
    }
}
