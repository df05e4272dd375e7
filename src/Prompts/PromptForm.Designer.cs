using System.Windows.Forms;



namespace Prompts
{
    public partial class PromptForm
    {
        private void InitializeComponent()
        {
            this.mainMenu1 = new MainMenu();
            this.panel1 = new Panel();
            this.promptLabel = new Label();
            this.entryField = new TextBox();
            this.panel2 = new Panel();
            this.okButton = new Button();
            this.cancelButton = new Button();
            //
            // panel1: the prompt and the entry field
            //
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Height = 56;
            this.panel1.Controls.Add(this.entryField);
            this.panel1.Controls.Add(this.promptLabel);
            this.promptLabel.Dock = DockStyle.Top;
            this.entryField.Dock = DockStyle.Top;
            //
            // panel2: OK and Cancel
            //
            this.panel2.Dock = DockStyle.Top;
            this.panel2.Height = 30;
            this.panel2.Controls.Add(this.cancelButton);
            this.panel2.Controls.Add(this.okButton);
            this.okButton.Dock = DockStyle.Left;
            this.okButton.Text = "OK";
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            this.cancelButton.Dock = DockStyle.Right;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.DialogResult = DialogResult.Cancel;
            //
            // PromptForm
            //
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.Menu = this.mainMenu1;
            this.Load += new System.EventHandler(this.PromptForm_Load);
            this.Closed += new System.EventHandler(this.PromptForm_Closed);
        }
    }
}
