/*
 * Tests the Actipro localization helpers. The generated .resx templates must hold every string
 * key, with an empty value and the built-in text as the comment. Localizing the Ribbon to Czech
 * must wipe a custom string left from before, while the built-in texts stay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using Seldevik.Actipro;
using Xunit;
using RibbonSR = ActiproSoftware.Products.Ribbon.SR;
using RibbonSRName = ActiproSoftware.Products.Ribbon.SRName;

namespace Babel.Tests.Wpf
{
    public class ActiproLocalizationTests
    {
        /// <summary>
        /// With data nodes turned on, each entry keeps its comment; the result maps each key to its
        /// value and comment.
        /// </summary>
        static Dictionary<string, (string Value, string Comment)> ReadResX(string path)
        {
            using var reader = new ResXResourceReader(path) { UseResXDataNodes = true };
            return reader.Cast<DictionaryEntry>().Select(e => (ResXDataNode)e.Value)
                .ToDictionary(n => n.Name, n => ((string)n.GetValue((ITypeResolutionService)null), n.Comment));
        }

        /// <summary>
        /// The keys must be exactly the enum's names, and each entry must have an empty value, with
        /// the built-in text for that name as its comment.
        /// </summary>
        static void AssertTemplate(string path, Type names, Func<string, string> builtIn)
        {
            var entries = ReadResX(path);
            Assert.Equal(Enum.GetNames(names).OrderBy(n => n), entries.Keys.OrderBy(n => n));
            foreach (var entry in entries)
            {
                Assert.Equal(string.Empty, entry.Value.Value);
                Assert.Equal(builtIn(entry.Key), entry.Value.Comment);
            }
        }

        [Fact]
        public void CreateResXFiles_WritesEveryKeyWithEmptyValueAndBuiltInTextAsComment()
        {
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            // CreateResXFiles writes into the working directory, so the test switches to a
            // temporary folder and switches back before asserting.
            var previous = Environment.CurrentDirectory;
            try
            {
                Environment.CurrentDirectory = folder;
                CustomStringResXGenerator.CreateResXFiles();
            }
            finally
            {
                Environment.CurrentDirectory = previous;
            }
            try
            {
                // Editors.cs.resx carries the Shared product's keys, while Editors.cs-CZ.resx
                // carries the Editors product's keys.
                AssertTemplate(Path.Combine(folder, "Editors.cs.resx"), typeof(ActiproSoftware.Products.Shared.SRName), ActiproSoftware.Products.Shared.SR.GetString);
                AssertTemplate(Path.Combine(folder, "Editors.cs-CZ.resx"), typeof(ActiproSoftware.Products.Editors.SRName), ActiproSoftware.Products.Editors.SR.GetString);
                AssertTemplate(Path.Combine(folder, "Ribbon.cs.resx"), typeof(RibbonSRName), RibbonSR.GetString);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void RibbonLocalizer_WithShippedResources_ClearsCustomStringsAndKeepsBuiltInTexts()
        {
            var names = Enum.GetNames(typeof(RibbonSRName));
            var builtIn = names.ToDictionary(n => n, RibbonSR.GetString);
            // A custom string set before localizing must be gone afterwards.
            RibbonSR.SetCustomString(names[0], "left over from an earlier culture");

            RibbonLocalizer.Localize(new CultureInfo("cs-CZ"));

            // Every name reads as the built-in text again, including the one set above.
            Assert.All(names, n => Assert.Equal(builtIn[n], RibbonSR.GetString(n)));
        }
    }
}
