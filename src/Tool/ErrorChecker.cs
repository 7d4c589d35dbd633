/*
 * Startup checks that show an error message box, laid out right-to-left for RTL cultures, then
 * throw an ApplicationErrorException with Stop set. Neither check ever returns false.
 */
using InstallationAssistant.Properties;
using System.Windows.Forms;

namespace InstallationAssistant.Tool
{
    internal class ErrorChecker
    {
        #region Public Methods

        /// <summary>
        /// All of info, url and key must be non-empty. GetAppSetting yields "" for a missing key,
        /// so absent and blank settings fail alike.
        /// </summary>
        public bool AppConfigValidator()
        {
            string info = Configuration.GetAppSetting("info");
            string url = Configuration.GetAppSetting("url");
            string key = Configuration.GetAppSetting("key");
            if (info == "" || url == "" || key == "")
            {
                ApplicationErrorException ex = new ApplicationErrorException(Resources.String_MissingAppConfig, true);

                RightToLeftHelper rightToLeftHelper = new RightToLeftHelper(System.Threading.Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft);
                rightToLeftHelper.MessageBoxShow(ex.Message, Resources.String_Title,
                                                 MessageBoxButtons.OK,
                                                 MessageBoxIcon.Error);

                throw ex;
            }
            return true;
        }


        /// <summary>
        /// An empty url skips the network probe and counts as alive. A dead server produces a
        /// message with the url appended in parentheses.
        /// </summary>
        public bool ServerChecker_InfoXml()
        {
            bool isAlive = true;

            string url = Configuration.GetAppSetting("url");
            if (url != "") isAlive = Network.IsServerAlive(url);

            if (!isAlive)
            {
                ApplicationErrorException ex = new ApplicationErrorException(string.Format("{0} ({1})", Resources.String_DownloadServerError, url), true);

                RightToLeftHelper rightToLeftHelper = new RightToLeftHelper(System.Threading.Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft);
                rightToLeftHelper.MessageBoxShow(ex.Message, Resources.String_Title,
                                                 MessageBoxButtons.OK,
                                                 MessageBoxIcon.Error);

                throw ex;
            }

            return true;
        }

        #endregion

               
    }
}
