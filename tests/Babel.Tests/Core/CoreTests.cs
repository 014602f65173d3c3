using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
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
        public void TempFile_FromExtension_IsUniqueAndDeletedOnDispose()
        {
            string path;
            using (TempFile first = TempFile.Create(".amx"), second = TempFile.Create(".amx"))
            {
                path = first.FullPath;
                Assert.Equal(".amx", Path.GetExtension(path));
                Assert.NotEqual(path, second.FullPath);
                File.WriteAllText(path, "x");
            }
            Assert.False(File.Exists(path));
        }

        [Fact]
        public void TempFile_FromFileName_KeepsNameAndGivesAWorkingFolder()
        {
            string folder;
            using (TempFile temp = TempFile.Create("temp.dxf"))
            {
                Assert.Equal("temp.dxf", Path.GetFileName(temp.FullPath));
                folder = Path.GetDirectoryName(temp.FullPath);
                // Converters write their output into this folder.
                File.WriteAllText(Path.Combine(folder, "out.amx"), "x");
            }
            Assert.False(Directory.Exists(folder));
        }

        [Fact]
        public void UnitConvert_AsTheDxfWritersAndHpglBuilderCallIt()
        {
            Assert.Equal(1.0, UnitConvert.MMToInch(25.4), 9);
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

        [Fact]
        public void EncryptionTranslator_AcceptsOnlyTheKeyOfItsOwnText()
        {
            string hash;
            using (var md5 = MD5.Create())
                hash = BitConverter.ToString(md5.ComputeHash(Encoding.Unicode.GetBytes("text one"))).Replace("-", "");

            Assert.True(EncryptionTranslator.DecrytionString("text one", "ent:" + hash));
            Assert.False(EncryptionTranslator.DecrytionString("text two", "ent:" + hash));
        }
    }
}
