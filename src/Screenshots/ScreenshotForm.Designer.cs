using System.Drawing;

using System.Windows.Forms;



namespace Screenshots
{
    public partial class ScreenshotForm
    {
        private void InitializeComponent()
        {
            this.MainMenu = new MainMenu();
            this.menuCapture = new MenuItem();
            this.menuSettings = new MenuItem();
            this.menuFiles = new MenuItem();
            this.menuContext = new ContextMenu();
            this.menuCut = new MenuItem();
            this.menuCopy = new MenuItem();
            this.imageList = new ImageList();
            this.toolBar1 = new ToolBar();
            this.btnOK = new ToolBarButton();
            this.btnCancel = new ToolBarButton();
            this.btnCapture = new ToolBarButton();
            this.timer1 = new Timer();
            this.sfdCapture = new SaveFileDialog();
            this.panel7 = new Panel();
            this.txtInfo = new TextBox();
            this.pictureBox1 = new PictureBox();
            this.panel1 = new Panel();
            this.label2 = new Label();
            this.cbxLeftFormat = new ComboBox();
            this.label25 = new Label();
            this.numLeftCaptureDelay = new NumericUpDown();
            this.chkLeftRelativePath = new CheckBox();
            this.label3 = new Label();
            this.txtLeftRelativePath = new TextBox();
            this.lblLeftDirectory = new Label();
            this.btnAltDirectory = new Button();
            this.panel5 = new Panel();
            this.rbLeftNone = new RadioButton();
            this.rbLeftClipboard = new RadioButton();
            this.panel6 = new Panel();
            this.rbWinClipboard = new RadioButton();
            this.rbLeftASTLibrary = new RadioButton();
            this.rbASTClipboard = new RadioButton();
            this.label18 = new Label();
            this.txtLeftText = new TextBox();
            this.label19 = new Label();
            this.txtBackString = new TextBox();
            this.label20 = new Label();
            this.txtLeftAstLib = new TextBox();
            this.chkLeftCloseAfter = new CheckBox();
            this.numLeftAfterDelay = new NumericUpDown();
            this.label34 = new Label();
            this.chkLeftOption = new CheckBox();
            //
            // menus
            //
            this.MainMenu.MenuItems.AddRange(new MenuItem[] { this.menuCapture, this.menuSettings, this.menuFiles });
            this.menuCapture.Text = "Capture";
            this.menuCapture.Click += new System.EventHandler(this.menuCapture_Click);
            this.menuSettings.Text = "Settings";
            this.menuSettings.Click += new System.EventHandler(this.menuSettings_Click);
            this.menuFiles.Text = "Files";
            this.menuFiles.Click += new System.EventHandler(this.menuFiles_Click);
            this.menuContext.MenuItems.AddRange(new MenuItem[] { this.menuCut, this.menuCopy });
            this.menuCut.Text = "Cut";
            this.menuCut.Click += new System.EventHandler(this.menuCut_Click);
            this.menuCopy.Text = "Copy";
            this.menuCopy.Click += new System.EventHandler(this.menuCopy_Click);
            //
            // toolBar1: blank placeholder images, 2 and 3 for the large set
            //
            this.imageList.ImageSize = new Size(16, 16);
            for (int i = 0; i < 4; i++)
                this.imageList.Images.Add(new Bitmap(16, 16));
            this.toolBar1.Buttons.AddRange(new ToolBarButton[] { this.btnOK, this.btnCancel, this.btnCapture });
            this.toolBar1.ImageList = this.imageList;
            this.toolBar1.ButtonClick += new ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
            this.btnOK.ImageIndex = 0;
            this.btnOK.Text = "OK";
            this.btnCancel.ImageIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCapture.ImageIndex = 2;
            this.btnCapture.Text = "Capture";
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            //
            // panel7: the info text and the last capture
            //
            this.panel7.Dock = DockStyle.Fill;
            this.panel7.Controls.Add(this.pictureBox1);
            this.panel7.Controls.Add(this.txtInfo);
            this.txtInfo.Dock = DockStyle.Top;
            this.txtInfo.Multiline = true;
            this.txtInfo.Height = 48;
            this.txtInfo.ContextMenu = this.menuContext;
            this.pictureBox1.Dock = DockStyle.Fill;
            this.pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            //
            // panel1: the settings page
            //
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.AutoScroll = true;
            this.panel1.Visible = false;
            this.label2.Bounds = new Rectangle(4, 6, 110, 20);
            this.label2.Text = "Format";
            this.cbxLeftFormat.Bounds = new Rectangle(116, 4, 120, 22);
            this.cbxLeftFormat.DropDownStyle = ComboBoxStyle.DropDownList;
            this.label25.Bounds = new Rectangle(4, 32, 110, 20);
            this.label25.Text = "Capture delay (ms)";
            this.numLeftCaptureDelay.Bounds = new Rectangle(116, 30, 120, 22);
            this.numLeftCaptureDelay.Minimum = 1;
            this.numLeftCaptureDelay.Maximum = 60000;
            this.chkLeftRelativePath.Bounds = new Rectangle(4, 56, 232, 20);
            this.chkLeftRelativePath.Text = "Relative to my documents";
            this.chkLeftRelativePath.CheckStateChanged += new System.EventHandler(this.UpdateDirectory);
            this.label3.Bounds = new Rectangle(4, 82, 110, 20);
            this.label3.Text = "Path";
            this.txtLeftRelativePath.Bounds = new Rectangle(116, 80, 120, 22);
            this.txtLeftRelativePath.TextChanged += new System.EventHandler(this.UpdateDirectory);
            this.lblLeftDirectory.Bounds = new Rectangle(4, 108, 200, 20);
            this.btnAltDirectory.Bounds = new Rectangle(208, 106, 28, 22);
            this.btnAltDirectory.Text = "...";
            this.btnAltDirectory.Click += new System.EventHandler(this.menuFiles_Click);
            this.panel5.Bounds = new Rectangle(4, 132, 232, 24);
            this.panel5.Controls.AddRange(new Control[] { this.rbLeftNone, this.rbLeftClipboard });
            this.rbLeftNone.Bounds = new Rectangle(0, 0, 110, 20);
            this.rbLeftNone.Text = "No clipboard";
            this.rbLeftNone.Checked = true;
            this.rbLeftClipboard.Bounds = new Rectangle(112, 0, 120, 20);
            this.rbLeftClipboard.Text = "Clipboard";
            this.panel6.Bounds = new Rectangle(4, 158, 232, 66);
            this.panel6.Controls.AddRange(new Control[] { this.rbWinClipboard, this.rbLeftASTLibrary, this.rbASTClipboard });
            this.rbWinClipboard.Bounds = new Rectangle(0, 0, 232, 20);
            this.rbWinClipboard.Text = "Windows clipboard";
            this.rbWinClipboard.Checked = true;
            this.rbLeftASTLibrary.Bounds = new Rectangle(0, 22, 232, 20);
            this.rbLeftASTLibrary.Text = "AST library";
            this.rbASTClipboard.Bounds = new Rectangle(0, 44, 232, 20);
            this.rbASTClipboard.Text = "AST clipboard";
            this.label18.Bounds = new Rectangle(4, 230, 110, 20);
            this.label18.Text = "Left text";
            this.txtLeftText.Bounds = new Rectangle(116, 228, 120, 22);
            this.label19.Bounds = new Rectangle(4, 256, 110, 20);
            this.label19.Text = "Back string";
            this.txtBackString.Bounds = new Rectangle(116, 254, 120, 22);
            this.label20.Bounds = new Rectangle(4, 282, 110, 20);
            this.label20.Text = "AST library path";
            this.txtLeftAstLib.Bounds = new Rectangle(116, 280, 120, 22);
            this.chkLeftCloseAfter.Bounds = new Rectangle(4, 306, 110, 20);
            this.chkLeftCloseAfter.Text = "Close after";
            this.numLeftAfterDelay.Bounds = new Rectangle(116, 306, 60, 22);
            this.numLeftAfterDelay.Minimum = 1;
            this.numLeftAfterDelay.Maximum = 3600;
            this.label34.Bounds = new Rectangle(180, 308, 56, 20);
            this.label34.Text = "seconds";
            this.chkLeftOption.Bounds = new Rectangle(4, 332, 232, 20);
            this.chkLeftOption.Text = "Left option";
            this.panel1.Controls.AddRange(new Control[] {
                this.label2, this.cbxLeftFormat, this.label25, this.numLeftCaptureDelay, this.chkLeftRelativePath,
                this.label3, this.txtLeftRelativePath, this.lblLeftDirectory, this.btnAltDirectory, this.panel5,
                this.panel6, this.label18, this.txtLeftText, this.label19, this.txtBackString, this.label20,
                this.txtLeftAstLib, this.chkLeftCloseAfter, this.numLeftAfterDelay, this.label34, this.chkLeftOption });
            //
            // ScreenshotForm
            //
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel7);
            this.Controls.Add(this.toolBar1);
            this.Menu = this.MainMenu;
            this.Text = "Screenshots";
        }
    }
}
