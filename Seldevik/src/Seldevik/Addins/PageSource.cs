/*
 * Lazily produces the pages of one source file by chaining an optional file converter, a required
 * file reader and an optional object converter, each supplied as a MEF Lazy export with metadata.
 * GetPage runs the chain for a page index: convert the file to a temporary path, read it, convert
 * the read object, then cache the result per index. PageCount is computed once from whichever
 * stage declares MayHasPages, with the reader taking precedence over the object converter. An
 * export's value is only created when its stage is used, or by ToString.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using Seldevik.IO;

namespace Seldevik.Addins
{
    public class PageSource : IPageSource
    {
        /// <summary>
        /// Finished pages keyed by index; filled by GetPage and never cleared.
        /// </summary>
        private Dictionary<int, object> pages = new Dictionary<int, object>();
        private string sourceFileName;

        private Lazy<IFileConverter, IFileConverterMetadata> fileConverter;
        private Lazy<IFileReader, IFileReaderMetadata> fileReader;
        /// <summary>
        /// Whole-file read result, kept only when GetPageCount needs it for a paged object
        /// converter; GetPage does not reuse it.
        /// </summary>
        private object source;
        private Lazy<IObjectConverter, IObjectConverterMetadata> objectConverter;
        /// <summary>
        /// Null until PageCount is first read, then holds the computed count.
        /// </summary>
        private int? pageCount;

        /// <summary>
        /// The factories cover three chains: reader only, reader plus object converter, or file
        /// converter plus reader; none combines all three.
        /// </summary>
        public static IPageSource Create(string fileName, Lazy<IFileReader, IFileReaderMetadata> fileReader)
        {
            return new PageSource(fileName, null, fileReader, null);
        }

        public static IPageSource Create(string fileName, Lazy<IFileReader, IFileReaderMetadata> fileReader, Lazy<IObjectConverter, IObjectConverterMetadata> objectConverter)
        {
            return new PageSource(fileName, null, fileReader, objectConverter);
        }


        public static IPageSource Create(string fileName, Lazy<IFileConverter, IFileConverterMetadata> fileConverter, Lazy<IFileReader, IFileReaderMetadata> fileReader)
        {
            return new PageSource(fileName, fileConverter, fileReader, null);
        }

        private PageSource(string sourceFileName, Lazy<IFileConverter, IFileConverterMetadata> fileConverter, Lazy<IFileReader, IFileReaderMetadata> fileReader, Lazy<IObjectConverter, IObjectConverterMetadata> objectConverter)
        {
            // Only the file name and reader are mandatory; converters may be null and every later
            // step checks for that.
            if (sourceFileName == null)
                throw new ArgumentNullException("sourceFileName");

            if (fileReader == null)
                throw new ArgumentNullException("fileReader");

            this.sourceFileName = sourceFileName;

            this.fileConverter = fileConverter;
            this.objectConverter = objectConverter;
            this.fileReader = fileReader;
        }

        /// <summary>
        /// Returns the reader as IPagedFileReader only when its metadata declares MayHasPages and
        /// its value implements the interface; otherwise null, which makes ReadFile fall back to a
        /// whole-file read.
        /// </summary>
        private IPagedFileReader FileReader_IPagedReader
        {
            get
            {
                if (fileReader == null)
                    return null;

                if (fileReader.Metadata.MayHasPages)
                    return fileReader.Value as IPagedFileReader;

                return null;
            }
        }

        private IPagedObjectConverter ObjectConverter_IPagedConverter
        {
            get
            {
                if (objectConverter == null)
                    return null;

                if (objectConverter.Metadata.MayHasPages)
                    return objectConverter.Value as IPagedObjectConverter;

                return null;
            }
        }

        public int PageCount
        {
            get
            {
                if (!pageCount.HasValue)
                    pageCount = this.GetPageCount();

                return pageCount.Value;
            }
        }

        public int GetPageCount()
        {
            // One page unless the object converter or the reader declares MayHasPages.
            if ((objectConverter == null || !objectConverter.Metadata.MayHasPages) && !fileReader.Metadata.MayHasPages)
                return 1;

            if (fileReader.Metadata.MayHasPages)
            {
                IPagedFileReader fileReader_IPagedReader = fileReader.Value as IPagedFileReader;

                if (fileConverter == null)
                    return fileReader_IPagedReader.GetPageCount(sourceFileName);

                // The reader has to count pages in the converted output, so the source is
                // converted into a temp file named with the converter's first output extension,
                // disposed by the using block after counting.
                using (TempFile tempFile = TempFile.Create(fileConverter.Metadata.OutputExtensions.First()))
                {

                    fileConverter.Value.Convert(sourceFileName, tempFile.FullPath);
                    return fileReader_IPagedReader.GetPageCount(tempFile.FullPath);
                }
            }

            if (objectConverter != null && objectConverter.Metadata.MayHasPages)
            {
                IPagedObjectConverter objectConverter_IPagedConverter = objectConverter.Value as IPagedObjectConverter;

                // The read result is kept so a repeated call does not read the file again.
                if (source == null)
                    source = fileReader.Value.Read(sourceFileName);

                return objectConverter_IPagedConverter.GetPageCount(source);
            }

            return 1;
        }

        public object GetPage(int pageIndex)
        {
            if (pages.ContainsKey(pageIndex))
                return pages[pageIndex];

            // Each uncached page converts the source file again, to a new temp file name. Example:
            // a paged TIFF reader with no converters returns frame 2 of the original file for page
            // 2.
            string convertedFileName = ConvertFile(sourceFileName);
            object fileReaderSource = ReadFile(convertedFileName, pageIndex);
            object objectConverterSource = ConvertSource(fileReaderSource, pageIndex);

            // Only pages from a fully completed chain are cached; an exception in any stage leaves
            // the index uncached.
            pages.Add(pageIndex, objectConverterSource);

            return objectConverterSource;

        }

        private string ConvertFile(string sourceFileName)
        {
            if (fileConverter == null)
                return sourceFileName;

            string destinationFileName = TempFile.GetFileName(fileConverter.Metadata.OutputExtensions.First());
            fileConverter.Value.Convert(sourceFileName, destinationFileName);

            return destinationFileName;
        }

        private object ReadFile(string convertedFileName, int pageIndex)
        {
            IPagedFileReader fileReader_IPagedReader = FileReader_IPagedReader;

            // A non-paged reader ignores pageIndex and returns the whole file's content for every
            // index.
            if (fileReader_IPagedReader == null)
                return fileReader.Value.Read(convertedFileName);

            return fileReader_IPagedReader.Read(convertedFileName, pageIndex);
        }

        private object ConvertSource(object fileReaderSource, int pageIndex)
        {
            if (objectConverter == null)
                return fileReaderSource;

            IPagedObjectConverter objectConverter_IPagedConverter = ObjectConverter_IPagedConverter;

            // A non-paged object converter converts the whole read object regardless of pageIndex.
            if (objectConverter_IPagedConverter == null)
                return objectConverter.Value.ConvertObject(fileReaderSource);

            return objectConverter_IPagedConverter.ConvertPagedObject(fileReaderSource, pageIndex);
        }

        public override string ToString()
        {
            StringBuilder result = new StringBuilder();
            result.Append(GetType().Name);
            result.Append(" (FileName : ");
            result.Append(sourceFileName);

            result.Append(", FileConverter : ");
            // Reading Value here creates each export that has not been created yet.
            result.Append(fileConverter == null ? "Null" : fileConverter.Value.ToString());
            result.Append(", FileReader : ");
            result.Append(fileReader == null ? "Null" : fileReader.Value.ToString());
            result.Append(", ObjectConverter : ");
            result.Append(objectConverter == null ? "Null" : objectConverter.Value.ToString());
            result.Append(")");
            return result.ToString();
        }
    }
}
