using System.Windows.Forms;

namespace InstallationAssistant.Controls.Base
{
    /// <summary>
    /// Base of the wizard's dialogs.
    /// </summary>
    public class BaseForm : Form
    {
        /// <summary>
        /// What the user chose on this dialog; read by Program after ShowDialog.
        /// </summary>
        public DialogResult UserAction { get; set; }

        /// <summary>
        /// While false, the dialog refuses to close.
        /// </summary>
        public bool SystemCloseEnabled { get; set; } = true;

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!SystemCloseEnabled)
                e.Cancel = true;

            base.OnFormClosing(e);
        }
    }
}
