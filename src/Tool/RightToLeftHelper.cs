using System.Windows.Forms;

namespace InstallationAssistant.Tool
{
    public class RightToLeftHelper
    {
        #region Constructors

        public RightToLeftHelper(bool isRightToLeft)
        {
            this.IsRightToLeft = isRightToLeft;
        }

        #endregion

        #region Manipulation

        public void Control_SetRTL(Control control)
        {
            if (control == null)
                return;

            // With dynamic, a missing property throws at run time instead of failing to compile.
            dynamic dynamicControl = control; // Allows setting properties that are not declared on every control type.

            // Not all controls support both properties...
            try
            {
                // The failure is swallowed so that RightToLeftLayout is still tried on controls
                // that lack RightToLeft.
                dynamicControl.RightToLeft = this.IsRightToLeft ? RightToLeft.Yes : RightToLeft.No;
            }
            catch
            {
            }

            try
            {
                // Only some control types declare RightToLeftLayout. On the others this throws and
                // is ignored.
                dynamicControl.RightToLeftLayout = this.IsRightToLeft;
            }
            catch
            {
            }
        }

        /// <summary>
        /// An extended message box that support a RTL setting.
        /// </summary>
        /// <param name="owner">The owner window.</param>
        /// <param name="text">The message box text.</param>
        /// <param name="caption">The message box caption.</param>
        /// <param name="buttons">The message box buttons.</param>
        /// <param name="icon">The message box icon.</param>
        /// <param name="defaultButton">The message box default button.</param>
        /// <returns>Returns a result of the dialog.</returns>
        public DialogResult MessageBoxShow(IWin32Window owner, string text, string caption = null, MessageBoxButtons? buttons = null, MessageBoxIcon? icon = null, MessageBoxDefaultButton? defaultButton = null)
        {
            // Each null argument gets the MessageBox default. Options are 0 for left-to-right. For
            // right-to-left, text reads right to left and is aligned right.
            return MessageBox.Show(owner, text, caption ?? string.Empty, buttons ?? MessageBoxButtons.OK, icon ?? MessageBoxIcon.None, defaultButton ?? MessageBoxDefaultButton.Button1, this.IsRightToLeft ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign : 0);
        }

        /// <summary>
        /// An extended message box that support a RTL setting.
        /// </summary>
        /// <param name="text">The message box text.</param>
        /// <param name="caption">The message box caption.</param>
        /// <param name="buttons">The message box buttons.</param>
        /// <param name="icon">The message box icon.</param>
        /// <param name="defaultButton">The message box default button.</param>
        /// <returns>Returns a result of the dialog.</returns>
        public DialogResult MessageBoxShow(string text, string caption = null, MessageBoxButtons? buttons = null, MessageBoxIcon? icon = null, MessageBoxDefaultButton? defaultButton = null)
        {
            // Passes a null owner, so the box is shown without an owner window.
            return this.MessageBoxShow(null, text, caption, buttons, icon, defaultButton);
        }

        #endregion

        #region Properties

        public bool IsRightToLeft
        {
            get;
            set;
        }

        #endregion
    }
}
