/*
 * Loads font names once and caches them in static state shared by every caller. On first load, if
 * a text file exists in the application's Data folder, each line of it becomes a name. Otherwise
 * the names are read from a SQLite table at the given path, trimmed, and written to that text file
 * for later runs. IsLoaded makes repeat calls return the cache, and ReLoad clears it to force a
 * fresh load.
 */
using Community.CsharpSqlite.SQLiteClient;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Text;
using System.Windows;

namespace Seldevik.Plotting
{
	public static class PlotFont
	{
		public static bool IsLoaded = false;
		public static ObservableCollection<string> fontNames;
		/// <summary>
		/// Returns Font Names
		/// </summary>
		public static ObservableCollection<string> GetFontNames(string fileName)
		{
			//if already loaded return fontlist
			if (IsLoaded)
				return fontNames;
			else
				LoadFontNames(fileName);
			//return loaded fontlist;..
			return fontNames;
		}

		private static void LoadFontNames(string pathName)
		{
			// A new collection replaces the old one, so references returned earlier keep the
			// previous list.
			fontNames = new ObservableCollection<string>();
			using (SqliteConnection connection = new SqliteConnection())
			{
				try
				{
					// The existence of this file picks the source; pathName is used only when the
					// file is absent.
					var lFileName = AppDomain.CurrentDomain.BaseDirectory + @"\Data\FontList.txt";

					if (!File.Exists(lFileName))
					{
						var path = string.Format("Data source={0};", pathName);
						connection.ConnectionString = (path);
						connection.Open();
						using (var cmd = connection.CreateCommand())
						{
							cmd.CommandText = (@"SELECT Name FROM FontMenuName");
							using (var reader = cmd.ExecuteReader())
							{
								while (reader.Read())
								{
									// Names are trimmed here, so the text file written below holds
									// trimmed names.
									fontNames.Add(reader.GetString(0).Trim());
								}
							}
						}
						if (connection != null)
							connection.Close();
						using (var writer = new StreamWriter(lFileName, false))
						{
							foreach (var fontName in fontNames)
							{
								writer.WriteLine(fontName.ToString());
							}
							writer.Flush();
						}
					}
					else
					{
						using (var reader = new StreamReader(lFileName))
						{
							while (!reader.EndOfStream)
							{
								fontNames.Add(reader.ReadLine());
							}
						}
					}

				}
				finally
				{
					if (connection != null)
						connection.Dispose();
				}
			}
			// This is reached only if loading did not throw, so a failed load leaves IsLoaded
			// false and the next call tries again.
			PlotFont.IsLoaded = true;
		}
        /// <summary>
        /// Reload Font Names in FontList
        /// </summary>
        public static void ReLoad(string fileName)
        {
	        PlotFont.IsLoaded = false;
            LoadFontNames(fileName);
        }
    }
}
