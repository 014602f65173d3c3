/*
 * Supplies a description text read from the application's resources by a key stored at
 * construction.
 */
namespace Seldevik.PGM.Models {
    using System.ComponentModel;
    using System.Globalization;


    public class LocalizedDescriptionAttribute : DescriptionAttribute {

        private string resourceName;

        public LocalizedDescriptionAttribute(string resourceName) {
            this.resourceName = resourceName;
        }

        /// <summary>
        /// Read on each access, so a change of resource culture shows on the next read.
        /// </summary>
        public override string Description {
            get {
                CultureInfo culture = Properties.Resources.Culture;
                string str = Properties.Resources.ResourceManager.GetString(this.resourceName, culture);
                return str;
            }
        }
    }
}
