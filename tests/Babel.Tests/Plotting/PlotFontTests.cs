using System;
using System.IO;
using Community.CsharpSqlite.SQLiteClient;
using Seldevik.Plotting;
using Xunit;

namespace Babel.Tests.Plotting
{
    public class PlotFontTests : IDisposable
    {
        // The cache file PlotFont writes beside the program.
        private readonly string cacheFile = AppDomain.CurrentDomain.BaseDirectory + @"\Data\FontList.txt";
        private readonly string fontFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");

        public PlotFontTests()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(cacheFile));
            File.Delete(cacheFile);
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
            using (var connection = new SqliteConnection { ConnectionString = "Data Source=" + fontFile })
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "CREATE TABLE FontMenuName(Name TEXT); INSERT INTO FontMenuName VALUES (' Gothic  '), ('Mincho ');";
                    command.ExecuteNonQuery();
                }
            }

            Assert.Equal(new[] { "Gothic", "Mincho" }, PlotFont.GetFontNames(fontFile));
            Assert.Equal(new[] { "Gothic", "Mincho" }, File.ReadAllLines(cacheFile));

            // With the cache file in place the database is not opened again, even when it is gone.
            File.Delete(fontFile);
            PlotFont.ReLoad(fontFile);
            Assert.Equal(new[] { "Gothic", "Mincho" }, PlotFont.GetFontNames(fontFile));
        }
    }
}
