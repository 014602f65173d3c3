using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Seldevik.Drawing;

/// <summary>
/// Represents a Metafile
/// </summary>
public class MetafileHelper
{
	[DllImport("gdi32.dll")]
	static extern IntPtr CopyEnhMetaFile(IntPtr hemfSrc, string lpszFile);

	[DllImport("gdi32.dll")]
	static extern int DeleteEnhMetaFile(IntPtr hemf);

	[DllImport("user32.dll")]
	static extern bool OpenClipboard(IntPtr hWndNewOwner);

	[DllImport("user32.dll")]
	static extern bool EmptyClipboard();

	[DllImport("user32.dll")]
	static extern IntPtr SetClipboardData(uint uFormat, IntPtr hMem);

	[DllImport("user32.dll")]
	static extern bool CloseClipboard();
	
	[DllImport("gdi32.dll")]
	static extern IntPtr CopyEnhMetaFile(IntPtr hemfSrc, IntPtr hNULL);

	void InitializeComponent()
	{
	}	


	/// <summary>
	/// Creates a Metafile
	/// </summary>
	/// <returns></returns>
	public static Metafile CreateMetafile()
	{
		// EmfPlusDual holds both EMF+ and plain EMF records so GDI-only readers can still play it.
		return CreateMetafile(EmfType.EmfPlusDual);
	}


	/// <summary>
	/// Creates a Metafile
	/// </summary>
	/// <param name="emfType"></param>
	/// <returns></returns>
	public static Metafile CreateMetafile(EmfType emfType)
	{
		using (var nullGraphics = new NullGraphics())
		{
			// The reference device context is released when NullGraphics is disposed, once the
			// metafile has taken its resolution from it.
			return new Metafile(nullGraphics.Graphics.GetHdc(), emfType);
		}
	}


	/// <summary>
	/// Saves a metafile as an Emf Bitmap
	/// </summary>
	/// <param name="metafile"></param>
	/// <param name="fileName"></param>
	public static void SaveAsEmf(Metafile metafile, String fileName)
	{
		// Taking the handle leaves the Metafile object unusable, so callers must not draw with or
		// save it afterwards.
		IntPtr p = metafile.GetHenhmetafile();
		// The handle of the copy is freed too; the file on disk stays.
		DeleteEnhMetaFile(CopyEnhMetaFile(p, fileName));
		// Frees the source handle; the copy written to disk holds the data.
		DeleteEnhMetaFile(p);
	}


	/// <summary>
	/// Places a metafile on the clipboard.
	/// </summary>
	/// <param name="mf"></param>
	/// <param name="empty"></param>
	/// <returns></returns>
	public static bool PutEnhMetafileOnClipboard(Metafile mf, bool empty = false)
	{
		return PutEnhMetafileOnClipboard(IntPtr.Zero, mf, empty);
	}



	/// <summary>
	/// Sends an Enhanced Metafile to the Clipboard
	/// </summary>
	/// <param name="hWnd"></param>
	/// <param name="mf"></param>
	/// <param name="empty">Whether to empty the clipboard before placing the metafile on it</param>
	/// <returns></returns>
	public static bool PutEnhMetafileOnClipboard(IntPtr hWnd, Metafile mf, bool empty)
	{
		bool bResult = false;
		IntPtr hEMF, hEMF2;
		// From here on the caller's Metafile may not be used again, whether or not this method
		// succeeds.
		hEMF = mf.GetHenhmetafile(); // invalidates mf

		if (hEMF.Equals(new IntPtr(0)))
		{
			return bResult;
		}

		// The clipboard takes ownership of the handle it receives, so a separate copy is passed
		// and the original is freed below.
		hEMF2 = CopyEnhMetaFile(hEMF, new IntPtr(0));

		if (!hEMF2.Equals(new IntPtr(0)) && OpenClipboard(hWnd))
		{
			// When emptying is asked for and fails, the clipboard is closed and the copy is
			// released below.
			if (!empty || EmptyClipboard())
			{
				IntPtr hRes = SetClipboardData(14 /*CF_ENHMETAFILE*/, hEMF2);
				// Success only when the clipboard returns the same handle it was given.
				bResult = hRes.Equals(hEMF2);
			}
			CloseClipboard();
		}

		if (!bResult && !hEMF2.Equals(new IntPtr(0)))
		{
			DeleteEnhMetaFile(hEMF2);
		}

		DeleteEnhMetaFile(hEMF);
		return bResult;
	}

}

/// <summary>
/// A sealed Graphics Object, with some special particualrs.  Can be useful for disposing and making Metafiles
/// </summary>
/// <seealso cref="System.IDisposable" />
public sealed class NullGraphics : IDisposable
{
	private bool _isDisposed;
	private Graphics _graphics;
	private IntPtr m_hDC = IntPtr.Zero;


	/// <summary>
	/// Initializes a new instance of the <see cref="NullGraphics"/> class.
	/// </summary>
	public NullGraphics()
	{
		// A memory DC compatible with the screen serves as a reference device for creating
		// metafiles.
		m_hDC = NativeMethodsMeta32.CreateCompatibleDC(IntPtr.Zero);
		if (m_hDC == IntPtr.Zero)
		{
			// Throws only when Windows set a last error; if none was recorded, construction goes
			// on with a zero handle.
			NativeMethodsMeta32.ThrowLastWin32Error();
		}
		_graphics = Graphics.FromHdc(m_hDC);
	}


	/// <summary>
	/// Finalizes an instance of the <see cref="NullGraphics"/> class.
	/// </summary>
	~NullGraphics()
	{
		Dispose(false);
	}


	/// <summary>
	/// Releases unmanaged and - optionally - managed resources.
	/// </summary>
	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}


	private void Dispose(bool disposing)
	{
		// Guards against a double release of the DC if Dispose is called again or the finalizer
		// runs after it.
		if (_isDisposed) return;
		if (disposing)
		{
			// The managed Graphics is touched only on explicit disposal, since it may already be
			// finalized when called from the finalizer.
			_graphics.Dispose();
			_graphics = null;
		}
		NativeMethodsMeta32.DeleteDC(m_hDC);
		_isDisposed = true;
	}


	/// <summary>
	/// Gets the graphics context, specially created.
	/// </summary>
	public Graphics Graphics
	{
		get { return _graphics; }
	}


	private static class NativeMethodsMeta32
	{
		private const int ERROR_SUCCESS = 0;

		#region GDI32
		[DllImport("Gdi32.Dll", SetLastError = true)]
		public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

		[DllImport("Gdi32.dll", SetLastError = true)]
		public static extern uint DeleteDC(IntPtr hdc);
		#endregion


		#region Debug Support Methods
		public static void ThrowLastWin32Error()
		{
			ThrowLastWin32Error(string.Empty);
		}

		public static void ThrowLastWin32Error(string errorInfo)
		{
			int lasterror = Marshal.GetLastWin32Error();
			// A zero last error means no cause was recorded, so nothing is thrown.
			if (lasterror != ERROR_SUCCESS) // anything other than ERROR_SUCCESS means something bad happened.
			{
				throw new System.ComponentModel.Win32Exception(lasterror, errorInfo + " failed. Error code=" + lasterror.ToString());
			}
		}
		#endregion
	}
}
