/*
 * Checks that the export unit survives a save and reload of the settings file, and that opening
 * and submitting the export dialog leaves a stored inch unit unchanged.
 */
using System;
using System.IO;
using Seldevik.Babel.OptionViewModels;
using Xunit;

namespace Babel.Tests.Babel
{
    public class ExportSettingFileTests
    {
        [Fact]
        public void ExportSetting_WrittenBySettingFileWriter_IsReadBackBySettingFileReader()
        {
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OptionsSetting.xml");
            // The settings file sits beside the program and is shared, so its contents are kept
            // here and put back, or the file is deleted, once the test ends.
            var original = File.Exists(path) ? File.ReadAllText(path) : null;
            try
            {
                new ExportSetting { Unit = "UNIT_INCH_FORMAT" }.Save();

                var loaded = new ExportSetting();
                loaded.Load();
                Assert.Equal("UNIT_INCH_FORMAT", loaded.Unit);
            }
            finally
            {
                if (original != null) File.WriteAllText(path, original); else File.Delete(path);
            }
        }

        [Fact]
        public void ExportDialog_OpenedOnStoredInchCode_KeepsInchOnSubmit()
        {
            var setting = new ExportSetting { Unit = "UNIT_INCH_FORMAT" };

            // Submitting the dialog writes its choices back into the same ExportSetting object,
            // which is why the unit is checked on setting afterwards.
            new ExportViewModel(setting, "Astm").Submit();

            Assert.Equal("UNIT_INCH_FORMAT", setting.Unit);
        }
    }
}
