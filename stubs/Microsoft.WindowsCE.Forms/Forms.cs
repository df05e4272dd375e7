// Stand-in for the device's Microsoft.WindowsCE.Forms assembly, with only the members that the
// project calls. MessageWindow takes the messages that the coredll stand-in queues for its Hwnd
// (such as WM_HOTKEY) and hands them to WndProc on the UI thread.
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Microsoft.WindowsCE.Forms
{
    [StructLayout(LayoutKind.Sequential)]
    public struct Message
    {
        public IntPtr HWnd;
        public int Msg;
        public IntPtr WParam;
        public IntPtr LParam;
    }

    public class MessageWindow
    {
        [DllImport("coredll.dll")]
        private static extern bool PeekMessage(out Message message, IntPtr hWnd, uint filterMin, uint filterMax, uint remove);

        private const uint PM_REMOVE = 1;

        private static int lastHwnd;

        private readonly IntPtr hwnd = new IntPtr(++lastHwnd);

        private readonly Timer timer = new Timer();

        public MessageWindow()
        {
            timer.Interval = 50;
            timer.Tick += new EventHandler(OnTick);
            timer.Enabled = true;
        }

        public IntPtr Hwnd
        {
            get { return hwnd; }
        }

        protected virtual void WndProc(ref Message m)
        {
        }

        private void OnTick(object sender, EventArgs e)
        {
            Message m;
            while (PeekMessage(out m, hwnd, 0, 0, PM_REMOVE))
                WndProc(ref m);
        }
    }

    // The soft keyboard's control; the project only declares a field of this type.
    public class InputPanel
    {
    }
}
