/*
 * Tests the plotting font helpers. Font names come from a SQLite table and are then served from a
 * cache file written beside the program. A stroke-font database is created, filled, read back and
 * updated, and the file list for a numbered plot page is checked. PlotFont keeps static state, so
 * the constructor and Dispose reset its loaded flag and remove the cache file around every test.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Community.CsharpSqlite.SQLiteClient;
using Seldevik.Plotting;
using Seldevik.Plotting.StrokeFonts;
using Xunit;

namespace Babel.Tests.Plotting
{
    public class PlotFontTests : IDisposable
    {
        // The cache file PlotFont writes beside the program.
        private readonly string cacheFile = AppDomain.CurrentDomain.BaseDirectory + @"\Data\FontList.txt";
        /// <summary>
        /// A new database name for each test instance keeps tests from sharing a font file.
        /// </summary>
        private readonly string fontFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");

        /// <summary>
        /// xUnit builds a new instance for each test, so this setup and Dispose run around every
        /// test.
        /// </summary>
        public PlotFontTests()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(cacheFile));
            File.Delete(cacheFile);
            // The loaded flag is static; clearing it makes GetFontNames read the database again
            // instead of data left over from another test.
            PlotFont.IsLoaded = false;
        }

        public void Dispose()
        {
            File.Delete(cacheFile);
            File.Delete(fontFile);
            PlotFont.IsLoaded = false;
        }

        [Fact]
        public void GetFontNames_ReadsTrimmedNamesFromTheFontDatabase_AndThenFromTheCacheFileItWrote()
        {
            // Builds a FontMenuName table whose names carry leading and trailing spaces, so the
            // trimming can be seen.
            using (var connection = new SqliteConnection { ConnectionString = "Data Source=" + fontFile })
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "CREATE TABLE FontMenuName(Name TEXT)";
                    command.ExecuteNonQuery();
                    command.CommandText = "INSERT INTO FontMenuName VALUES (@name)";
                    var name = command.CreateParameter();
                    name.ParameterName = "@name";
                    command.Parameters.Add(name);
                    foreach (var value in new[] { " Gothic  ", "Mincho " })
                    {
                        name.Value = value;
                        command.ExecuteNonQuery();
                    }
                }
            }

            Assert.Equal(new[] { "Gothic", "Mincho" }, PlotFont.GetFontNames(fontFile));
            // The first read writes the trimmed names, one per line, to the cache file.
            Assert.Equal(new[] { "Gothic", "Mincho" }, File.ReadAllLines(cacheFile));

            // With the cache file in place the database is not opened again, even when it is gone.
            File.Delete(fontFile);
            PlotFont.ReLoad(fontFile);
            Assert.Equal(new[] { "Gothic", "Mincho" }, PlotFont.GetFontNames(fontFile));
        }

        [Fact]
        public void StrokeFont_CreatesTheDatabase_InsertsGlyphsButControlCharacters_ReadsThemAndUpdatesOne()
        {
            // StrokeFont's constructors build a PlottingText, whose geometry is WPF, which Mono lacks.
            var font = (StrokeFont)FormatterServices.GetUninitializedObject(typeof(StrokeFont));
            // No constructor ran, so FileName is set through reflection to point Create, Insert
            // and ReadAll at the temporary database.
            typeof(StrokeFont).GetProperty("FileName").SetValue(font, fontFile);
            font.Create();

            // The tab, code 9, is a control character and is not stored, so only A comes back.
            font.Insert(new[]
            {
                new StrokeChar { Utf32 = 9, Text = "\t", Geometry = "M 0,0 L 1,0", Memo = "", FontName = "Gothic" },
                new StrokeChar { Utf32 = 65, Text = "A", Geometry = "M 0,0 L 1,1", Memo = "a", FontName = "Gothic" }
            });
            var glyph = Assert.Single(font.ReadAll());
            Assert.Equal(new object[] { 65, "A", "M 0,0 L 1,1", "a", "Gothic" },
                new object[] { glyph.Utf32, glyph.Text, glyph.Geometry, glyph.Memo, glyph.FontName });

            glyph.Geometry = "M 0,0 L 2,2";
            // The changed geometry is written to the stored row, as the fresh ReadAll shows.
            font.UpdateGeometryData(glyph);
            Assert.Equal("M 0,0 L 2,2", font.ReadAll().Single().Geometry);
        }

        [Fact]
        public void GetFileNames_ForANumberedPage_ListsOnlyTheNumberedSiblings()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            try
            {
                foreach (var name in new[] { "plot.p01", "plot.p02", "plot.pdf" })
                    File.WriteAllText(Path.Combine(folder, name), "IN;");

                // For plot.p01, the list holds the files with the numbered p extension; plot.pdf
                // shares the base name but is left out.
                var names = HPGLViewModel.GetFileNames(Path.Combine(folder, "plot.p01")).Select(Path.GetFileName).OrderBy(n => n);
                Assert.Equal(new[] { "plot.p01", "plot.p02" }, names);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
