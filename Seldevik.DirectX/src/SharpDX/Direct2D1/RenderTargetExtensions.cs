/*
 * Extension methods that divide a stroke width by the render target's transform M11 scale, so
 * strokes keep the same on-screen width when the target is zoomed.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using SharpDX;
using SharpDX.Direct2D1;
using SharpDX.Direct3D;
using SharpDX.DXGI;
using SharpDX.Mathematics.Interop;

namespace SharpDX.Direct2D1
{
    public static class RenderTargetExtensions
    {
        /// <summary>
        /// Same as the overload below, with the factor taken from ConstantTable.ec(0).
        /// </summary>
        public static float GetStrokeWidth(this RenderTarget renderTarget) => global::ConstantTable.ec(0) / renderTarget.Transform.M11;
        /// <summary>
        /// For example, a factor of 2 with M11 of 4 gives 0.5; an M11 of zero gives infinity.
        /// </summary>
        public static float GetStrokeWidth(this RenderTarget renderTarget, float factor) => factor / renderTarget.Transform.M11;
    }
}
