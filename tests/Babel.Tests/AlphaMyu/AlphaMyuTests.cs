/*
 * Tests the AlphaMyu text helpers: decoding an AMX text into rows, and expanding a part-info
 * template into one row per fabric plus the part name, then measuring the result.
 */
using Seldevik.AlphaMyu;
using Xunit;

namespace Babel.Tests.AlphaMyu
{
    public class AlphaMyuTests
    {
        [Fact]
        public void TextDecoder_DecodesAmxTextIntoRows()
        {
            // As AmxToDxf reads a text: Decode, then RowDecode.
            var decoded = MyuTextDecoder.Decode("~a\nb~\nc~~d");

            // As the expected string shows, a doubled ~~ becomes one ~, the ~ before a newline
            // turns it into \r\n, and the leading ~ is dropped; RowDecode then splits only on
            // \r\n, so the bare \n stays inside the first row.
            Assert.Equal("a\nb\r\nc~d", decoded);
            Assert.Equal(new[] { "a\nb", "c~d" }, MyuTextDecoder.RowDecode(decoded));
        }

        [Fact]
        public void PartInfo_RepeatsFabricRowsInOrderAndFillsPlaceholders()
        {
            var info = new MyuPartInfo { infoString = "A:?A*?B~N:GR_Data~", PartName = "Front" };
            info.AddFabric("F1", 2);
            info.AddFabric("F2", 1);

            // The ?A*?B row is repeated per fabric in the order added, ?A taking the name and ?B
            // the count, and GR_Data is replaced by PartName.
            Assert.Equal("A:F1*2~A:F2*1~N:Front~", info.GetPartInfo());
        }

        [Fact]
        public void PartInfo_CountsRowsAndLongestRowOfExpandedText()
        {
            var info = new MyuPartInfo { infoString = "A:?A*?B~N:GR_Data~", PartName = "Front" };
            info.AddFabric("F1", 2);
            info.AddFabric("F2", 1);

            Assert.Equal(3, info.GetRowCount());
            // The longest row, N:Front, has 7 characters without its ~, while A:F1*2 has 6.
            Assert.Equal(7, info.GetMaxLength());
        }
    }
}
