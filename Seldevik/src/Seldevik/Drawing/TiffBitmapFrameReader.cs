/*
 * Exported through MEF as an IBitmapFrameReader for .tif and .tiff files, it counts and loads TIFF
 * frames with WPF's TiffBitmapDecoder. Each call builds a new decoder from the path, so nothing is
 * kept between calls.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Media.Imaging;
using Seldevik.Addins;

namespace Seldevik.Drawing;

/// <summary>
/// Apps can export different bitmap readers.
/// </summary>
[Export(typeof(IBitmapFrameReader))]
public class TiffBitmapFrameReader : IBitmapFrameReader
{
    string[] IBitmapFrameReader.Extensions => new [] { ".tif", ".tiff" };


    int IBitmapFrameReader.GetFrameCount(string file)
    {
        TiffBitmapDecoder decoder = new TiffBitmapDecoder(new Uri(file), BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);
        return decoder.Frames.Count;
    }


    BitmapSource IBitmapFrameReader.LoadFrame(string file, int index)
    {
        TiffBitmapDecoder decoder = new TiffBitmapDecoder(new Uri(file), BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);
        // Valid indexes run from 0 to GetFrameCount(file) - 1; others make the frame collection
        // throw.
        return decoder.Frames[index];
    }
}
