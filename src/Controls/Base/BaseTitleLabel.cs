using System.Drawing;
using System.Windows.Forms;

namespace InstallationAssistant.Controls.Base
{
    /// <summary>
    /// The title of a wizard page, in a larger bold font.
    /// </summary>
    public class BaseTitleLabel : Label
    {
        public BaseTitleLabel()
        {
            Font = new Font(Font.FontFamily, 12F, FontStyle.Bold);
        }
    }
}
