/*
 * Gives a property-grid category text read from the application's resources by a key.
 */
namespace Seldevik.PGM.Models {
    using System.ComponentModel;
    using System.Globalization;


    public class LocalizedCategoryAttribute : CategoryAttribute {

        private string resourceName;

        public LocalizedCategoryAttribute(string resourceName) {
            this.resourceName = resourceName;
        }

        /// <summary>
        /// Ignores the passed value; the stored key is looked up in the resource culture.
        /// </summary>
        protected override string GetLocalizedString(string value) {
            CultureInfo culture = Properties.Resources.Culture;
            string str = Properties.Resources.ResourceManager.GetString(this.resourceName, culture);
            return str;
        }
    }
}
