/*
 * Reads TIFF files as WPF BitmapSource pages, exported to MEF as a plugin and file reader whose
 * metadata marks it as paged. Every entry point, generic or not, ends in the generic paged Read or
 * GetPageCount, so a plain Read returns frame 0. Each call opens the file afresh, and no state is
 * kept between calls.
 */
using System.Windows.Media.Imaging;
using System.Collections.Generic;                             // For use with Lists 
using System.IO;		                                      // For use with streaming
using System.ComponentModel.Composition;

namespace Seldevik.Addins
{
    [Export(typeof(IPlugin))]
    [Export(typeof(IFileReader))]
    [FileReaderMetadata(OutputType = typeof(BitmapSource), InputDescription = "Tiff Bitmap", InputExtensions = new string[] { ".tif", ".tiff" }, MayHasPages = true)]
    public class TiffBitmapSourceReader : IPlugin, IFileReader, IFileReader<BitmapSource>, IPagedFileReader<BitmapSource>, IPagedFileReader
    {

        BitmapSource IFileReader<BitmapSource>.Read(string fileName)
        {
            return this.Read(fileName);
        }

        object IFileReader.Read(string fileName)
        {
            return this.Read(fileName);
        }

        public BitmapSource Read(string fileName)
        {
            return ((IPagedFileReader<BitmapSource>)this).Read(fileName, 0);
        }

        int IPagedFileReader<BitmapSource>.GetPageCount(string fileName)
        {
            // FileShare.ReadWrite lets the file be opened while other handles have it open for
            // reading or writing.
            using (FileStream fileStream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                // The whole file is decoded just to count its frames; a three-page TIFF returns 3.
                TiffBitmapDecoder source = new TiffBitmapDecoder(fileStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                return source.Frames.Count;
            }
        }

        BitmapSource IPagedFileReader<BitmapSource>.Read(string fileName, int pageIndex)
        {
            using (FileStream stream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {

                // BitmapCacheOption.OnLoad loads the image data into memory during decoding, so
                // the returned frame stays usable after the using block closes the stream.
                TiffBitmapDecoder source = new TiffBitmapDecoder(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                // pageIndex is zero-based; an index outside the frame collection throws.
                return source.Frames[pageIndex];

            }
        }

        int IPagedFileReader.GetPageCount(string fileName)
        {
            return ((IPagedFileReader<BitmapSource>)this).GetPageCount(fileName);
        }

        object IPagedFileReader.Read(string fileName, int pageIndex)
        {
            return ((IPagedFileReader<BitmapSource>)this).Read(fileName, pageIndex);
        }

    }
}
