namespace System
{
    public static class DoubleExtensions
    {
        /// <summary>
        /// Exact comparison against zero, as <see cref="System.Windows.VectorExtensions.IsZero"/>.
        /// </summary>
        public static bool IsZero(this double value)
        {
            return value == 0.0;
        }
    }
}
