using System.Drawing;


using System.Windows.Forms;






using App.Resources;



namespace Explorer

{
    internal partial class ExplorerForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.ImageList imageList;

        private System.Windows.Forms.MainMenu mainMenu1;

        private System.Windows.Forms.MenuItem menuItem1;

        private System.Windows.Forms.MenuItem menuItem2;

        private System.Windows.Forms.MenuItem menuAbout;

        private string help;

        private System.Windows.Forms.Panel panel1;

        private System.Windows.Forms.TreeView treeView1;

        private string fn;

        public ExplorerForm()
        {
            InitializeComponent();



            // On displays 480 pixels or wider, the larger icons keep the tree readable.
            if (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width >= 480)
                this.imageList.ImageSize = new System.Drawing.Size(32, 32);



            // TreeNode.FullPath uses this separator, so paths built from it depend on this value.
            treeView1.PathSeparator = StringTable.DecodeText19();

            RestoreSettings();

            // The tree takes focus so the hardware keys navigate it immediately.
            treeView1.Focus();
        }
    }
}
