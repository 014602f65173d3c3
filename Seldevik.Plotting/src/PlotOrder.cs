namespace Seldevik.Plotting
{
	/// <summary>
	/// Values of OutputSetting.PlotOrder.
	/// </summary>
	public static class PlotOrder
	{
		/// <summary>
		/// Each part is drawn and then cut before the next part; any other value draws every part
		/// first and cuts afterwards.
		/// </summary>
		public const int LowApperance = 1;
	}
}
