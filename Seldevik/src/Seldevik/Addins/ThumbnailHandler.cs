using System.IO;

namespace Seldevik.Addins
{
    /// <summary>
    /// ThumbnailHandler base class.
    /// </summary>
    public abstract class ThumbnailHandler : IThumbnailHandler, IFileThumbnailHandler
    {
        /// <summary>
        /// Gets the thumbnail image.
        /// </summary>
        /// <param name="stream">Bestandsstroom waarvoor het thumbnail dient worden gemaakt.</param>
        /// <param name="size">The size.</param>
        public abstract System.Windows.Media.Imaging.BitmapSource GetThumbnailImage(Stream stream, int size);

        /// <summary>
        /// Gets the thumbnail image.
        /// </summary>
        /// <param name="fileName">Pad van het bestand waarvoor het thumbnail dient worden gemaakt.</param>
        /// <param name="size">The size.</param>
        public System.Windows.Media.Imaging.BitmapSource GetThumbnailImage(string fileName, int size)
        {
            // The file is opened read-only and closed after the stream overload returns, so that
            // overload must not keep the stream.
            using (FileStream stream = File.OpenRead(fileName))
            {
                // Subclasses supply the actual decoding for the requested size.
                return GetThumbnailImage(stream, size);
            }
        }
    }
}
