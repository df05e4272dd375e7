/*
 * Shows the capture folder as a tree of its files and subfolders, read once when the form is
 * built. The folder comes from the same user settings key and values that the screenshot form
 * writes, resolved through ScreenshotForm.CaptureFolder. The file matching the stored last capture
 * is selected. The form only reads settings; its menu items close it or show the help text.
 */
using System.Drawing;

using System.IO;


using System.Windows.Forms;






using App.Resources;

using Configuration;

using Registry;

using Screenshots;

using Sorting;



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

        private string lastCapture;

        public ExplorerForm()
        {
            InitializeComponent();



            // Working areas 480 pixels wide or more get 32-pixel icons; narrower ones keep the
            // designer size.
            if (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width >= 480)
                this.imageList.ImageSize = new System.Drawing.Size(32, 32);



            // Set before RestoreSettings fills the tree.
            treeView1.PathSeparator = StringTable.PathSeparator();

            RestoreSettings();

            treeView1.Focus();
        }



        /// <summary>
        /// Fills the tree with the capture folder from the user's settings and selects the last capture.
        /// </summary>
        private void RestoreSettings()
        {
            // The key is only opened, never created; when it is missing, the defaults stand:
            // relative path on, the default relative folder, and no last capture.
            RegistryKey key = RegistryRoots.CurrentUser.OpenSubKey(StringTable.SettingsKeyPrefix() + StringTable.DefaultCaptureName());
            string folder = StringTable.DefaultRelativePath();
            bool relativePath = true;
            if (key != null)
            {
                // Stored as a DWORD 0 or 1; Convert.ToBoolean turns any nonzero value into true,
                // and the default 1 means relative.
                relativePath = System.Convert.ToBoolean(key.GetValue(StringTable.RelativePathEnabledValue(), 1));
                folder = (string)key.GetValue(StringTable.RelativePathValue(), folder);
                lastCapture = (string)key.GetValue(StringTable.LastCaptureValue(), "");
                key.Close();
            }
            folder = ScreenshotForm.CaptureFolder(relativePath, folder);
            TreeNode root = treeView1.Nodes.Add(folder);
            // A missing folder still gets a root node, just with no children.
            if (Directory.Exists(folder))
                AddEntries(root.Nodes, folder);
            root.Expand();
        }

        private void AddEntries(TreeNodeCollection nodes, string folder)
        {
            string[] entries = Directory.GetFileSystemEntries(folder);
            // Ignores case, so at each level folders and files are mixed in one alphabetical
            // order.
            System.Array.Sort(entries, new CaseInsensitiveSorter());
            foreach (string entry in entries)
            {
                TreeNode node = nodes.Add(Path.GetFileName(entry));
                // Folders recurse depth first and keep the default image; only files get image 1
                // and can become the selected node.
                if (Directory.Exists(entry))
                {
                    AddEntries(node.Nodes, entry);
                    continue;
                }
                node.ImageIndex = node.SelectedImageIndex = 1;
                // An exact string comparison of full paths as returned by GetFileSystemEntries, so
                // it matches only when lastCapture was stored in the same form.
                if (entry == lastCapture)
                    treeView1.SelectedNode = node;
            }
        }

        private void menuItem1_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void menuAbout_Click(object sender, System.EventArgs e)
        {
            MessageBox.Show(help, menuAbout.Text);
        }
    }
}
