using System;
using Seldevik.PGM.Models;

namespace Seldevik.PGM.Extensibility
{
	/// <summary>
	/// The CAD systems a process is meant for; All holds every flag.
	/// </summary>
	[Flags]
	public enum CadManufacturer
	{
		AAMA = 1,
		Lectra = 2,
		All = AAMA | Lectra
	}

	/// <summary>
	/// A correction run over a design after it is read (exported through MEF).
	/// </summary>
	public interface IPostProcess
	{
		CadManufacturer Manufacturer { get; }

		int Order { get; }

		void Process(PatternDesign design);
	}

	public interface IPreProcess
	{
		void Process(PatternDesign design);
	}
}
