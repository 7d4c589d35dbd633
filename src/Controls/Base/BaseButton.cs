using System.Windows.Forms;

namespace InstallationAssistant.Controls.Base
{
    /// <summary>
    /// Base of the wizard's buttons.
    /// </summary>
    public class BaseButton : Button
    {
    }
}
