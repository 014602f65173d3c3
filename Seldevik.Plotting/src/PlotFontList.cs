/*
 * Keeps the shared font list, which the static constructor fills through PlotFont from the SQLite
 * file in the Data folder, and hands out that collection or a copy of it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Seldevik.Plotting
{
	public static class PlotFontList
	{
		public static ObservableCollection<string> fontList;
		public static string fileName;
		static PlotFontList()
		{
			fontList = new ObservableCollection<string>();

			fileName = AppDomain.CurrentDomain.BaseDirectory + @"\Data\SeldevikData.sqlite";

			fontList = PlotFont.GetFontNames(fileName);
		}
		public static ObservableCollection<string> CloneFontList()
		{
			var c = new ObservableCollection<string>();
			c.AddRange(fontList);
			return c;
		}
		public static void Reload()
		{
			// PlotFont is already loaded by the static constructor, so this returns the cached
			// collection and the path is not read.
			fontList = PlotFont.GetFontNames(AppDomain.CurrentDomain.BaseDirectory + @"\Data\FontList.txt");
		}

		public static ObservableCollection<string> GetFontNames()
		{
			return fontList;
		}
		internal static IEnumerable<string> GetFontNames(string clipBoardFile)
		{
			return fontList;
		}
	}
}
