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



        /// <summary>
        /// Fills the display's working area with the form, its controls laid out at 96 dpi scaled
        /// to the display's dpi.
        /// </summary>
        public static void AsDialog(Form form)
        {
            form.Scale(new System.Drawing.SizeF(dpiX / 96f, dpiX / 96f));

            form.Bounds = Screen.PrimaryScreen.WorkingArea;
        }

    }

}
