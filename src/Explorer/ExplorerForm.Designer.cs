using System.Drawing;

using System.Windows.Forms;



namespace Explorer
{
    internal partial class ExplorerForm
    {
        private void InitializeComponent()
        {
            this.imageList = new ImageList();
            this.mainMenu1 = new MainMenu();
            this.menuItem1 = new MenuItem();
            this.menuItem2 = new MenuItem();
            this.menuAbout = new MenuItem();
            this.panel1 = new Panel();
            this.treeView1 = new TreeView();
            //
            // imageList: blank placeholders for a folder (0) and a file (1)
            //
            this.imageList.Images.Add(new Bitmap(16, 16));
            this.imageList.Images.Add(new Bitmap(16, 16));
            this.mainMenu1.MenuItems.AddRange(new MenuItem[] { this.menuItem1, this.menuItem2 });
            this.menuItem1.Text = "Close";
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            this.menuItem2.Text = "Help";
            this.menuItem2.MenuItems.Add(this.menuAbout);
            this.menuAbout.Text = "About";
            this.menuAbout.Click += new System.EventHandler(this.menuAbout_Click);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Controls.Add(this.treeView1);
            this.treeView1.Dock = DockStyle.Fill;
            this.treeView1.ImageList = this.imageList;
            this.Controls.Add(this.panel1);
            this.Menu = this.mainMenu1;
            this.Text = "Captures";
            this.help = "The captures in the capture folder. The last capture is selected.";
        }
    }
}
