using System;


using System.Runtime.InteropServices;

using System.Windows.Forms;



namespace Display
{
    /// <summary>

    /// Display metrics of the device.

    /// </summary>

    public class DisplayMetrics
    {
        private class NativeDeviceCaps

        {
            // P/Invokes

            [DllImport("coredll.dll")]	// returns requested device attribute

            internal static extern int GetDeviceCaps(IntPtr hdc, int index);


        }



        /// <summary>
        /// A zero DC is passed, and the value is read once when the class is first used.
        /// </summary>
        static int dpiX = NativeDeviceCaps.GetDeviceCaps(IntPtr.Zero, 88);     // LOGPIXELSX - 88

    }

}
