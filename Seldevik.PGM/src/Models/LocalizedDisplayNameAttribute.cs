/*
 * Supplies a display name read from the application's resources by a key stored at construction,
 * replacing the base text.
 */
namespace Seldevik.PGM.Models {
    using System.ComponentModel;
    using System.Globalization;
    
    
    public class LocalizedDisplayNameAttribute : DisplayNameAttribute {
        
        private string resourceName;
        
        public LocalizedDisplayNameAttribute(string resourceName) {
            this.resourceName = resourceName;
        }
        
        /// <summary>
        /// Not cached: each read looks up the key again under the current resource culture.
        /// </summary>
        public override string DisplayName {
            get {
                CultureInfo culture = Properties.Resources.Culture;
                string str = Properties.Resources.ResourceManager.GetString(this.resourceName, culture);
                return str;
            }
        }
    }
}
