using System;

namespace Seldevik.Plotting.HPGL
{
	/// <summary>
	/// One plotter instruction: a two-letter mnemonic and its arguments, e.g. "PA100,200;" gives
	/// Command "PA" and Arguments { "100", "200" }.
	/// </summary>
	public struct HPGLCommand
	{
		private static readonly char[] Separators = { ',', ' ', '\t' };

		public string Command { get; private set; }

		public string[] Arguments { get; private set; }

		/// <summary>
		/// The mnemonic is upper-cased; the arguments are what follows it up to the terminating
		/// ';', split at commas and blanks.
		/// </summary>
		public static HPGLCommand Parse(string text)
		{
			text = text.Trim();
			string arguments = text.Substring(2).Trim().TrimEnd(';').Trim();
			return new HPGLCommand
			{
				Command = text.Substring(0, 2).ToUpperInvariant(),
				Arguments = arguments.Split(Separators, StringSplitOptions.RemoveEmptyEntries)
			};
		}
	}
}
