/*
 * Tests the pattern-file readers. The RUL reader's model is checked from both sides: rules with
 * their deltas, and sizes with deltas keyed by rule number. The DXF tokenizer's code and value
 * pairs and its error text are checked, and the classifier is shown to choose the reader format
 * from a file's contents.
 */
using System.IO;
using System.Text;
using Seldevik.PGM.DXF;
using Seldevik.PGM.RUL;
using Xunit;

namespace Babel.Tests.Pgm
{
    public class PgmTests
    {
        private static RULReader RulReaderOf(string text)
        {
            // The reader works on a memory stream, so no file is needed; the caller disposes it.
            return new RULReader(new MemoryStream(Encoding.ASCII.GetBytes(text)));
        }

        [Fact]
        public void RulReader_ReadsRulesAndTheirDeltasPerSize()
        {
            // Each RULE line gives a number, a name and then one DX DY pair per size, in SIZELIST
            // order: for R.2, S is (-3,0), M is (0,0) and L is (3,0.5).
            const string rul =
                "AAMAVERSION: 1.0\n" +
                "UNITS: METRIC\n" +
                "SIZELIST: S M L\n" +
                "SAMPLESIZE: M\n" +
                "RULE: R.1 GRAINLINE -1 -2 0 0 1 2\n" +
                "RULE: R.2 CORNER -3 0 0 0 3 0.5\n" +
                "HEADER:\n";

            RULModel model;
            using (RULReader reader = RulReaderOf(rul))
                model = reader.ReadModelCR();

            Assert.Equal("METRIC", model.Units);
            Assert.Equal("M", model.SampleSize);
            // A rule's Name joins its number and name with a colon.
            Assert.Equal(new[] { "R.1:GRAINLINE", "R.2:CORNER" }, model.Rules.ConvertAll(r => r.Name));
            Assert.Equal(3, model.Rules[1].Deltas.Count);
            Assert.Equal("L", model.Rules[1].Deltas[2].size);

            // Deltas are grouped under each size, keyed by the rule number.
            Assert.Equal(new[] { "S", "M", "L" }, model.Sizes.ConvertAll(s => s.Name));
            // Sizes[0] is S, and key 1 is rule R.1, whose first pair is (-1,-2).
            Assert.Equal(-1, model.Sizes[0].Deltas[1].DX);
            Assert.Equal(-2, model.Sizes[0].Deltas[1].DY);
            Assert.Equal(0, model.Sizes[1].Deltas[2].DX);
            // Sizes[2] is L, and key 2 is rule R.2, whose last pair is (3,0.5).
            Assert.Equal(3, model.Sizes[2].Deltas[2].DX);
            Assert.Equal(0.5, model.Sizes[2].Deltas[2].DY);
        }

        [Fact]
        public void RulReader_ReadsHeaderKeysWrittenWithSpaces()
        {
            // The same header keys, written with spaces, must fill the same model fields as the
            // forms without spaces.
            const string rul =
                "AAMA VERSION: 1.0\n" +
                "UNITS: METRIC\n" +
                "SIZE LIST: S M L\n" +
                "SAMPLE SIZE: M\n" +
                "RULE: R.1 GRAINLINE -1 -2 0 0 1 2\n" +
                "HEADER:\n";

            RULModel model;
            using (RULReader reader = RulReaderOf(rul))
                model = reader.ReadModelCR();

            Assert.Equal("1.0", model.AAMAVersion);
            Assert.Equal("M", model.SampleSize);
            Assert.Equal(new[] { "S", "M", "L" }, model.Sizes.ConvertAll(s => s.Name));
            Assert.Equal(1, model.Sizes[2].Deltas[1].DX);
        }

        [Fact]
        public void RulReader_RejectsHeaderLineWithoutColon()
        {
            // A header line with no colon is rejected with FileFormatException rather than
            // skipped.
            using (RULReader reader = RulReaderOf("AAMAVERSION: 1.0\nSIZELIST S M L\n"))
                Assert.Throws<FileFormatException>(() => reader.ReadModelCR());
        }

        [Fact]
        public void DxfTokenizer_GivesCodeValuePairsInOrder()
        {
            // Each pair is a code line followed by a value line; the empty line after 12.5 yields
            // no pair.
            const string dxf = "  0\nSECTION\n  2\nENTITIES\n 10\n12.5\n\n  0\nEOF\n";
            using (StreamReader reader = new StreamReader(new MemoryStream(Encoding.ASCII.GetBytes(dxf))))
            {
                DxfTokenizer tokenizer = new DxfTokenizer(reader, "test.dxf");
                var pairs = new System.Collections.Generic.List<string>();
                while (tokenizer.MoveNext())
                    pairs.Add(tokenizer.Current.ToString());

                // Current prints as code, colon, value, and the code loses its leading spaces.
                Assert.Equal(new[] { "0: SECTION", "2: ENTITIES", "10: 12.5", "0: EOF" }, pairs);
            }
        }

        [Fact]
        public void DxfTokenizer_RejectsCodeThatIsNotANumber()
        {
            // HEADER stands on the third line, where a code is expected.
            using (StreamReader reader = new StreamReader(new MemoryStream(Encoding.ASCII.GetBytes("  0\nSECTION\nHEADER\n  9\n"))))
            {
                DxfTokenizer tokenizer = new DxfTokenizer(reader, "bad.dxf");
                Assert.True(tokenizer.MoveNext());
                var error = Assert.Throws<System.FormatException>(() => tokenizer.MoveNext());
                // The message names the file and the line, written as bad.dxf(3).
                Assert.Contains("bad.dxf(3)", error.Message);
            }
        }

        [Fact]
        public void DxfClassifier_PicksTheReaderFormatFromTheFileText()
        {
            string file = Path.GetTempFileName();
            try
            {
                // A header holding $ACADVER is classified as a default AutoCAD file.
                File.WriteAllText(file, "  0\nSECTION\n  2\nHEADER\n  9\n$ACADVER\n  1\nAC1021\n  0\nENDSEC\n  0\nEOF\n");
                Assert.Equal(DxfFileFormat.DefaultAutoCad, new DxfClassifier().GetDxfReaderSettings(file).DxfFormat);

                // A TEXT entity in BLOCKS that reads ANSI/AAMA VERSION marks the file as ASTM.
                File.WriteAllText(file, "  0\nSECTION\n  2\nBLOCKS\n  0\nTEXT\n  1\nANSI/AAMA VERSION: 1.0.0\n  0\nEOF\n");
                Assert.Equal(DxfFileFormat.Astm, new DxfClassifier().GetDxfReaderSettings(file).DxfFormat);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
