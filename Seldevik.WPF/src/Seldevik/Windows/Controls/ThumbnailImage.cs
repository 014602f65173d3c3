using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Net.Cache;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Seldevik.Text;

namespace Seldevik.Windows.Controls
{
    /// <summary>
    /// Thumbnail image stored on the disk and downloaded from the network if missing.
    /// </summary>
    public partial class ThumbnailImage : Control
    {
        #region Static
        /// <summary>
        /// Links cache identifiers to linked thumbnails.
        /// </summary>
        static IDictionary<string, IList<WeakReference>> _aliveInstances
            = new ConcurrentDictionary<string, IList<WeakReference>> ();

        /// <summary>
        /// Gets linked images still marked as alive.
        /// </summary>
        static IEnumerable<ThumbnailImage> GetAlive (string cacheId)
        {
            if (!_aliveInstances.ContainsKey (cacheId))
                return Enumerable.Empty<ThumbnailImage> ();

            // Entries whose target was collected are skipped but stay in the list.
            return _aliveInstances[cacheId].Where (r => r.IsAlive).Select (r => r.Target as ThumbnailImage);
        }

        /// <summary>
        /// Creates a new instance of a bitmap image.
        /// </summary>
        static BitmapImage NewImage (Uri imageSource, int decodeWidth)
        {
            var image = new BitmapImage ();
            image.BeginInit ();
            // OnLoad reads the file fully at EndInit and releases it, so the cached file can later
            // be overwritten by a download or deleted by Reset while the picture is shown.
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.UriSource = imageSource;
            image.CreateOptions = BitmapCreateOptions.None;
            // Only the width is given, so the height keeps the aspect ratio: at the default 48, a
            // 480 by 320 file decodes to 48 by 32.
            image.DecodePixelWidth = decodeWidth;
            image.EndInit ();
            return image;
        }

        static void CacheIdChanged (object sender, DependencyPropertyChangedEventArgs e)
        {
            var self = sender as ThumbnailImage;
            if (self == null)
                return;

            // Leaving the old group; its list stays in the dictionary even when emptied.
            var oldValue = e.OldValue as string;
            if (oldValue != null && _aliveInstances.ContainsKey (oldValue))
            {
                var reference = _aliveInstances[oldValue].FirstOrDefault (r => r.Target == self);
                if (reference != null)
                    _aliveInstances[oldValue].Remove (reference);
            }

            var newValue = e.NewValue as string;
            if (newValue == null)
                return;

            var ai = GetAlive (newValue);
            // A newcomer copies the reloading and error state of an existing member, so the group
            // shows one state.
            if (ai.Count () > 0)
            {
                var otherThumbnail = ai.First ();
                var alivei = _aliveInstances[newValue];
                self.SetValue (DownloadErrorProperty, otherThumbnail.DownloadError);
                alivei.Add (new WeakReference (self));
                self.SetValue (IsReloadingProperty, otherThumbnail.IsReloading);
            }
            else
            {
                self.SetValue (IsReloadingProperty, false);
                self.SetValue (DownloadErrorProperty, null);
                // Replacing the list also drops references to collected controls left under this
                // id.
                _aliveInstances[newValue] = new List<WeakReference> (new WeakReference[] { new WeakReference (self) });
            }

            // Only a change of CacheId loads the picture. CacheFolder, ThumbnailWidth and
            // FallbackSource have no change callback, so they must be set before CacheId to apply
            // here. With no file and no FallbackSource the image has no source.
            Uri realImagePath;
            var filePath = Path.Combine (self.CacheFolderName, self.CacheId);
            if (File.Exists (filePath))
                realImagePath = new Uri (filePath);
            else
                realImagePath = self.FallbackSource;

            var value = realImagePath == null ? null : NewImage (realImagePath, self.ThumbnailWidth);
            self.SetValue (BitmapImageProperty, value);
        }

        /// <summary>
        /// Command which can be bound to a button to reload the image from the network.
        /// </summary>
        public static readonly RoutedCommand ReloadCommand = new RoutedCommand (
            "ReloadThumbnail", typeof (ThumbnailImage));

        /// <summary>
        /// Command which can be bound to a button to reset the image to the fallback one.
        /// </summary>
        public static readonly RoutedCommand ResetCommand = new RoutedCommand (
            "ResetThumbnail", typeof (ThumbnailImage));

        /// <summary>
        /// Folder name where images are cached.
        /// </summary>
        public static readonly DependencyProperty CacheFolderProperty = DependencyProperty
            .Register ("CacheFolder", typeof (string), typeof (ThumbnailImage));

        /// <summary>
        /// Image identifirt, for example EAN code.
        /// </summary>
        public static readonly DependencyProperty CacheIdProperty = DependencyProperty
            .Register ("CacheId", typeof (string), typeof (ThumbnailImage),
            new PropertyMetadata (CacheIdChanged));

        /// <summary>
        /// The width at which the bitmap is decoded (usually different than the original one).
        /// </summary>
        public static readonly DependencyProperty ThumbnailWidthProperty = DependencyProperty
            .Register ("ThumbnailWidth", typeof (int), typeof (ThumbnailImage),
            new PropertyMetadata (48));

        /// <summary>
        /// Image displayed when the full thumbnail fails to load.
        /// </summary>
        public static readonly DependencyProperty FallbackSourceProperty = DependencyProperty
            .Register ("FallbackSource", typeof (Uri), typeof (ThumbnailImage));

        /// <summary>
        /// Image source to download.
        /// </summary>
        public static readonly DependencyProperty UriSourceProperty = DependencyProperty
            .Register ("UriSource", typeof (Uri), typeof (ThumbnailImage));

        internal static readonly DependencyPropertyKey BitmapImageProperty = DependencyProperty.RegisterReadOnly (
            "BitmapImage", typeof (BitmapImage), typeof (ThumbnailImage), new PropertyMetadata (null));

        /// <summary>
        /// True when the image is being downloaded from the network.
        /// </summary>
        public static readonly DependencyPropertyKey IsReloadingProperty = DependencyProperty
            .RegisterReadOnly ("IsReloading", typeof (bool), typeof (ThumbnailImage),
            new UIPropertyMetadata (false));

        /// <summary>
        /// Exception which occurred when the download process from the network terminated (has priority over IsReloading).
        /// </summary>
        public static readonly DependencyPropertyKey DownloadErrorProperty = DependencyProperty
            .RegisterReadOnly ("DownloadError", typeof (Exception), typeof (ThumbnailImage),
                new UIPropertyMetadata (null));
        #endregion

        /// <summary>
        /// Reloads the thumnail images linked to the cache id.
        /// </summary>
        /// <param name="id">The cache id.</param>
        /// <param name="imageSource">Downloadable source for this image.</param>
        public static void Reload (string id, Uri imageSource)
        {
            // Null is checked on its own so it gets ArgumentNullException rather than
            // ArgumentException.
            if (id == null)
                throw new ArgumentNullException ("id");
            if (string.IsNullOrWhiteSpace (id))
                throw new ArgumentException (Localization.Provide(LocalizationKeys.ShouldNotBeNullOrBlank), "id");

            // The imageSource argument is used only when no live control shares the id; otherwise
            // the first live control downloads from its own UriSource. A control created here
            // joins the group through the CacheId setter and also loads the current picture.
            var self = GetAlive (id).FirstOrDefault ();
            if (self == null)
            {
                self = new ThumbnailImage ();
                self.CacheId = id;
                self.UriSource = imageSource;
            }

            self.Reload ();
        }

        readonly WebClient _client;

        // Set when a reload waits for the running download to finish before it starts.
        bool _reloadPending;

        internal string CacheFolderName
        {
            // Without a CacheFolder, files go straight into the roaming application data folder,
            // named by the id with no extension.
            get { return CacheFolder ?? Environment.GetFolderPath (Environment.SpecialFolder.ApplicationData); }
        }

        internal BitmapImage BitmapImage => (BitmapImage) GetValue (BitmapImageProperty.DependencyProperty);

        /// <summary>
        /// The cache file ID.
        /// </summary>
        public string CacheId
        {
            get { return (string) GetValue (CacheIdProperty); }
            set { SetValue (CacheIdProperty, value); }
        }

        /// <summary>
        /// The cache folder.
        /// </summary>
        public string CacheFolder
        {
            get { return (string) GetValue (CacheFolderProperty); }
            set { SetValue (CacheFolderProperty, value); }
        }

        /// <summary>
        /// The width at which the thumbnail is decoded.
        /// </summary>
        public int ThumbnailWidth
        {
            get { return (int) GetValue (ThumbnailWidthProperty); }
            set { SetValue (ThumbnailWidthProperty, value); }
        }

        /// <summary>
        /// Image showed up when the cached image doesn't exits or if there is an issue downloading whe image.
        /// </summary>
        public Uri FallbackSource
        {
            get { return (Uri) GetValue (FallbackSourceProperty); }
            set { SetValue (FallbackSourceProperty, value); }
        }

        /// <summary>
        /// True when the image is being fetched.
        /// </summary>
        public bool IsReloading { get { return (bool) GetValue (IsReloadingProperty.DependencyProperty); } }

        /// <summary>
        /// The address where the image is located and fetched from when going online.
        /// </summary>
        public Uri UriSource
        {
            get { return (Uri) GetValue (UriSourceProperty); }
            set { SetValue (UriSourceProperty, value); }
        }

        /// <summary>
        /// Exeception which occured during the image web download.
        /// </summary>
        public Exception DownloadError { get { return (Exception) GetValue (DownloadErrorProperty.DependencyProperty); } }

        static ThumbnailImage ()
        {
            DefaultStyleKeyProperty.OverrideMetadata (typeof (ThumbnailImage),
                new FrameworkPropertyMetadata (typeof (ThumbnailImage)));
        }

        /// <summary>
        /// Creates a new instance of ThumbnailImage.
        /// </summary>
        public ThumbnailImage ()
        {
            _client = new WebClient ();
            // NoCacheNoStore makes each reload go to the network instead of returning a locally
            // cached response.
            _client.CachePolicy = new RequestCachePolicy (RequestCacheLevel.NoCacheNoStore);
            _client.DownloadDataCompleted += DownloadDataCompleted;

            CommandBindings.Add (new CommandBinding (ReloadCommand,
                ReloadThumbnailImage, CanReloadThumbnailImage));
            CommandBindings.Add (new CommandBinding (ResetCommand,
                ResetThumbnailImage));
        }

        /// <summary>
        /// Reloads the thumnails.
        /// </summary>
        public void Reload ()
        {
            // The id is both the file name and the group key, so reloading without one is an
            // error. A missing UriSource instead returns silently.
            if (CacheId == null)
                throw new InvalidOperationException ();

            var madLib = UriSource == null;
            if (madLib)
                return;

            // Every control sharing the id shows the reloading state, though only this control's
            // WebClient downloads and fans the result out.
            foreach (var alive in GetAlive (CacheId))
                alive.SetValue (IsReloadingProperty, true);

            // WebClient runs one async operation at a time. The cancelled download completes with
            // Cancelled set and writes no file.
            // A reload requested meanwhile starts again from the completion handler.
            if (_client.IsBusy)
            {
                _reloadPending = true;
                _client.CancelAsync ();
                return;
            }

            // The id travels as user state, so the completion handler saves under the id the
            // download started with even if CacheId changes meanwhile.
            _client.DownloadDataAsync (UriSource, CacheId);
        }

        void ReloadThumbnailImage (object sender, ExecutedRoutedEventArgs e)
        {
            Reload ();
        }

        /// <summary>
        /// Resets the BitmapImage linked to the image using the default image and destroys the disk file.
        /// </summary>
        public void Reset ()
        {
            // One image, built from this control's fallback and width, is shared by every control
            // in the group. IsReloading is left as it is.
            var image = FallbackSource == null ? null : NewImage (FallbackSource, ThumbnailWidth);
            foreach (var alive in GetAlive (CacheId))
            {
                alive.SetValue (BitmapImageProperty, image);
                alive.SetValue (DownloadErrorProperty, null);
            }

            // CacheId is read when the delegate runs, not when Reset is called. File.Delete does
            // not throw for a missing file.
            Action destroy = () =>
            {
                var localPath = Path.Combine (CacheFolderName, CacheId);
                File.Delete (localPath);
            };

            Dispatcher.BeginInvoke (destroy, System.Windows.Threading.DispatcherPriority.Background);
        }

        void ResetThumbnailImage (object sender, ExecutedRoutedEventArgs e)
        {
            Reset ();
        }

        void DownloadDataCompleted (object sender, DownloadDataCompletedEventArgs e)
        {
            var userState = (string) e.UserState;
            // This runs on the thread that started the download, so dependency properties are set
            // directly. The group's state is cleared first, so cancelled and failed downloads also
            // end IsReloading.
            foreach (var alive in GetAlive (userState))
            {
                alive.SetValue (IsReloadingProperty, false);
                alive.SetValue (DownloadErrorProperty, _reloadPending ? null : e.Error);
            }

            if (_reloadPending)
            {
                _reloadPending = false;
                if (CacheId != null)
                    Reload ();
                return;
            }

            if (e.Cancelled)
                return;
            if (e.Error != null)
                return;

            try
            {
                // Reading e.Result throws when the download failed or was cancelled, so both cases
                // must return before this point.
                using (var stream = new MemoryStream (e.Result))
                {
                    var image = new BitmapImage ();
                    image.BeginInit ();
                    // OnLoad decodes the whole stream during EndInit, so the image stays usable
                    // after the MemoryStream is disposed at the end of this block.
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.StreamSource = stream;
                    // The file is saved at this decoded width, not the downloaded one, so a larger
                    // ThumbnailWidth later only rescales the small copy.
                    image.DecodePixelWidth = ThumbnailWidth;
                    image.CreateOptions = BitmapCreateOptions.None;
                    image.EndInit ();

                    var file = Path.Combine (CacheFolderName, userState);

                    // Every download is re-encoded as JPEG, whatever its original format.
                    var encoder = new JpegBitmapEncoder ();
                    encoder.Frames.Add (BitmapFrame.Create (image));

                    using (var f = new FileStream (file, FileMode.Create))
                        encoder.Save (f);

                    foreach (var alive in GetAlive (userState))
                        alive.SetValue (BitmapImageProperty, image);
                }
            }
            catch (Exception x)
            {
                // A decode or save failure is reported like a network error and leaves the
                // previous picture in place.
                foreach (var alive in GetAlive (userState))
                    alive.SetValue (DownloadErrorProperty, x);
            }
        }

        /// <summary>
        /// A ContextMenu lives in its own tree, so commands from its items do not reach this
        /// control's bindings and the menu gets its own. Any ContextMenu set from outside is
        /// replaced each time the template is applied.
        /// </summary>
        public override void OnApplyTemplate ()
        {
            base.OnApplyTemplate ();

            var m = new ContextMenu ();
            m.CommandBindings.Add (new CommandBinding (ReloadCommand,
                ReloadThumbnailImage, CanReloadThumbnailImage));
            m.CommandBindings.Add (new CommandBinding (ResetCommand,
                ResetThumbnailImage));

            var itemRedownload = new MenuItem ();
            itemRedownload.Header = AppTexts.Common_Download_Thumbnail;
            itemRedownload.Command = ReloadCommand;
            var itemReset = new MenuItem ();
            itemReset.Header = AppTexts.Common_Reset_Thumbnail;
            itemReset.Command = ResetCommand;

            m.Items.Add (itemRedownload);
            m.Items.Add (itemReset);
            ContextMenu = m;
        }
    }
}
