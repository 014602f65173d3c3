using System;
using System.ComponentModel.Composition;

namespace Seldevik.Addins
{
    /// <summary>
    /// Attribuut voor het combineren van metadata voor bestands converters.
    /// </summary>
    [MetadataAttribute, AttributeUsage(AttributeTargets.Class)]
    public class FileConverterMetadata : ExportAttribute
    {
        /// <summary>
        /// Plain storage for the named attribute arguments read by MEF as converter metadata.
        /// </summary>
        private string inputDescription;
        /// <summary>
        /// Extensions are kept as given, including the leading dot, since page sources turn the
        /// first output extension into a temporary file name.
        /// </summary>
        private string[] inputExtensions;

        private string outputDescription;
        /// <summary>
        /// The first entry is used as the extension of the converted temporary file, so at least
        /// one must be given when the converter is used.
        /// </summary>
        private string[] outputExtensions;

        /// <summary>
        /// Initialiseert een nieuwe instantie van de <see cref="FileConverterMetadata" />      class.
        /// </summary>
        public FileConverterMetadata()
            : base(typeof(IFileConverterMetadata))
        {
        }

        /// <summary>
        /// Haalt een beschrijving op of stelt een beschrijving in van het invoerbestands-type van 
        /// het bestand.
        /// </summary>
        public string InputDescription
        {
            get
            {
                return this.inputDescription;
            }
            set
            {
                this.inputDescription = value;
            }
        }

        /// <summary>
        /// Haalt de extensies op of stelt de extensies in van het invoerbestands-type van 
        /// het bestand.
        /// </summary>
        public string[] InputExtensions
        {
            get
            {
                return this.inputExtensions;
            }
            set
            {
                this.inputExtensions = value;
            }
        }

        /// <summary>
        /// Haalt de beschrijving op of stelt de beschrijving in van het uitvoerbestands-type van 
        /// het bestand.
        /// </summary>
        public string OutputDescription
        {
            get
            {
                return outputDescription;
            }
            set
            {
                outputDescription = value;
            }
        }

        /// <summary>
        /// Haalt de extensies op of stelt de extensies in van het uitvoerbestands-type van 
        /// het bestand.
        /// </summary>
        public string[] OutputExtensions
        {
            get
            {
                return outputExtensions;
            }
            set
            {
                outputExtensions = value;
            }
        }
    }
}
