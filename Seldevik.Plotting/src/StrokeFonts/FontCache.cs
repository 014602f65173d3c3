/*
 * Caches stroke outlines for the characters of a text in the shared StrokeTexts list, reading them
 * from an SQLite file one font at a time. Chars already cached with the same orientation are
 * struck from a pending copy before each font is queried. The query text is built from App.sq
 * pieces plus the pending char codes and the font name. Each char still pending at the end gets a
 * placeholder entry.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Media;
using Community.CsharpSqlite.SQLiteClient;

namespace Seldevik.Plotting.StrokeFonts;

public static class FontCache
{
    /// <summary>
    /// Shared by all callers and only ever appended to here; nothing removes duplicates.
    /// </summary>
    public static List<StrokeCharGeo> StrokeTexts = [];
    public static bool IsFontFileExist;

    public static void MakeStrokeTextsFromDB(string DBfileName, string text, bool isVertical,
        List<string> fontNames)
    {
        var utf32List = new List<char>();
        var utf32List2 = new List<char>();
        var isFirst = true;
        foreach (var c in text.ToCharArray()) utf32List.Add(c);

        utf32List2.AddRange(utf32List);
        foreach (var fontName in fontNames)
        {
            foreach (var utf322 in utf32List)
            foreach (var strokeText in StrokeTexts)
            {
                // Matches on the first char of Text plus orientation; each occurrence in utf32List
                // triggers one Remove, so repeated chars are all cleared.
                if (utf322 != strokeText.Text[0] || isVertical != strokeText.IsVertical) continue;
                utf32List2.Remove(utf322);
                break;
            }

            // Stops querying further fonts once every char is found in the cache.
            if (utf32List2.Count == 0) break;

            // Vertical text queries every font; horizontal text skips fonts whose name starts with
            // App.sq(19813).
            if (isVertical || !fontName.StartsWith(App.sq(19813)))
            {
                using var sqliteConnection = new SqliteConnection();
                var text2 = $"Data Source={DBfileName}";
                sqliteConnection.ConnectionString = text2;
                sqliteConnection.Open();
                var text3 = string.Format(App.sq(19596));
                var flag = true;
                for (var i = 0; i < utf32List2.Count; i++)
                {
                    var ch = utf32List2[i];
                    var utf32 = (int)ch;
                    // A zero code is left out of the query.
                    if (utf32 == 0) continue;
                    // The first code uses the 19617 format and later ones the 19677 format, so
                    // codes 65, 66 give one piece of each.
                    if (flag)
                    {
                        text3 += string.Format(App.sq(19617), utf32);
                        flag = false;
                    }
                    else
                    {
                        text3 += string.Format(App.sq(19677), utf32);
                    }
                }

                // Single quotes in the font name are doubled before it is placed in the query
                // text.
                text3 += string.Format(App.sq(19661), fontName?.Replace("'", "''"));
                using (var dbCommand = sqliteConnection.CreateCommand())
                {
                    dbCommand.CommandText = text3;
                    using var dataReader = dbCommand.ExecuteReader();
                    while (dataReader.Read())
                    {
                        // Rows with a blank column 1 or column 3 are skipped.
                        if (dataReader.GetString(1).Trim() == "" || dataReader.GetString(3).Trim() == "")
                            continue;

                        var text4 = dataReader.GetString(3).Trim();

                        // Column 0 gives the code, 1 the text and 3 the path string, which the
                        // Geometry setter parses.
                        StrokeCharGeo strokeCharGeo = new()
                        {
                            Utf32 = dataReader.GetInt32(0),
                            Text = dataReader.GetString(1).Trim(),
                            Geometry = text4,
                            IsVertical = isVertical
                        };
                        StrokeTexts.Add(strokeCharGeo);
                    }
                }

                sqliteConnection.Close();
                if (!isFirst) break;
            }
        }

        if (utf32List2.Count <= 0) return;
        // Chars left in the pending list get the App.sq(19751) path.
        foreach (var c2 in utf32List2)
        {
            StrokeCharGeo strokeCharGeo2 = new()
            {
                Text = c2.ToString(),
                Geometry = App.sq(19751),
                Utf32 = (int)c2,
                IsVertical = isVertical
            };
            StrokeTexts.Add(strokeCharGeo2);
        }
    }
}
