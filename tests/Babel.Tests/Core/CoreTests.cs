/*
 * Each fact builds its own input, calls one shared helper and checks the result: file dialog
 * filter strings, unit conversion between millimetres, inches and 96-per-inch device-independent
 * units, a serial line reader that fails to open, the DES and MD5 text ciphers, arc-to-Bezier
 * conversion, reflection-based copying and point direction codes. The class keeps no fields, so no
 * fact depends on another having run first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows;
using Seldevik;
using Seldevik.Geometries;
using Seldevik.IO;
using Seldevik.IO.Ports;
using Seldevik.Security.Cryptography;
using Xunit;

namespace Babel.Tests.Core
{
    public class CoreTests
    {
        [Fact]
        public void FileFilter_IsBuiltFromFileTypeNamesAndExtensions()
        {
            // As Babel's FileFilterProvider builds it: file types list extensions with the dot.
            var builder = new FileFilterBuilder()
                .Append("AMX file", new[] { ".amx" })
                .Append("PAX file", new[] { ".pax", ".amx" });
            // With both flags set, the expected string opens with an Available Graphics Files
            // entry listing each extension once in first-seen order (.amx, then .pax) and ends
            // with All Files. The per-type entries keep their own lists, duplicates included.
            builder.IncludeAllFiles = true;
            builder.IncludeAvailableFiles = true;

            Assert.Equal("Available Graphics Files|*.amx;*.pax|AMX file|*.amx|PAX file|*.pax;*.amx|All Files|*.*", builder.ToString());
        }

        [Fact]
        public void FileFilter_MergesAndSortsByDescription()
        {
            // Merging collapses the two Pattern entries into one that carries both extensions, and
            // sorting puts Image before Pattern. Extensions given without a dot still come out as
            // *.ext.
            var builder = new FileFilterBuilder { MergeByDescription = true, SortByDescription = true }
                .Append("Pattern", "dxf")
                .Append("Image", "png")
                .Append("Pattern", "rul");

            Assert.Equal("Image|*.png|Pattern|*.dxf;*.rul", builder.ToString());
        }

        [Fact]
        public void UnitConvert_AsTheDxfReadersWritersAndHpglBuilderCallIt()
        {
            // The third argument compares to nine decimal places, so floating rounding passes.
            // Since 25.4 mm and 96 DIP are both one inch, 96 DIP equals 25.4 mm.
            Assert.Equal(1.0, UnitConvert.MMToInch(25.4), 9);
            Assert.Equal(25.4, UnitConvert.InchToMM(1.0), 9);
            Assert.Equal(25.4, UnitConvert.DIPToMM(96.0), 9);
            Assert.Equal(96.0, UnitConvert.MMToDIP(25.4), 9);
            // 96 DIP to the inch, also through ToDIP and ToLogical.
            Assert.Equal(96.0, UnitConvert.ToDIP(1.0, LengthUnits.Inch), 9);
            Assert.Equal(1.0, UnitConvert.ToLogical(96.0, LengthUnits.Inch), 9);
            // The Vector overload converts components, and only X is checked here: 96 DIP gives
            // one inch.
            Assert.Equal(1.0, UnitConvert.DIPToInch(new Vector(96.0, 0)).X, 9);
        }

        [Fact]
        public async Task SerialPortLineReader_Start_OnAMissingPort_FaultsTheTaskAndCloses()
        {
            // This path names no device, so opening the port fails.
            var reader = new SerialPortLineReader("/dev/no-such-port");

            // ThrowsAnyAsync also accepts subclasses of IOException. After the failure, the reader
            // must report itself closed.
            await Assert.ThrowsAnyAsync<IOException>(() => reader.Start(line => { }));
            Assert.False(reader.IsOpen);
        }

        [Fact]
        public void DESEncrypt_RoundTripsAndRefusesAWrongKey()
        {
            const string plain = "plain text";
            // Encrypt and Decrypt without a key argument share one default key, so the round trip
            // restores the text.
            string encrypted = DESEncrypt.Encrypt(plain);

            Assert.Equal(plain, DESEncrypt.Decrypt(encrypted));
            string wrong;
            // A wrong key may either throw while the padding is removed or yield other text. The
            // assertion below fails only if the plain text comes back.
            try { wrong = DESEncrypt.Decrypt(encrypted, "OtherKey"); }
            catch (CryptographicException) { wrong = null; }
            Assert.NotEqual(plain, wrong);
            Assert.ThrowsAny<Exception>(() => DESEncrypt.Decrypt(encrypted, "short"));
        }

        [Fact]
        public void MD5HashCtypt_HashesPlainText()
        {
            // MD5 of the text as UTF-16, as the other ciphers here read their text.
            Assert.Equal("+GLuTFbDohFMJOlrjl8Rng==", MD5Encrypt.MD5HashCtypt("plain text!"));
        }

        [Fact]
        public void ArcToBezier_SixtyDegreeSpanStaysOnTheCircle()
        {
            // As PatternBuilder.CreateArc turns an AAMA arc into one Bezier per 60-degree span.
            Point[] p = new ArcToBezier(100, new Point(0, 0), 0, Math.PI / 3).Convert();
            // Evaluates the cubic Bezier at t = 0.5, where the weights are 1, 3, 3, 1 over 8. For
            // a radius-100 arc centred at the origin, that point must lie about 100 from the
            // centre.
            Point mid = new Point((p[0].X + 3 * p[1].X + 3 * p[2].X + p[3].X) / 8, (p[0].Y + 3 * p[1].Y + 3 * p[2].Y + p[3].Y) / 8);

            Assert.Equal(4, p.Length);
            Assert.InRange((mid - new Point(0, 0)).Length, 99.99, 100.01);
        }

        /// <summary>
        /// The properties are public and settable so that reflection can find and set them on the
        /// copy.
        /// </summary>
        public class CopySource
        {
            public int[] Numbers { get; set; }
            public List<string> Names { get; set; }
            public Dictionary<string, int> Counts { get; set; }
        }

        [Fact]
        public void DeepCopy_KeepsIntAndStringElementsOfArraysListsAndDictionaries()
        {
            var source = new CopySource
            {
                Numbers = new[] { 1, 2 },
                Names = new List<string> { "a", "b" },
                Counts = new Dictionary<string, int> { { "x", 1 }, { "y", 2 } }
            };
            var copy = new CopySource();

            // Every collection on the target starts null, so the checks below show the copy
            // created and filled them.
            ReflectionUtil.DeepCopy(source, copy);

            Assert.Equal(new[] { 1, 2 }, copy.Numbers);
            Assert.Equal(new List<string> { "a", "b" }, copy.Names);
            Assert.Equal(2, copy.Counts["y"]);
        }

        [Fact]
        public void GetDirection_TellsDirectionsApart()
        {
            var start = new System.Drawing.Point(0, 0);

            // A step along +X gives 0, along +Y gives 5, and along -X gives 10.
            Assert.Equal(0, (int)System.Drawing.PointExtensions.GetDirection(start, new System.Drawing.Point(1, 0)));
            Assert.Equal(5, (int)System.Drawing.PointExtensions.GetDirection(start, new System.Drawing.Point(0, 1)));
            Assert.Equal(10, (int)System.Drawing.PointExtensions.GetDirection(start, new System.Drawing.Point(-1, 0)));
        }
    }
}
