using System;
using System.Security.Cryptography;
using Seldevik;
using Seldevik.IO;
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
            builder.IncludeAllFiles = true;
            builder.IncludeAvailableFiles = true;

            Assert.Equal("Available Graphics Files|*.amx;*.pax|AMX file|*.amx|PAX file|*.pax;*.amx|All Files|*.*", builder.ToString());
        }

        [Fact]
        public void FileFilter_MergesAndSortsByDescription()
        {
            var builder = new FileFilterBuilder { MergeByDescription = true, SortByDescription = true }
                .Append("Pattern", "dxf")
                .Append("Image", "png")
                .Append("Pattern", "rul");

            Assert.Equal("Image|*.png|Pattern|*.dxf;*.rul", builder.ToString());
        }

        [Fact]
        public void UnitConvert_AsTheDxfReadersWritersAndHpglBuilderCallIt()
        {
            Assert.Equal(1.0, UnitConvert.MMToInch(25.4), 9);
            Assert.Equal(25.4, UnitConvert.InchToMM(1.0), 9);
            Assert.Equal(25.4, UnitConvert.DIPToMM(96.0), 9);
            Assert.Equal(96.0, UnitConvert.MMToDIP(25.4), 9);
        }

        [Fact]
        public void DESEncrypt_RoundTripsAndRefusesAWrongKey()
        {
            const string plain = "plain text";
            string encrypted = DESEncrypt.Encrypt(plain);

            Assert.Equal(plain, DESEncrypt.Decrypt(encrypted));
            string wrong;
            try { wrong = DESEncrypt.Decrypt(encrypted, "OtherKey"); }
            catch (CryptographicException) { wrong = null; }
            Assert.NotEqual(plain, wrong);
            Assert.ThrowsAny<Exception>(() => DESEncrypt.Decrypt(encrypted, "short"));
        }
    }
}
