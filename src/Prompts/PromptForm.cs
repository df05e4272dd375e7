/*
 * Asks the user for one line of text. Callers set Title, Prompt and InitialValue before showing
 * the form, and read the entry back from InitialValue after OK. The soft input panel is shown when
 * the form loads and hidden again when it closes.
 */
using System.Windows.Forms;



using System.Runtime.InteropServices;



using Display;



namespace Prompts

{
    public partial class PromptForm : System.Windows.Forms.Form
    {
        public string InitialValue;

        public string Title;

        public string Prompt;





        //P/Invoke to show Keyboard

        [DllImport("coredll.dll")]

        private static extern void SipShowIM(uint flags);



        private const uint SIPF_OFF = 0x00000000;

        private const uint SIPF_ON = 0x00000001;

        private System.Windows.Forms.Panel panel2;

        private System.Windows.Forms.Button cancelButton;

        private System.Windows.Forms.Button okButton;

        private System.Windows.Forms.TextBox entryField;

        private System.Windows.Forms.Label instructionsLabel;

        private System.Windows.Forms.Panel panel1;

        private System.Windows.Forms.Label promptLabel;

        private System.Windows.Forms.MainMenu mainMenu1;



        public PromptForm()
        {
            InitializeComponent();



            // Runs after InitializeComponent so that the designer layout exists to be scaled.
            DisplayMetrics.AsDialog(this);
        }



        private void PromptForm_Load(object sender, System.EventArgs e)
        {
            // The public fields are read only at load time, so changing them after the form is
            // shown does not update the controls.
            Text = Title;

            promptLabel.Text = Prompt;

            entryField.Text = InitialValue;

            SipShowIM(SIPF_ON);
        }



        private void okButton_Click(object sender, System.EventArgs e)
        {
            // Only this handler writes InitialValue, so closing any other way leaves the caller's
            // value unchanged.
            InitialValue = entryField.Text;
        }



        private void PromptForm_Closed(object sender, System.EventArgs e)
        {
            SipShowIM(SIPF_OFF);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
