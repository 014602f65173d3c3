/*
 * Converts a WPF ImageSource to a GDI+ Image, choosing a path by the source's string form. An
 * absolute file URI is copied to a temp file and loaded from there. Any other absolute URI is
 * refused. A source that is not a URI but is a BitmapSource is converted by its own ToGdiPlus.
 * Refusals and the two caught load failures log a message and return null.
 */
using System.IO;
using System.Windows.Media.Imaging;
using Seldevik;

namespace System.Windows.Media {
    public static class ImageSourceExtensions {
        public static System.Drawing.Image ToGdiPlus(this ImageSource me) {
            System.Drawing.Image output;

            // The URI is tested first, so a BitmapSource whose string form is an absolute URI goes
            // through the URI route, not the BitmapSource one.
            if (Uri.TryCreate(me.ToString(), UriKind.Absolute, out var uri)) {
                if (uri.IsFile) {
                    try {
                        var tempPath = Path.GetTempPath();
                        var guid = Guid.NewGuid();
                        // A new GUID name on each call keeps copies from colliding, and the
                        // original file extension is kept.
                        var newPath = Path.Combine(tempPath,
                                                   "SeldevikTemp",
                                                   $"{guid}{Path.GetExtension(uri.LocalPath)}");
                        var directory = Path.Combine(tempPath, "SeldevikTemp");
                        if (!Directory.Exists(directory))
                            Directory.CreateDirectory(directory);
                        // Image.FromFile keeps its file locked while the Image lives, so loading
                        // the copy leaves the source file free. Exceptions other than the two
                        // caught below, such as those from File.Copy, propagate to the caller.
                        File.Copy(uri.LocalPath, newPath);
                        output = System.Drawing.Image.FromFile(newPath);
                    }
                    catch (OutOfMemoryException e) {
                        // FromFile throws OutOfMemoryException when the file is not a format GDI+
                        // can read.
                        Utility.WriteLine("System.Drawing.Image.FromFile() threw OutOfMemoryException: {0}.",
                                          e.Message);
                        return null;
                    }
                    catch (FileNotFoundException e) {
                        Utility.WriteLine("FileStream threw FileNotFoundException: {0}.",
                                          e.Message);
                        return null;
                    }
                }
                else {
                    Utility.WriteLine("ToGdiPlus: ImageSource: Uri can't be read: {0}",
                                    uri);
                    return null;
                }
            }
            else if (me is BitmapSource bitmap)
                return bitmap.ToGdiPlus();
            else {
                Utility.WriteLine("ToGdiPlus: ImageSource: Not BitmapSource or Uri: {0}",
                                    me);
                return null;
            }

            return output;
        }
    }
}
