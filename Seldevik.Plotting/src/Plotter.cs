/*
 * Maps drawing coordinates onto plotter units for a chosen device and page. InitPlotter records
 * the device, sets the shared scale factor and picks an origin, either the page corner or its
 * centre. The Transform property then builds, once, a scale followed by a shift, and
 * TranslatePoint applies it to each model point.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;

namespace Seldevik.Plotting
{
    public class Plotter
    {
        private PlotterDevice device;
        public double xOrigin = 0.0;
        public double yOrigin = 0.0;
        /// <summary>
        /// Static, so every Plotter shares it; InitPlotter sets it and Transform reads it.
        /// </summary>
        private static double plotterUnitsPerCm = 25.4;
        public Transform transform;

        public PlotterDevice Device
		{
			get
			{
				return this.device;
			}
			set
			{
				if (this.device != value)
				{
					this.device = value;
				}
			}
		}

		/// <summary>
		/// Only the two pen-plot devices report PenPlot; any other device, including the graph one,
		/// reports None.
		/// </summary>
		public GLType Type
		{
			get
			{
				GLType result;
				switch (this.Device)
				{
				case PlotterDevice.HP_PenPlot_44m4:
				case PlotterDevice.HP_PenPlot_44m5:
					result = GLType.PenPlot;
					return result;
				}
				result = GLType.None;
				return result;
			}
		}
		
        public Plotter(PlotterDevice device, PlottingPage page, string plotOrigin)
		{
			this.InitPlotter(device, page, plotOrigin);
		}

		public void InitPlotter(PlotterDevice device, PlottingPage page, string plotOrigin)
        {
            this.device = device;

            switch (device)
            {
                case PlotterDevice.HP_PenPlot_44m4:
                case PlotterDevice.HP_PenPlot_44m5:
                    plotterUnitsPerCm = 25.4;
                    break;
                case PlotterDevice.HP_Graph_46k5:
                    plotterUnitsPerCm = 25.4;
                    break;
                default:
                    plotterUnitsPerCm = 25.4;
                    break;
            }

            // Any string other than "Origin", including null, puts the origin at the page centre,
            // at half of MaxLength by half of Width. Only those branches read page.
            if (plotOrigin == "Origin")
            {
                this.xOrigin = 0;
                this.yOrigin = 0;
            }
            else if (plotOrigin == "Center")
            {
                this.xOrigin = (page.MaxLength / 2.0);
                this.yOrigin = (page.Width / 2.0);
            }
            else
            {
                this.xOrigin = (page.MaxLength / 2.0);
                this.yOrigin = (page.Width / 2.0);
            }
        }
        
        public Transform Transform
		{
			get
			{
				// The transform is built on first read and then cached, so it keeps the origin and
				// scale current at that moment; a later InitPlotter does not rebuild it.
				if (this.transform == null)
				{
					TransformGroup transformGroup = new TransformGroup();
					// Children apply in order, scale then shift, giving ((x − xOrigin)·k, (y −
					// yOrigin)·k). With k 25.4 and origin (20, 15), the point (25, 15) maps to
					// (127, 0).
					transformGroup.Children.Add(new ScaleTransform(plotterUnitsPerCm, plotterUnitsPerCm));
					transformGroup.Children.Add(new TranslateTransform(-this.xOrigin * plotterUnitsPerCm, -this.yOrigin * plotterUnitsPerCm));
					this.transform = transformGroup;
				}
				return this.transform;
			}
		}
		public Point TranslatePoint(Point model)
		{
			return this.Transform.Transform(model);
		}
	}
}
