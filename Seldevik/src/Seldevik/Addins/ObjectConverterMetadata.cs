using System;
using System.ComponentModel.Composition;

namespace Seldevik.Addins
{
    /// <summary>
    /// Attribuut voor het combineren van metadata voor object converters.
    /// </summary>
    [MetadataAttribute, AttributeUsage(AttributeTargets.Class)]
    public class ObjectConverterMetadata : ExportAttribute, IObjectConverterMetadata
    {
        /// <summary>
        /// Stored values are exposed to MEF as metadata; none are checked or defaulted beyond the
        /// field defaults.
        /// </summary>
        private Type inputType;
        private Type outputType;
        /// <summary>
        /// Defaults to false, so a converter is treated as single-page unless the attribute sets
        /// this.
        /// </summary>
        private bool mayHasPages;

        /// <summary>
        /// Initialiseert een nieuwe instantie van de <see cref="ObjectConverterMetadata" />      class.
        /// </summary>
        public ObjectConverterMetadata()
            : base(typeof(IObjectConverterMetadata))
        {
        }

        /// <summary>
        /// Haalt het invoertype op of stelt het invoertype in.
        /// </summary>
        public Type InputType
        {
            get
            {
                return inputType;
            }
            set
            {
                inputType = value;
            }
        }

        /// <summary>
        /// Haalt het uitvoertype op of stelt het uitvoertype in.
        /// </summary>
        public Type OutputType
        {
            get
            {
                return outputType;
            }
            set
            {
                outputType = value;
            }
        }

        public bool MayHasPages
        {
            get
            {
                return mayHasPages;
            }
            set
            {
                mayHasPages = value;
            }
        }
    }
}
