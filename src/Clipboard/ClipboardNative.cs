using System;



using System.Drawing.Imaging;



using System.Runtime.InteropServices;



namespace Clipboard

{
    /// <summary>

    /// Windows CE Clipboard class.

    /// Interface to the Windows CE clipboard.

    /// </summary>

    public class ClipboardNative
    {
        /// <summary>
        /// This is the standard CF_BITMAP format, which carries a GDI bitmap handle.
        /// </summary>
        const uint CF_BITMAP = 2; // clipboard format



        // Clipboard P/Invokes

        [DllImport("Coredll.dll")]    // opens the clipboard

        private static extern bool OpenClipboard(IntPtr hWndOwner);



        [DllImport("Coredll.dll")]    // Closes the clipboard

        private static extern bool CloseClipboard();



        /// <summary>
        /// This only works between OpenClipboard and CloseClipboard.
        /// </summary>
        [DllImport("Coredll.dll")]    // clears and takes ownership of the clipboard

        private static extern bool EmptyClipboard();



        [DllImport("Coredll.dll")]    // tests if a format is in the clipboard

        private static extern bool IsClipboardFormatAvailable(uint format);



        [DllImport("Coredll.dll")]    // gets a handle to the data to retrieve

        private static extern IntPtr GetClipboardData(uint format);



        /// <summary>
        /// After a successful call, the system owns the data handle, so the caller must not delete
        /// it. The clipboard must be open and emptied first.
        /// </summary>
        [DllImport("Coredll.dll")]    // sets the data in the clipboard

        private static extern IntPtr SetClipboardData(uint format, IntPtr data);



        [DllImport("Coredll.dll")]    // allocates memory

        private static extern IntPtr LocalAlloc(int flags, int size);



        /// <summary>
        /// This field is shared by all instances because it is static.
        /// </summary>
        private static IntPtr handle = IntPtr.Zero;



        /// <summary>
        /// Puts a GDI bitmap on the clipboard, which then owns it.
        /// </summary>
        public static bool SetBitmap(IntPtr bitmap)
        {
            if (!OpenClipboard(IntPtr.Zero))

                return false;

            EmptyClipboard();

            handle = SetClipboardData(CF_BITMAP, bitmap);

            return CloseClipboard() && handle != IntPtr.Zero;
        }

    }

}
