/*
 * A MEF export attribute placed on classes. It exports the decorated class under the
 * IFileReaderMetadata contract type. Because it is also a MetadataAttribute, its public properties
 * are published as that export's metadata, and importers can read them without creating the class.
 * Each property is a plain get/set over its own backing field, with no checks.
 */
using System;
using System.ComponentModel.Composition;

namespace Seldevik
{
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class)]
    public class FileReaderMetadata : ExportAttribute, IFileReaderMetadata
    {

        private string m_InputDescription;
        private string[] m_InputExtensions;
        private Type m_OutputType;
        private bool m_mayHasPages;
        private bool m_HasPagedObjectConverter;


        #region Export

        /// <summary> 
        /// Creates a new instance of an FileReaderMetadata. 
        /// </summary> 
        public FileReaderMetadata():
            base(typeof(IFileReaderMetadata))
        { }
           
              

        #endregion


        public string InputDescription
        {
            get
            {
                return this.m_InputDescription;
            }
            set
            {
                this.m_InputDescription = value;
            }
        }



        /// <summary>
        /// The array reference is stored as given, not copied; it stays null unless the attribute
        /// usage sets it.
        /// </summary>
        public string[] InputExtensions
        {
            get
            {
                return this.m_InputExtensions;
            }
            set
            {
                this.m_InputExtensions = value;
            }
        }


        public Type OutputType
        {
            get
            {
                return this.m_OutputType;
            }
            set
            {
                this.m_OutputType = value;
            }
        }

        /// <summary>
        /// Both flags default to false when the attribute usage leaves them out.
        /// </summary>
        public bool MayHasPages
        {
            get
            {
                return this.m_mayHasPages;
            }
            set
            {
                this.m_mayHasPages = value;
            }
        }

        public bool HasPagedObjectConverter
        {
            get
            {
                return this.m_HasPagedObjectConverter;
            }
            set
            {
                this.m_HasPagedObjectConverter = value;
            }
        }
    }
}
