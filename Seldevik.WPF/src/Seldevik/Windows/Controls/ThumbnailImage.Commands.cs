using System.Windows.Input;

namespace Seldevik.Windows.Controls
{
    public partial class ThumbnailImage
    {
        /// <summary>
        /// Reloading needs an id to save under and an address to download from.
        /// </summary>
        void CanReloadThumbnailImage (object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CacheId != null && UriSource != null;
        }
    }
}
