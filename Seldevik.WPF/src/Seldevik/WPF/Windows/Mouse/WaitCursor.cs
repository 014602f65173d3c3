/*
 * Swaps the WinForms current cursor for the life of a using block: the constructor saves
 * Cursor.Current and sets the new one, and Dispose restores the saved cursor.
 */
using System;
using System.Windows.Forms;

namespace Seldevik.WPF.Windows.Mouse
{
    public class WaitCursor : IDisposable
    {
        private Cursor _previousCursor;
        private bool _disposed;

        public WaitCursor() : this(Cursors.WaitCursor){}
        public WaitCursor(Cursor newCursor)
        {
            _previousCursor = Cursor.Current;
            Cursor.Current = newCursor;
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls return here, so the cursor is restored at most once.
            if(_disposed)
                return;

            if (disposing)
            {
                Cursor.Current = _previousCursor;
            }
            _disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }
    }
}
