/*
 * Exports the string keys of three Actipro products to ResX templates and loads translations back
 * from embedded resources. CreateResXFiles walks each product's SRName enum and writes one entry
 * per name, with an empty value and the product's current text as the comment. Each localizer
 * reverses this for one product: it reads every enum name from a compiled resource set and
 * installs the non-empty results as custom strings. The enums are the only link between the two
 * sides, so the entry keys match what SR expects.
 */
using ActiproSoftware.Products.Editors;
using ActiproSoftware.Products.Ribbon;
using ActiproSoftware.Products.Shared;
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Text;

namespace Seldevik.Actipro
{
    public static class CustomStringResXGenerator
    {
        /// <summary>
        /// Writes three files to paths relative to the working directory. Each writer produces its
        /// file when its using scope disposes it, so the Ribbon file is complete only once the
        /// method returns.
        /// </summary>
        public static void CreateResXFiles()
        {
            Console.WriteLine("Generating ResX files...");
            using (var sharedWriter = new ResXResourceWriter("Editors.cs.resx"))
            {
                foreach (var name in Enum.GetNames(typeof(ActiproSoftware.Products.Shared.SRName)))
                {
                    var comment = ActiproSoftware.Products.Shared.SR.GetString(name);
                    // The value is left empty for the translation, and the comment keeps the
                    // product's current text for reference.
                    ResXDataNode node = new(name, string.Empty)
                    {
                        Comment = comment,
                    };
                    sharedWriter.AddResource(node);
                }
            }
            Console.WriteLine("Generated Editors.cs.resx!");

            using (var editorsWriter = new ResXResourceWriter("Editors.cs-CZ.resx"))
            {
                foreach (var name in Enum.GetNames(typeof(ActiproSoftware.Products.Editors.SRName)))
                {
                    string comment = ActiproSoftware.Products.Editors.SR.GetString(name);
                    ResXDataNode node = new(name, string.Empty)
                    {
                        Comment = comment,
                    };
                    editorsWriter.AddResource(node);
                }
            }
            Console.WriteLine("Generated Editors.cs-CZ.resx!");

            using var ribbonWriter = new ResXResourceWriter("Ribbon.cs.resx");
            foreach (var name in Enum.GetNames(typeof(ActiproSoftware.Products.Ribbon.SRName)))
            {
                string comment = ActiproSoftware.Products.Ribbon.SR.GetString(name);
                ResXDataNode node = new(name, string.Empty)
                {
                    Comment = comment,
                };
                ribbonWriter.AddResource(node);
            }
        }
    }

    public class EditorsLocalizer
    {
        public static void Localize(CultureInfo cultureInfo)
        {
            // Clearing first means overrides from an earlier call do not survive, and names that
            // resolve to null or empty are left without a custom string.
            ActiproSoftware.Products.Editors.SR.ClearCustomStrings();
            // GetString resolves cultureInfo against resources with this base name in this
            // assembly and falls back through parent cultures to the neutral set. A name found
            // nowhere yields null and is skipped.
            var resources = new ResourceManager("Seldevik.Actipro.Localization.Editors.cs-CZ", typeof(CustomStringResXGenerator).Assembly);
            foreach (var name in Enum.GetNames(typeof(ActiproSoftware.Products.Editors.SRName)))
            {
                var customString = resources.GetString(name, cultureInfo);
                if (!string.IsNullOrEmpty(customString))
                    ActiproSoftware.Products.Editors.SR.SetCustomString(name, customString);
            }
        }
    }

    public class RibbonLocalizer
    {
        public static void Localize(CultureInfo cultureInfo)
        {
            ActiproSoftware.Products.Ribbon.SR.ClearCustomStrings();
            var resources = new ResourceManager("Seldevik.Actipro.Localization.Ribbon.cs-CZ", typeof(CustomStringResXGenerator).Assembly);
            foreach (var name in Enum.GetNames(typeof(ActiproSoftware.Products.Ribbon.SRName)))
            {
                var customString = resources.GetString(name, cultureInfo);
                if (!string.IsNullOrEmpty(customString))
                    ActiproSoftware.Products.Ribbon.SR.SetCustomString(name, customString);
            }
        }
    }

    public class SharedLocalizer
    {
        public static void Localize(CultureInfo cultureInfo)
        {
            ActiproSoftware.Products.Shared.SR.ClearCustomStrings();
            // Uses the same assembly as the other localizers, reached through a different type.
            var resources = new ResourceManager("Seldevik.Actipro.Localization.Shared.cs-CZ", typeof(SharedLocalizer).Assembly);
            foreach (var name in Enum.GetNames(typeof(ActiproSoftware.Products.Shared.SRName)))
            {
                var customString = resources.GetString(name, cultureInfo);
                if (!string.IsNullOrEmpty(customString))
                    ActiproSoftware.Products.Shared.SR.SetCustomString(name, customString);
            }
        }
    }
}
