using System;


using Microsoft.WindowsCE.Forms;


using System.Runtime.InteropServices;



namespace HotKeys

{
    /// <summary>

    /// Message window that raises an event when the registered hot key is pressed.

    /// </summary>

    public class HotKeyWindow : MessageWindow
    {
        [DllImport("coredll.dll")]

        private static extern uint RegisterHotKey(IntPtr hWnd, int id, uint modifiers, uint virtualKey);



        [DllImport("coredll.dll")]

        private static extern uint UnregisterFunc1(uint modifiers, int id);



        private const int WM_HOTKEY = 0x0312;

        private const uint MOD_WIN = 0x0008;

        private const uint VK_APP1 = 0xC1;   // the first hardware button



        /// <summary>
        /// WM_HOTKEY carries the registration id in WParam. Only messages with the matching id
        /// raise the event.
        /// </summary>
        private int atomID;

        private uint fsModifiers;



        /// <summary>
        /// This is a public field rather than an event, so any caller can replace or invoke it.
        /// </summary>
        public EventHandler HotKeyPressed;



        /// <summary>
        /// Registers the first hardware button with MOD_WIN as this window's hot key.
        /// </summary>
        public HotKeyWindow()
        {
            atomID = (int)VK_APP1;

            fsModifiers = MOD_WIN;

            RegisterHotKey(Hwnd, atomID, fsModifiers, VK_APP1);
        }



        /// <summary>
        /// The finalizer unregisters using the same modifiers and id that were stored at
        /// registration.
        /// </summary>
        ~HotKeyWindow()
        {
            UnregisterFunc1(fsModifiers, atomID);
        }



        protected override void WndProc(ref Message m)
        {
            // Only this window's hot key is consumed. All other messages go to the base handler.
            if (m.Msg == WM_HOTKEY && (int)m.WParam == atomID)
            {
                if (HotKeyPressed != null)

                    HotKeyPressed(this, null);

                // The base WndProc is skipped for this hot key.
                return;
            }

            base.WndProc(ref m);
        }
    }
}
