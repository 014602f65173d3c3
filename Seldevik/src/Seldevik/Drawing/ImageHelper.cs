/*
 * Loads, rescales, measures, encodes and decodes GDI+ images, turning files and byte arrays into
 * bitmaps and back, and rendering metafiles into raster bitmaps. Aspect-ratio fitting is shared
 * through GetDestPoints, which returns the three corner points that Graphics.DrawImage takes; the
 * thumbnail and metafile-to-bitmap routines build a frame and hand it to that method. ResizeTo
 * lowers the encoder quality in a loop through the MIME-type overload of ToByteArray until the
 * output is short enough. No state is kept between calls: each method creates and disposes its own
 * Graphics and streams, and returns a new image or array that the caller owns.
 */
using Seldevik.Addins;
using Seldevik.Geometries;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace Seldevik.Drawing
{
    public static class ImageHelper
    {
        /// <summary>
        /// Picks an overload from the runtime type, and both overloads apply the same constant to
        /// PhysicalDimension. Any other Image subclass, or null (for which both type tests fail),
        /// ends in an ArgumentException.
        /// </summary>
        public static SizeF GetSizeMM(Image image)
        {
            if (image is Bitmap)
                return GetSizeMM((Bitmap)image);
            else if (image is Metafile)
                return GetSizeMM((Metafile)image);
            else
            {
                string mes = "未サポートのイメージ型です。";
                // The type name is added only for a non-null image, so a null argument gets the
                // bare message rather than a NullReferenceException.
                if (image != null)
                    mes += $"\nタイプ:{image.GetType().Name}";
                throw new ArgumentException(mes);
            }
        }

        /// <summary>
        /// Multiplies both axes of PhysicalDimension by a fixed factor, and reads no DPI or
        /// resolution value. For example, 1000×500 gives about 239.14×119.57.
        /// </summary>
        public static SizeF GetSizeMM(Bitmap bitmap)
        {
            const float mm = 0.23914208331f;
            return new SizeF(bitmap.PhysicalDimension.Width * mm, bitmap.PhysicalDimension.Height * mm);
        }

        /// <summary>
        /// Uses the same constant as the Bitmap overload; change both together, or GetSizeMM(Image)
        /// will give different scales for the two image kinds.
        /// </summary>
        public static SizeF GetSizeMM(Metafile metafile)
        {
            const float mm = 0.23914208331f;
            return new SizeF(metafile.PhysicalDimension.Width * mm, metafile.PhysicalDimension.Height * mm);
        }

        /// <summary>
        /// Gives the same results as GetSizeMM(Image) for Bitmap and Metafile. It reads
        /// PhysicalDimension before the type test, though, so a null image fails there rather than
        /// reaching the ArgumentException.
        /// </summary>
        public static SizeF GetPhysicalDimensionMM(Image image)
        {
            SizeF physicalDimension = image.PhysicalDimension;

            if (image is Bitmap)
            {
                const float mm = 0.23914208331f;
                return new SizeF(physicalDimension.Width * mm, physicalDimension.Height * mm);
            }
            else if (image is Metafile)
            {
                const float mm = 0.23914208331f;
                return new SizeF(physicalDimension.Width * mm, physicalDimension.Height * mm);
            }
            else
            {
                throw new ArgumentException("未サポートのイメージ型です。");
            }
        }

        /// <summary>
        /// 空のイメージを作成して返します。
        /// </summary>
        /// <param name="width">作成するイメージの幅</param>
        /// <param name="height">作成するイメージの高さ</param>
        /// <param name="text">描画する文字列</param>
        public static Bitmap CreateEmptyImage(int width, int height, string text = null)
        {
            Bitmap emptyImage;
            PointF point = new PointF();

            // The result is owned by the caller; only the Graphics is disposed here.
            emptyImage = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(emptyImage))
            {
                g.Clear(Color.White);

                // Null, empty or whitespace-only text leaves a plain white canvas.
                if (!string.IsNullOrWhiteSpace(text))
                {
                    using (Font font = new Font("MS Gothic", 20, FontStyle.Regular, GraphicsUnit.Pixel))
                    using (SolidBrush sb = new SolidBrush(Color.Black))
                    {
                        SizeF size = g.MeasureString(text, font);
                        // Centres the measured text. For example, a 200×100 canvas with text
                        // measured at 80×20 draws at (60, 40); text larger than the canvas gets a
                        // negative offset and is clipped on both sides.
                        point = new PointF((width - size.Width) / 2, (height - size.Height) / 2);
                        g.DrawString(text, font, sb, point);
                    }
                }
            }

            return emptyImage;
        }

        /// <summary>
        /// ファイル名を指定して、イメージを作成します。。
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        public static Image CreateFromFile(string fileName, float scale = 1)
        {
            // Uses a default bounding box of 3840×2160: larger files are shrunk to fit, and
            // smaller ones keep their native size.
            return CreateFromFile(fileName, new Size(3840, 2160), scale);
        }

        /// <summary>
        /// ファイル名を指定して、イメージを作成します。
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        public static Image CreateFromFile(string fileName, Size? destSize, float scale_ = 1)
        {
            Image img;
            PropertyItem[] propItems;

            // The file image is disposed when the using block ends. Everything returned is first
            // drawn into a new bitmap, so the result does not depend on the loaded image.
            Image img_ = Image.FromFile(fileName);
            using (img_)
            {
                // With no target size, both ratios below become 1 and the image keeps its own
                // dimensions.
                if (!destSize.HasValue)
                {
                    destSize = new Size(img_.Width, img_.Height);
                }

                float rateWidth = (float)img_.Width / destSize.Value.Width;
                float rateHeight = (float)img_.Height / destSize.Value.Height;
                // Clamping to at least 1 means fitting only ever shrinks. A 7680×4320 file into
                // 3840×2160 gives rates 2 and 2, so rateMax is 2 and the output is 3840×2160; a
                // 1000×500 file gives rates below 1, so rateMax is 1 and the size stays 1000×500.
                float rateMax = Math.Max(Math.Max(rateWidth, rateHeight), 1);

                // At scale 1 or below, the canvas keeps the fitted size and the picture is drawn
                // scale_ times smaller, centred. The canvas is never cleared, so the margins stay
                // transparent.
                if (scale_ <= 1)
                {
                    //アクティブ表示用
                    img = new Bitmap((int)(img_.Width / rateMax), (int)(img_.Height / rateMax), PixelFormat.Format32bppArgb);
                    using (Graphics g = Graphics.FromImage(img))
                    {
                        g.SmoothingMode = SmoothingMode.HighQuality;
                        g.InterpolationMode = InterpolationMode.HighQualityBicubic;

                        //高品質で縮小表示する
                        int x = (int)((img.Width - (img.Width * scale_)) / 2);
                        // For example, a 1000×500 canvas at scale_ 0.5 gives x = 250 and y = 125,
                        // and a 500×250 destination rectangle.
                        int y = (int)((img.Height - (img.Height * scale_)) / 2);
                        g.DrawImage(
                            image: img_,
                            destRect: new Rectangle(x, y, (int)(img.Width * scale_), (int)(img.Height * scale_)),
                            srcRect: new Rectangle(0, 0, img_.Width, img_.Height),
                            srcUnit: GraphicsUnit.Pixel);

                        //前の画像の属性をコピー
                        int i;
                        // Copies every metadata property item from the loaded image onto the new
                        // bitmap; a source with no items leaves the loop empty.
                        propItems = img_.PropertyItems;
                        for (i = 0; i < propItems.Length; i++)
                        {
                            PropertyItem prop = propItems[i];
                            img.SetPropertyItem(prop);
                        }
                    }

                    return img;
                }
                else
                {
                    //画像表示のときの品質をよくするため
                    img = new Bitmap((int)(img_.Width / rateMax * scale_), (int)(img_.Height / rateMax * scale_), PixelFormat.Format32bppArgb);
                    using (Graphics g = Graphics.FromImage(img))
                    {
                        g.SmoothingMode = SmoothingMode.HighQuality;
                        g.InterpolationMode = InterpolationMode.HighQualityBicubic;

                        //高品質で縮小表示する
                        g.DrawImage(
                            image: img_,
                            destRect: new Rectangle(0, 0, (int)(img.Width * scale_), (int)(img.Height * scale_)),
                            srcRect: new Rectangle(0, 0, (int)(img_.Width * scale_), (int)(img_.Height * scale_)),
                            srcUnit: GraphicsUnit.Pixel);

                        //前の画像の属性をコピー
                        int i;
                        propItems = img_.PropertyItems;
                        for (i = 0; i < propItems.Length; i++)
                        {
                            PropertyItem prop = propItems[i];
                            img.SetPropertyItem(prop);
                        }
                    }

                    return img;
                }
            }
        }

        public static Image FromFile(string fileName)
        {
            // Reading all bytes first means the file itself is not held open. The memory stream
            // must outlive the returned Image, because Image.FromStream reads from it lazily.
            MemoryStream fs = new MemoryStream(File.ReadAllBytes(fileName)); //Do not upshot the stream
            return Image.FromStream(fs);
        }

        /// <summary>
        /// bytes配列に変換する
        /// </summary>
        /// <param name="image">EMFの時は使用できない。</param>
        public static byte[] ToBytes(Image image)
        {
            // PNG is the default encoding.
            return ToBytes(image, ImageFormat.Png);
        }

        /// <summary>
        /// bytes配列に変換する(Excelにはpngでエクスポートする)
        /// </summary>
        /// <param name="image">EMFの時は使用できない。</param>
        public static byte[] ToBytesForExcelExport(Image image, ImageFormat format)
        {
            // Null input returns null instead of throwing.
            if (image == null) return null;

            // Redraws the source at its pixel size onto a new bitmap and encodes that copy, not
            // the source. The canvas is not cleared, so areas the source leaves uncovered stay
            // transparent.
            Bitmap bitmap = new Bitmap(image.Width, image.Height);
            Graphics graphics = Graphics.FromImage(bitmap);
            graphics.DrawImage(image, 0, 0, image.Width, image.Height);
            graphics.Dispose();

            using (MemoryStream stream = new MemoryStream())
            {
                // The format argument decides the output encoding; the summary names PNG, but any
                // ImageFormat passed in is used.
                bitmap.Save(stream, format);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// bytes配列に変換する
        /// </summary>
        /// <param name="image">EMFの時は使用できない。</param>
        public static byte[] ToBytes(Image image, ImageFormat format)
        {
            // Encodes the image as it is, without redrawing it, and returns null for a null image.
            if (image == null) return null;

            using (MemoryStream stream = new MemoryStream())
            {
                image.Save(stream, format);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// パターン画像の生成。透過情報も含めて
        /// </summary>
        public static Bitmap FromBytes(byte[] bytes)
        {
            Bitmap bitmap;

            // A null array fails at bytes.Length, because there is no null guard here.
            using (MemoryStream stream = new MemoryStream(bytes, 0, bytes.Length))
            using (Image img = Image.FromStream(stream))
            {
                // Copies the decoded image into a new 32-bit ARGB bitmap. The result therefore
                // stays valid after the stream and decoded image are disposed at the end of these
                // using blocks.
                Bitmap br = new Bitmap(img.Width, img.Height, PixelFormat.Format32bppArgb);
                using (Graphics g = Graphics.FromImage(br))
                {
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    g.InterpolationMode = InterpolationMode.HighQualityBilinear;
                    // Transparent source pixels are composited over this white fill.
                    g.Clear(Color.White);
                    // The image is drawn at its pixel size, so a source whose DPI differs from
                    // the canvas still fills the canvas exactly.
                    g.DrawImage(img, 0, 0, img.Width, img.Height);

                    bitmap = br;
                }
            }

            return bitmap;
        }

        public static Bitmap ToBitmap(byte[] buffer)
        {
            // Unlike FromBytes, the decoded image is returned directly, so it stays tied to the
            // stream created below.
            if (buffer == null) return null;

            // The stream is deliberately left open. GDI+ may still need it for later reads or
            // saves for as long as the returned Bitmap lives.
            MemoryStream ms = new MemoryStream(buffer);
            // The cast throws if the bytes decode to an Image that is not a Bitmap.
            return (Bitmap)Image.FromStream(ms);
        }

        /// <summary>
        /// メタファイルを作成する
        /// </summary>
        public static Metafile CreateMetafile()
        {
            // EmfPlusDual records both the EMF and the EMF+ forms of each drawing call.
            return CreateMetafile(EmfType.EmfPlusDual);
        }

        public static Metafile CreateMetafile(EmfType emfType)
        {
            using (NullGraphics nullGraphics = new NullGraphics())
            {
                // The Metafile is created against the device context of NullGraphics' Graphics,
                // and NullGraphics is disposed only after the constructor has returned.
                return new Metafile(nullGraphics.Graphics.GetHdc(), emfType);
            }
        }

        /// <summary>
        /// Halves both dimensions together until each fits in 690×690, which keeps the aspect ratio
        /// apart from integer truncation. For example, 2000×1000 becomes 1000×500 and then 500×250,
        /// and the loop stops there.
        /// </summary>
        public static Bitmap GetWebImage(Metafile source)
        {
            //いい感じに画像の大きさを小さくする
            Size imageMaxSize = new Size(690, 690);
            Size imageSize = source.Size;
            if (imageSize.Width > imageMaxSize.Width || imageSize.Height > imageMaxSize.Height)
            {
                while (true)
                {
                    if (imageSize.Width > imageMaxSize.Width)
                    {
                        int w = imageSize.Width / 2;
                        int h = imageSize.Height / 2;
                        imageSize = new Size(w, h);
                    }
                    else if (imageSize.Height > imageMaxSize.Height)
                    {
                        int w = imageSize.Width / 2;
                        int h = imageSize.Height / 2;
                        imageSize = new Size(w, h);
                    }
                    else
                    {
                        break;
                    }
                }
            }

            if (source == null) return null;

            // The canvas is the reduced size, filled white before drawing.
            Bitmap dest = new Bitmap(imageSize.Width, imageSize.Height, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(dest))
            {
                int padding = 0;

                g.Clear(Color.White);
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.InterpolationMode = InterpolationMode.High;
                if (source.Width < imageSize.Width && source.Height < imageSize.Height)
                {
                    int x = (int)(imageSize.Width - source.Width) / 2;
                    int y = (int)(imageSize.Height - source.Height) / 2;
                    g.DrawImage(source, x, y, source.Width, source.Height);
                }
                else
                {
                    // With padding at 0, the frame is the whole canvas, and GetDestPoints
                    // letterboxes or pillarboxes the metafile inside it.
                    var frame = new RectangleF(padding, padding, imageSize.Width - padding * 2, imageSize.Height - padding * 2);
                    var destPoints = GetDestPoints(source.Size, frame, 0);
                    g.DrawImage(source, destPoints);
                }
            }

            return dest;
        }

        /// <summary>
        /// メタファイルを画像に変換する
        /// </summary>
        public static Bitmap GetWebImage(Metafile source, float width, float height, float dpi)
        {
            int w = (int)width;
            int h = (int)height;

            // Fits the source inside width×height while keeping its aspect ratio, using the
            // smaller of the two ratios. For example, a 400×200 source into 300×300 gives rateW
            // 0.75 and rateH 1.5, so the output is 300×150. When the ratios are equal, the else
            // branch gives the same size.
            float rateW = (float)width / source.Width;
            float rateH = (float)height / source.Height;
            if (rateW < rateH)
            {
                w = (int)width;
                h = (int)(source.Height * rateW);
            }
            else
            {
                h = (int)height;
                w = (int)(source.Width * rateH);
            }

            Bitmap dest = new Bitmap(w, h, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(dest))
            {
                g.Clear(Color.White);

                g.SmoothingMode = SmoothingMode.HighQuality;
                g.InterpolationMode = InterpolationMode.High;

                // The fitted canvas already has the source's proportions, so stretching to the
                // full canvas does not distort the image.
                g.DrawImage(source, new Rectangle(0, 0, dest.Width, dest.Height));
            }

            return dest;
        }

        /// <summary>
        /// Uses the same fitting arithmetic as the Metafile overload; keep the two in step when
        /// changing either one.
        /// </summary>
        public static Bitmap GetWebImage(Bitmap source, float width, float height, float dpi)
        {
            int w = (int)width;
            int h = (int)height;

            float rateW = (float)width / source.Width;
            float rateH = (float)height / source.Height;
            if (rateW < rateH)
            {
                w = (int)width;
                h = (int)(source.Height * rateW);
            }
            else
            {
                h = (int)height;
                w = (int)(source.Width * rateH);
            }

            Bitmap dest = new Bitmap(w, h, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(dest))
            {
                g.Clear(Color.White);

                g.SmoothingMode = SmoothingMode.HighQuality;
                g.InterpolationMode = InterpolationMode.High;

                g.DrawImage(source, new Rectangle(0, 0, dest.Width, dest.Height));
            }

            return dest;
        }

        /// <summary>
        /// サムネイルを作成する
        /// </summary>
        public static Bitmap GetThumbnailImage(string fileName, Size thumbnailSize)
        {
            // Defaults to no padding.
            return GetThumbnailImage(fileName, thumbnailSize, 0);
        }

        /// <summary>
        /// サムネイルを作成する
        /// </summary>
        public static Bitmap GetThumbnailImage(string fileName, Size thumbnailSize, int padding)
        {
            // The loaded file image is disposed once the thumbnail has been drawn. The returned
            // thumbnail is a separate bitmap.
            using (Image source = Image.FromFile(fileName))
            {
                return GetThumbnailImage(source, thumbnailSize, padding);
            }
        }

        /// <summary>
        /// サムネイルを作成する
        /// </summary>
        public static Bitmap GetThumbnailImage(Image source, Size thumbnailSize)
        {
            return GetThumbnailImage(source, thumbnailSize, 0);
        }

        /// <summary>
        /// サムネイルを作成する
        /// </summary>
        public static Bitmap GetThumbnailImage(Image source, Size thumbnailSize, int padding)
        {
            return GetThumbnailImage(source, thumbnailSize, padding, PixelFormat.Format32bppArgb);
        }

        /// <summary>
        /// サムネイルを作成する
        /// </summary>
        public static Bitmap GetThumbnailImage(Image source, Size thumbnailSize, int padding, PixelFormat pixelFormat)
        {
            if (source == null) return null;

            // The thumbnail is always exactly thumbnailSize, whatever the source's proportions,
            // with white showing around the picture.
            Bitmap thumbnail = new Bitmap(thumbnailSize.Width, thumbnailSize.Height, pixelFormat);
            using (Graphics g = Graphics.FromImage(thumbnail))
            {
                g.Clear(Color.White);
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.InterpolationMode = InterpolationMode.High;
                // Only a source strictly smaller on both axes is centred at its native size, with
                // no upscaling, and padding is not applied to it. For example, a 100×50 source in
                // a 200×200 thumbnail is drawn at (50, 75).
                if (source.Width < thumbnailSize.Width && source.Height < thumbnailSize.Height)
                {
                    int x = (thumbnailSize.Width - source.Width) / 2;
                    int y = (thumbnailSize.Height - source.Height) / 2;
                    g.DrawImage(source, x, y, source.Width, source.Height);
                }
                else
                {
                    // Insets the frame by padding on every side. For example, an 800×400 source in
                    // 200×200 with padding 10 gets the frame (10, 10, 180, 180), and GetDestPoints
                    // returns (10, 55), (190, 55) and (10, 145).
                    var frame = new RectangleF(padding, padding, thumbnailSize.Width - padding * 2, thumbnailSize.Height - padding * 2);
                    var destPoints = GetDestPoints(source.Size, frame, 0);
                    g.DrawImage(source, destPoints);
                }
            }

            return thumbnail;
        }

        public static void CreateThumbnailFile(string imageFile, string thumbnailFile, int thumbnailWidth, int thumbnailHeight, int padding)
        {
            using (Bitmap bitmap = GetThumbnailImage(imageFile, new Size(thumbnailWidth, thumbnailHeight), padding))
            {
                // Always saves as PNG, whatever extension thumbnailFile has.
                bitmap.Save(thumbnailFile, ImageFormat.Png);
            }
        }

        public static void CreateThumbnailFile(Image image, string thumbnailFile, int thumbnailWidth, int thumbnailHeight, int padding)
        {
            using (Bitmap bitmap = GetThumbnailImage(image, new Size(thumbnailWidth, thumbnailHeight), padding))
            {
                // The file is always PNG, and the temporary thumbnail bitmap is disposed after
                // saving.
                bitmap.Save(thumbnailFile, ImageFormat.Png);
            }
        }

        /// <summary>
        /// Returns the upper-left, upper-right and lower-left points that Graphics.DrawImage(Image,
        /// PointF[]) maps the source onto, with no rotation.
        /// </summary>
        public static PointF[] GetDestPoints(SizeF srcSize, SizeF destSize)
        {
            return GetDestPoints(srcSize, destSize, 0);
        }

        public static PointF[] GetDestPoints(SizeF srcSize, RectangleF destBounds)
        {
            // Fits the source within the bounds' size, then shifts each of the three points by the
            // bounds' origin.
            var destPoints = GetDestPoints(srcSize, destBounds.Size);
            destPoints[0] = new PointF(destPoints[0].X + destBounds.X, destPoints[0].Y + destBounds.Y);
            destPoints[1] = new PointF(destPoints[1].X + destBounds.X, destPoints[1].Y + destBounds.Y);
            destPoints[2] = new PointF(destPoints[2].X + destBounds.X, destPoints[2].Y + destBounds.Y);
            return destPoints;
        }

        public static PointF[] GetDestPoints(SizeF srcSize, RectangleF destBounds, float rotateAngle)
        {
            // Same as the overload above, but passes the rotation through before offsetting.
            var destPoints = GetDestPoints(srcSize, destBounds.Size, rotateAngle);
            destPoints[0] = new PointF(destPoints[0].X + destBounds.X, destPoints[0].Y + destBounds.Y);
            destPoints[1] = new PointF(destPoints[1].X + destBounds.X, destPoints[1].Y + destBounds.Y);
            destPoints[2] = new PointF(destPoints[2].X + destBounds.X, destPoints[2].Y + destBounds.Y);
            return destPoints;
        }

        public static PointF[] GetDestPoints(SizeF srcSize, SizeF destSize, float rotateAngle)
        {
            PointF[] destPoints = new PointF[3];

            // At 90 or 270 degrees the rotated footprint is used, so the source's height is fitted
            // against the destination width.
            if (rotateAngle == 90 || rotateAngle == 270)
            {
                srcSize = new SizeF(srcSize.Height, srcSize.Width);
            }

            // Compares aspect ratios by cross-multiplying, so no division is needed. A relatively
            // wider source is fitted to the full width and centred vertically; equal or taller
            // sources take the else branch, and equal ratios give an offset of 0.
            if ((srcSize.Width * destSize.Height) > (srcSize.Height * destSize.Width))
            {
                float rate = destSize.Width / srcSize.Width;
                // For example, a 400×200 source in 300×300 gives rate 0.75, a drawn height of 150
                // and ybase 75, so at 0 degrees the points are (0, 75), (300, 75) and (0, 225).
                float ybase = ((destSize.Height) - (srcSize.Height * rate)) / 2;

                if (rotateAngle == 0)
                {
                    destPoints[0] = new PointF(0, ybase);
                    destPoints[1] = new PointF(destSize.Width, ybase);
                    destPoints[2] = new PointF(0, destSize.Height - ybase);
                }
                else if (rotateAngle == 90)
                {
                    // The source's upper-left lands at the top right, its upper-right at the
                    // bottom right and its lower-left at the top left, which turns the picture
                    // clockwise on screen.
                    destPoints[0] = new PointF(destSize.Width, ybase);
                    destPoints[1] = new PointF(destSize.Width, destSize.Height - ybase);
                    destPoints[2] = new PointF(0, ybase);
                }
                else if (rotateAngle == 180)
                {
                    // At 180 degrees the source's upper-left maps to the lower right of the fitted
                    // area, flipping the picture both ways.
                    destPoints[0] = new PointF(destSize.Width, destSize.Height - ybase);
                    destPoints[1] = new PointF(0, destSize.Height - ybase);
                    destPoints[2] = new PointF(destSize.Width, ybase);
                }
                else if (rotateAngle == 270)
                {
                    destPoints[0] = new PointF(0, destSize.Height - ybase);
                    destPoints[1] = new PointF(0, ybase);
                    destPoints[2] = new PointF(destSize.Width, destSize.Height - ybase);
                }
            }
            else
            {
                float rate = destSize.Height / srcSize.Height;
                // xbase is the horizontal margin on each side of the full-height picture. For
                // example, a 200×400 source in 300×300 gives rate 0.75, a drawn width of 150 and
                // xbase 75.
                float xbase = ((destSize.Width) - (srcSize.Width * rate)) / 2;

                if (rotateAngle == 0)
                {
                    destPoints[0] = new PointF(xbase, 0);
                    destPoints[1] = new PointF(destSize.Width - xbase, 0);
                    destPoints[2] = new PointF(xbase, destSize.Height);
                }
                else if (rotateAngle == 90)
                {
                    destPoints[0] = new PointF(destSize.Width - xbase, 0);
                    destPoints[1] = new PointF(destSize.Width - xbase, destSize.Height);
                    destPoints[2] = new PointF(xbase, 0);
                }
                else if (rotateAngle == 180)
                {
                    destPoints[0] = new PointF(destSize.Width - xbase, destSize.Height);
                    destPoints[1] = new PointF(xbase, destSize.Height);
                    destPoints[2] = new PointF(destSize.Width - xbase, 0);
                }
                else if (rotateAngle == 270)
                {
                    destPoints[0] = new PointF(xbase, destSize.Height);
                    destPoints[1] = new PointF(xbase, 0);
                    destPoints[2] = new PointF(destSize.Width - xbase, destSize.Height);
                }
            }

            // For any angle other than 0, 90, 180 or 270, no branch assigns the points, and all
            // three stay at (0, 0).
            return destPoints;
        }

        /// <summary>
        /// 指定長さ以下に圧縮する
        /// 
        /// -----BETA APPLICATION-----
        /// モデル画像の生成に使用
        /// </summary>
        public static byte[] ResizeTo(Image source, string mimeType, int minLength)
        {
            // Starts at quality 100 and, after each encoding, lowers the quality by 5 for every
            // whole multiple of minLength in the output size. For example, with minLength 100000,
            // an encoding of 350000 bytes drops the quality to 85, and one of 180000 bytes then
            // drops it to 80.
            for (int quality = 100; quality > 0;)
            {
                byte[] buffer = ToByteArray(source, mimeType, quality);
                int rate = buffer.Length / minLength;
                quality -= rate * 5;
                // The first encoding shorter than minLength is returned. At that point rate is 0,
                // so the quality was not lowered for it.
                if (buffer.Length >= minLength) continue;

                return buffer;
            }

            // Once the quality reaches zero or below, the loop ends and the image is encoded at
            // quality 0, whatever the result's length.
            return ToByteArray(source, mimeType, 0L);
        }

        /// <summary>
        /// 指定した画質でイメージをByte配列に変換する。MineTypeから自動的に変換形式を判断する
        /// </summary>
        /// <param name="mimeType"> "image/jpeg"</param>
        public static byte[] ToByteArray(Image source, string mimeType, long quality)
        {
            // Accepts 0 through 100 inclusive.
            if (quality < 0 || quality > 100)
                throw new ArgumentException("Quality must be between 0 and 100.", nameof(quality));

            ImageCodecInfo codecInfo = null;

            int idx = 0;
            ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
            EncoderParameters parameters = new EncoderParameters(1);
            parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);
            // Takes the first encoder whose MimeType matches exactly, comparing case-sensitively.
            // If none matches, codecInfo stays null and is passed on unchanged.
            while (idx < encoders.Length)
            {
                ImageCodecInfo info = encoders[idx];
                if (info.MimeType != mimeType)
                {
                    idx++;
                    continue;
                }

                codecInfo = info;
                break;
            }

            return ToByteArray(source, codecInfo, parameters);
        }

        /// <summary>
        /// 指定した画質でイメージをByte配列に変換する
        /// </summary>
        public static byte[] ToByteArray(Image source, ImageCodecInfo codecInfo, EncoderParameters parameters)
        {
            // Null input returns null; otherwise the encoder and parameters are used exactly as
            // given.
            if (source == null) return null;

            using (MemoryStream stream = new MemoryStream())
            {
                source.Save(stream, codecInfo, parameters);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// 指定した変換を使用してイメージをByte配列に変換する
        /// </summary>
        public static byte[] ToByteArray(Image source, ImageFormat format)
        {
            // Null input returns null. The stream is disposed here, which is fine because ToArray
            // has already copied the encoded bytes.
            if (source == null) return null;

            using (MemoryStream stream = new MemoryStream())
            {
                source.Save(stream, format);
                return stream.ToArray();
            }
        }
    }
}
