/*
 * Holds mutable state for a drawing pass: the current path type, the remaining line length, a flag
 * for whether drawing continues, and a dot count. Reset puts every property back to the value it
 * starts with.
 */
namespace Seldevik.Plotting
{
    public class DrawStitchStatus
    {
        /// <summary>
        /// 現在の描画経路の種類
        /// </summary>
        public PathType stitchType { get; set; } = PathType.StrokeStitch;

        /// <summary>
        /// 残りの線の長さ
        /// </summary>
        public double restLineLength { get; set; }

        /// <summary>
        /// 描画継続しているフラグ
        /// </summary>
        public bool isDraw { get; set; } = true;

        /// <summary>
        /// This property has no initializer, so it starts at zero, which is the same value Reset
        /// restores.
        /// </summary>
        public int DotCount { get; set; }

        /// <summary>
        /// 描画状態を初期値に戻します。
        /// </summary>
        internal void Reset()
        {
            stitchType = PathType.StrokeStitch;
            DotCount = 0;
            isDraw = true;
            restLineLength = 0;
        }
    }
}
