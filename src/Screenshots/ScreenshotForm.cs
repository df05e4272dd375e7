/*
 * Runs the screenshot settings form. It lists the installed capture formats from the machine
 * registry, keeps the user's settings in a registry key, and captures into a file through the save
 * dialog or the hardware hot key. A capture hides the form, waits the capture delay on timer1,
 * calls SnapShot, records the file as the last capture and may put a screen bitmap on the
 * clipboard, then shows the form again or closes it after the after delay. OK saves settings;
 * Cancel reloads them.
 */
using System;

using System.IO;

using System.Text;


using System.Drawing;


using System.Windows.Forms;



using System.Runtime.InteropServices;



using App.Resources;

using Clipboard;

using Configuration;

using Display;

using Explorer;

using HotKeys;

using Imaging;

using Registry;





namespace Screenshots

{
    /// <summary>

    /// Form to control settings and capture a screen shot.

    /// It also listens for a hot key to capture the screen.

    /// </summary>

    public partial class ScreenshotForm : System.Windows.Forms.Form
    {
        public const int WmActivate = 0x0006;  // Windows message WM_ACTIVATE value



        private const int GW_HWNDFIRST = 0;

        private const int GW_HWNDNEXT = 2;

        private const int GW_CHILD = 5;

        private const int LVM_FIRST = 0x1000;

        private const int LVM_GETITEMCOUNT = 0x1004;

        private const int LVIF_TEXT = 0x0001;

        private const int LVM_GETITEMTEXT = 0x102D;

        private const int WM_COPY = 0x0301;



        # region Win32 Functions to get HWND info



        /// <summary>
        /// This form passes the selected format's combo box index as saveFormat and treats a true
        /// result as a written file.
        /// </summary>
        [DllImport("ScreenCapture.dll")]

        private static extern bool SnapShot(string captureFileName, int saveFormat);



        [DllImport("coredll.dll")]    // gets handle of window with mouse captured

        private static extern IntPtr GetCapture();



        [DllImport("coredll.dll")]    // gets handle to window in foreground

        private static extern IntPtr GetForegroundWindow();



        [DllImport("coredll.dll")]    // sets window in foreground

        private static extern bool SetForegroundWindow(IntPtr hWnd);



        [DllImport("coredll.dll")]    // gets the hWnd of the parent window

        private static extern IntPtr GetParent(IntPtr hWnd);



        [DllImport("coredll.dll")]    // gets the window class of current window

        private static extern int GetClassName(IntPtr hWnd, [Out]StringBuilder classname, int nMaxCount);



        [DllImport("coredll.dll")] // gets the window text

        private static extern int GetWindowText(IntPtr hWnd, [Out]StringBuilder text, int count);



        [DllImport("coredll.dll")]    // gets the window text

        private static extern int GetWindowText(IntPtr hWnd, string text, int count);



        [DllImport("coredll.dll")]

        private static extern int GetWindowText(IntPtr hWnd, byte[] text, int maxCount);



        [DllImport("coredll.dll", CharSet = CharSet.Auto)]    // gets the window text size for allocating space for GetWindowText()

        private static extern int GetWindowTextLength(IntPtr hWnd);



        [DllImport("coredll.dll")]    // shows or hides (SW_SHOW, SW_HIDE, SW_RESTORE, SW_MAXIMIZE, SW_MINIMIZE)

        private static extern bool ShowWindow(IntPtr hWnd, int cmdShow);



        [DllImport("coredll.dll")]    // finds a window with the specified window text

        private static extern IntPtr FindWindow(string classname, string windowtext);



        [DllImport("coredll.dll")]    // starts a process

        private static extern int CreateProcess(string lpApplicationName,

                                              string lpCommandLine,

                                              IntPtr lpProcessAttributes,

                                              IntPtr lpThreadAttributes,

                                              bool bInheritHandles,

                                              int dwCreationFlags,

                                              IntPtr lpEnvironment,

                                              IntPtr lpCurrentDirectory,

                                              IntPtr lpStartupInfo,

                                              IntPtr lpProcessInformation);



        [DllImport("coredll.dll")]    // gets a window related to the given one

        internal static extern IntPtr GetWindow(IntPtr parentHWND, uint window);



        [DllImport("coredll.dll")]    // is the window visible

        private static extern bool IsWindowVisible(IntPtr hWnd);



        [DllImport("coredll.dll")]    // is it a window

        private static extern bool IsWindow(IntPtr hWnd);



        [DllImport("coredll.dll")]	// is the window enabled (user input)

        private static extern bool IsWindowEnabled(IntPtr hWnd);



        [DllImport("coredll.dll", EntryPoint = "GetFocus", CharSet = CharSet.Unicode)]    // returns handle to window with keyboard focus

        private static extern IntPtr GetFocus();



        [DllImport("coredll.dll")]    // sends a message to a window

        private static extern int SendMessage(IntPtr hWnd, uint Msg, uint wParam, uint lParam);



        [DllImport("coredll.dll")]    // sends a list view item message to a window

        private static extern bool SendMessage(IntPtr hWnd, uint Msg, uint wParam, ref ListItemInfo lParam);



        #endregion

        #region Private members



        [StructLayout(LayoutKind.Sequential)]         // list view item, see LVITEM

        private struct ListItemInfo

        {
            public uint Mask;          // which members are valid

            public int ItemIndex;      // index of the item

            public int SubItemIndex;   // index of the sub item

            public uint State;         // item state

            public uint StateMask;     // valid bits of the state

            public string Text;        // item text

            public int TextMaxLength;  // size of the text buffer

            public int ImageIndex;     // index of the item image

            public IntPtr Param;       // application data of the item

            public IntPtr Indent;      // indentation of the item
        }



        #endregion



        /// <summary>



        /// The main menu

        /// </summary>

        private MainMenu MainMenu;



        private MenuItem menuEdit;



        /// <summary>



        /// hot key listener

        /// </summary>

        private HotKeyWindow hotKey;



        private MenuItem menuCapture;



        private MenuItem menuSettings;



        /// <summary>
        /// A new instance is created on each use of the Files menu and disposed once its dialog
        /// closes.
        /// </summary>
        private ExplorerForm explorerForm;



        private string title;



        /// <summary>
        /// The running number for hot key file names. It starts at 0 and only grows while the form
        /// lives, so the first candidate uses 1 and numbers are never reused in one run.
        /// </summary>
        private int captureNumber;



        /// <summary>
        /// The full path of the newest capture, or empty when there is none; stored as the none
        /// marker when empty.
        /// </summary>
        private string lastCapture;

        /// <summary>

        /// Names of the installed capture formats

        /// </summary>

        private string[] formatNames;



        private IntPtr lastHWND;



        private IntPtr focusHWND;

        // controls used in design view to layout settings panel

        private Panel panel3;

        private Label lblAltLeft;

        private Label lblOrangeSpace;

        private Panel panel4;

        private Panel panel5;

        private TextBox txtBackString;

        /// <summary>
        /// When rbWinClipboard is also checked, a successful capture puts a screen bitmap on the
        /// clipboard as well.
        /// </summary>
        private RadioButton rbLeftClipboard;

        private Panel panel6;

        private Label label25;

        /// <summary>
        /// The capture delay in milliseconds, used directly as timer1's interval.
        /// </summary>
        private NumericUpDown numLeftCaptureDelay;

        private RadioButton rbWinClipboard;

        private RadioButton rbASTClipboard;

        private TextBox txtLeftText;

        private RadioButton rbLeftNone;

        private Label label18;

        private Label label19;

        private Button btnLeftHotkey;

        private Label label20;

        /// <summary>
        /// The settings panel, shown by the Settings menu and hidden again by any toolbar button
        /// except Capture.
        /// </summary>
        private Panel panel1;

        private Panel panel9;

        /// <summary>
        /// Together with chkLeftRelativePath, decides the folder shown in lblLeftDirectory.
        /// </summary>
        private TextBox txtLeftRelativePath;

        private Button btnAltDirectory;

        private CheckBox chkLeftRelativePath;

        /// <summary>
        /// Holds the resolved capture folder; the capture code reads the folder from this text
        /// rather than recomputing it.
        /// </summary>
        private Label lblLeftDirectory;

        private Panel panel2;

        private Panel panel12;

        private Panel panel13;

        private Label label7;

        private Label label8;

        private TextBox txtLeftAstLib;

        private Label label9;

        private RadioButton rbLeftASTLibrary;

        private Label label2;

        private Label label3;

        /// <summary>
        /// Items are the formats' display names; the selected index also indexes formatNames and is
        /// the format passed to SnapShot.
        /// </summary>
        private ComboBox cbxLeftFormat;

        /// <summary>
        /// The after delay in seconds; timer1_Tick multiplies it by 1000.
        /// </summary>
        private NumericUpDown numLeftAfterDelay;

        private CheckBox chkLeftCloseAfter;

        private Label label34;

        private Label label35;

        /// <summary>
        /// Drives both waits: a non-null Tag holds the file name for the capture tick, and a null
        /// Tag marks the closing tick.
        /// </summary>
        private Timer timer1;

        private ImageList imageList;

        private ToolBar toolBar1;

        private ToolBarButton btnOK;

        private ToolBarButton btnCancel;

        private ToolBarButton btnCapture;

        private ContextMenu menuContext;

        private MenuItem menuCut;

        private MenuItem menuCopy;

        private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;

        private MenuItem menuFiles;

        private SaveFileDialog sfdCapture;

        /// <summary>
        /// A preview of the last capture; the previous image is disposed on each update.
        /// </summary>
        private PictureBox pictureBox1;

        /// <summary>
        /// The info panel, visible whenever the settings panel is hidden.
        /// </summary>
        private Panel panel7;

        /// <summary>
        /// Shows lastCapture; the Cut and Copy menu items act on this text.
        /// </summary>
        private TextBox txtInfo;

        private CheckBox chkLeftOption;

        private Label label1;



        /// <summary>
        /// The base name for the settings key, the dialog's default file name and hot key file
        /// names; evaluated once for the class.
        /// </summary>
        private static string defaultCaptureName = StringTable.DefaultCaptureName();

        public ScreenshotForm()
        {

            InitializeComponent();



            RegistryKey key;

            Rectangle workingArea = Screen.PrimaryScreen.WorkingArea;

            // Working areas 480 pixels wide or more use the larger icons, and two toolbar buttons
            // take image indexes 2 and 3 from that list.
            if (workingArea.Width >= 480)
            {
                imageList.ImageSize = new Size(32, 32);

                btnCancel.ImageIndex = 2;

                btnCapture.ImageIndex = 3;
            }



            // The hot key is registered as soon as the form is built and raises OnHotKeyPressed
            // for the life of the window.
            hotKey = new HotKeyWindow();

            hotKey.HotKeyPressed += new EventHandler(OnHotKeyPressed);

            // Scales and sizes the form before the format list is filled and settings are
            // restored.
            DisplayMetrics.AsDialog(this);



            // list the installed capture formats

            key = RegistryRoots.LocalMachine.OpenSubKey(StringTable.FormatsKeyPath());

            // Cleared so that the combo box items line up with formatNames from index 0.
            cbxLeftFormat.Items.Clear();

            // Each installed format is a subkey; its subkey name later becomes the file extension
            // and its name value becomes the combo box entry, so combo index i and formatNames[i]
            // describe the same format.
            formatNames = key.GetSubKeyNames();

            key.Close();

            foreach (string formatName in formatNames)
            {
                key = RegistryRoots.LocalMachine.OpenSubKey(StringTable.FormatKeyPrefix() + formatName);

                // A format without the name value shows an empty entry, which keeps the indexes
                // aligned.
                cbxLeftFormat.Items.Add(key.GetValue(StringTable.FormatNameValue(), ""));

                key.Close();
            }



            // Must follow the filling of the combo box, because it sets SelectedIndex from the
            // stored format index.
            RestoreSettings();



            UpdateInfo();

            // Moves the caret to the end of the info text with nothing selected.
            txtInfo.SelectionStart = txtInfo.TextLength;

            txtInfo.SelectionLength = 0;

            // The save dialog suggests the default capture name.
            sfdCapture.FileName = defaultCaptureName;

        }

        /// <summary>

        /// Reads the settings back from the user's key, creating it on first run.

        /// </summary>

        private void RestoreSettings()
        {
            RegistryKey key;



            // restore the user's settings

            key = RegistryRoots.CurrentUser.OpenSubKey(StringTable.SettingsKeyPrefix() + defaultCaptureName);

            // On first run the key is created, and every GetValue below then returns its default.
            if (key == null)

                key = RegistryRoots.CurrentUser.CreateSubKey(StringTable.SettingsKeyPrefix() + defaultCaptureName);

            // The stored index is cast straight to int, since DWORD values come back as int; it
            // has to lie within the combo box's items.
            cbxLeftFormat.SelectedIndex = (int)key.GetValue(StringTable.FormatIndexValue(), 0);

            txtLeftText.Text = (string)key.GetValue(StringTable.LeftTextValue(), StringTable.DefaultLeftText());

            // Booleans are stored as DWORD 0 or 1 and read back with Convert.ToBoolean, so any
            // nonzero value reads as true.
            rbLeftClipboard.Checked = Convert.ToBoolean(key.GetValue(StringTable.LeftClipboardValue(), 0));

            txtBackString.Text = (string)key.GetValue(StringTable.BackStringValue(), StringTable.DefaultBackString());

            txtLeftAstLib.Text = (string)key.GetValue(StringTable.LeftAstLibValue(), StringTable.DefaultLeftAstLib());



            // 1 selects rbWinClipboard, 2 rbLeftASTLibrary and 3 rbASTClipboard, matching
            // SaveSettings; any other value leaves all three radio buttons as they were.
            switch ((int)key.GetValue(StringTable.ClipboardModeValue(), 1))
            {
                case 1:

                    rbWinClipboard.Checked = true;

                    break;

                case 2:

                    rbLeftASTLibrary.Checked = true;

                    break;

                case 3:

                    rbASTClipboard.Checked = true;

                    break;
            }



            // The default capture delay is 100 ms.
            numLeftCaptureDelay.Value = (int)key.GetValue(StringTable.CaptureDelayValue(), 100);

            chkLeftRelativePath.Checked = Convert.ToBoolean(key.GetValue(StringTable.RelativePathEnabledValue(), 1));

            txtLeftRelativePath.Text = (string)key.GetValue(StringTable.RelativePathValue(), StringTable.DefaultRelativePath());

            chkLeftCloseAfter.Checked = Convert.ToBoolean(key.GetValue(StringTable.CloseAfterValue(), 0));

            // The default after delay is 1 second.
            numLeftAfterDelay.Value = (int)key.GetValue(StringTable.AfterDelayValue(), 1);

            chkLeftOption.Checked = Convert.ToBoolean(key.GetValue(StringTable.LeftOptionValue(), 1));

            lastCapture = (string)key.GetValue(StringTable.LastCaptureValue(), "");

            // The none marker stands for no capture in the registry and is mapped back to an empty
            // string here.
            if (lastCapture == StringTable.NoneMarker())

                lastCapture = "";

            key.Close();

            // Refreshes lblLeftDirectory from the restored path settings, called directly with
            // this form as sender.
            UpdateDirectory(this, EventArgs.Empty);
        }



        /// <summary>

        /// Writes every setting that RestoreSettings reads to the user's key.

        /// </summary>

        private void SaveSettings()
        {
            // CreateSubKey opens the key when it exists, so saving always writes into the same key
            // that RestoreSettings reads.
            RegistryKey key = RegistryRoots.CurrentUser.CreateSubKey(StringTable.SettingsKeyPrefix() + defaultCaptureName);

            key.SetValue(StringTable.FormatIndexValue(), cbxLeftFormat.SelectedIndex);

            key.SetValue(StringTable.LeftTextValue(), txtLeftText.Text);

            key.SetValue(StringTable.LeftClipboardValue(), Convert.ToInt32(rbLeftClipboard.Checked));

            key.SetValue(StringTable.BackStringValue(), txtBackString.Text);

            key.SetValue(StringTable.LeftAstLibValue(), txtLeftAstLib.Text);

            // Encodes the clipboard choice as 1, 2 or 3; when neither of the first two buttons is
            // checked, it stores 3.
            key.SetValue(StringTable.ClipboardModeValue(), rbWinClipboard.Checked ? 1 : rbLeftASTLibrary.Checked ? 2 : 3);

            // NumericUpDown values are decimals and are truncated to int for DWORD storage.
            key.SetValue(StringTable.CaptureDelayValue(), (int)numLeftCaptureDelay.Value);

            key.SetValue(StringTable.RelativePathEnabledValue(), Convert.ToInt32(chkLeftRelativePath.Checked));

            key.SetValue(StringTable.RelativePathValue(), txtLeftRelativePath.Text);

            key.SetValue(StringTable.CloseAfterValue(), Convert.ToInt32(chkLeftCloseAfter.Checked));

            key.SetValue(StringTable.AfterDelayValue(), (int)numLeftAfterDelay.Value);

            key.SetValue(StringTable.LeftOptionValue(), Convert.ToInt32(chkLeftOption.Checked));

            // An empty last capture is stored as the none marker, which RestoreSettings turns back
            // into an empty string.
            key.SetValue(StringTable.LastCaptureValue(), lastCapture == "" ? StringTable.NoneMarker() : lastCapture);

            key.Close();
        }



        /// <summary>

        /// The capture folder: the relative path under the user's Personal folder, or the path as typed.

        /// </summary>

        internal static string CaptureFolder(bool relativePath, string path)
        {
            // A relative path is joined under the Personal folder: "Shots" yields the Personal
            // folder path with Shots appended. Path.Combine returns path unchanged when it is
            // already rooted.
            if (relativePath)

                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), path);

            return path;
        }



        private void UpdateDirectory(object sender, EventArgs e)
        {
            // The label text becomes the folder used by the capture dialog and by hot key
            // captures.
            lblLeftDirectory.Text = CaptureFolder(chkLeftRelativePath.Checked, txtLeftRelativePath.Text);
        }



        /// <summary>

        /// Shows the last capture in the info text and the picture.

        /// </summary>

        private void UpdateInfo()
        {
            txtInfo.Text = lastCapture;

            if (pictureBox1.Image != null)

                pictureBox1.Image.Dispose();

            // A missing or empty path clears the picture instead of trying to load a file.
            pictureBox1.Image = File.Exists(lastCapture) ? new Bitmap(lastCapture) : null;
        }



        private string FormatExtension()
        {
            // Uses the format's registry subkey name in lower case as the extension, so a subkey
            // named PNG gives .png; the combo box needs a selection, because its index picks the
            // name.
            return "." + formatNames[cbxLeftFormat.SelectedIndex].ToLower();
        }



        /// <summary>

        /// Hides the window; timer1 captures the screen into the file after the capture delay.

        /// </summary>

        private void CaptureTo(string fileName)
        {
            // A name without an extension gets the selected format's extension; a typed extension
            // is kept as it is.
            if (Path.GetExtension(fileName) == "")

                fileName += FormatExtension();

            // Creates the target folder, including any missing parents, before the capture.
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));

            // The form is hidden, and SnapShot runs only after timer1 has waited the capture
            // delay.
            Hide();

            // The Tag carries the file name to timer1_Tick and marks the next tick as the capture
            // tick.
            timer1.Tag = fileName;

            // The interval is in milliseconds, taken straight from the capture delay with decimals
            // truncated.
            timer1.Interval = (int)numLeftCaptureDelay.Value;

            timer1.Enabled = true;
        }



        private void timer1_Tick(object sender, EventArgs e)
        {
            // Disabled first, so each wait produces a single tick; it is enabled again only for
            // the close-after wait.
            timer1.Enabled = false;

            // With "close after", the after delay has run out.
            if (timer1.Tag == null)
            {
                // Reached only on the second tick of a close-after capture.
                Close();

                return;
            }

            string fileName = (string)timer1.Tag;

            // Cleared before capturing, so the next tick, if any, is the closing tick.
            timer1.Tag = null;

            // Only a successful SnapShot updates the last capture, the clipboard, the stored value
            // and the preview; on failure the form still goes on to close or show.
            if (SnapShot(fileName, cbxLeftFormat.SelectedIndex))
            {
                lastCapture = fileName;

                // The clipboard gets a second screen grab made after the file was written, passed
                // as a bitmap that the clipboard then owns.
                if (rbLeftClipboard.Checked && rbWinClipboard.Checked)

                    ClipboardNative.SetBitmap(BitmapWriter.CaptureScreen());

                // Writes only the last capture right away, so it persists even when the other
                // settings are never saved.
                RegistryKey key = RegistryRoots.CurrentUser.CreateSubKey(StringTable.SettingsKeyPrefix() + defaultCaptureName);

                key.SetValue(StringTable.LastCaptureValue(), lastCapture);

                key.Close();

                UpdateInfo();
            }

            if (chkLeftCloseAfter.Checked)
            {
                // The after delay is in seconds: a value of 2 gives 2000 ms, after which the null
                // Tag closes the form.
                timer1.Interval = (int)numLeftAfterDelay.Value * 1000;

                timer1.Enabled = true;
            }

            else

                Show();
        }



        private void menuCapture_Click(object sender, EventArgs e)
        {
            // Makes sure the capture folder exists so the dialog can open in it.
            Directory.CreateDirectory(lblLeftDirectory.Text);

            sfdCapture.InitialDirectory = lblLeftDirectory.Text;

            // Cancelling the dialog captures nothing.
            if (sfdCapture.ShowDialog() == DialogResult.OK)

                CaptureTo(sfdCapture.FileName);
        }



        /// <summary>

        /// Captures without the dialog, into the capture folder under the default capture name and a running number.

        /// </summary>

        private void OnHotKeyPressed(object sender, EventArgs e)
        {
            string fileName;

            // Tries the default name plus 1, 2 and so on with the format extension until no such
            // file exists. If the files numbered 1 and 2 exist and captureNumber is 0, it picks
            // number 3 and leaves captureNumber at 3.
            do

                fileName = Path.Combine(lblLeftDirectory.Text, defaultCaptureName + ++captureNumber + FormatExtension());

            while (File.Exists(fileName));

            CaptureTo(fileName);
        }



        private void menuSettings_Click(object sender, EventArgs e)
        {
            // Swaps the info panel for the settings panel.
            panel7.Visible = false;

            panel1.Visible = true;
        }



        private void toolBar1_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // The Capture button behaves like the Capture menu and leaves the panels as they are.
            if (e.Button == btnCapture)
            {
                menuCapture_Click(sender, e);

                return;
            }

            // OK saves the settings; any other button reloads the stored ones, which undoes
            // unsaved edits in the controls.
            if (e.Button == btnOK)

                SaveSettings();

            else

                RestoreSettings();

            // Both paths return to the info panel.
            panel1.Visible = false;

            panel7.Visible = true;
        }



        private void menuFiles_Click(object sender, EventArgs e)
        {
            // A new explorer each time, so its tree reflects the files and the stored last capture
            // as they are now.
            explorerForm = new ExplorerForm();

            // Modal: the handler waits here until the explorer closes, then disposes it.
            explorerForm.ShowDialog();

            explorerForm.Dispose();
        }



        private void menuCut_Click(object sender, EventArgs e)
        {
            // Edits only the text box; lastCapture itself is not changed.
            txtInfo.Cut();
        }



        private void menuCopy_Click(object sender, EventArgs e)
        {
            txtInfo.Copy();
        }



        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
