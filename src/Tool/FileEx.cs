namespace InstallationAssistant.Tool
{
    internal class FileEx
    {
        #region Static Methods

        /// <summary>
        /// Returns the text after the last '/' or, failing that, after the last '\'; a trailing
        /// separator or no separator gives "".
        /// </summary>
        public static string GetUrlFileName(string url)
        {
            int ind = url.LastIndexOf('/');

            if (ind != -1 && url.Length > ind + 1)
            {
                return url.Substring(ind + 1);
            }

            // Reached when there is no '/' or the '/' is the last character, so "a\b/" gives "".
            ind = url.LastIndexOf('\\');

            if (ind != -1 && url.Length > ind + 1)
            {
                return url.Substring(ind + 1);
            }

            return "";
        }


        #endregion
    }
}
