/*
 * Reports HTTP mode whenever the raw command line contains "http" anywhere, case-sensitively,
 * including inside paths or other arguments.
 */
using System;

namespace InstallationAssistant.Tool
{
    internal class CmdLineParser
    {
        #region Static Properties

        public static bool IsForceHttpMode
        {
            get { return Environment.CommandLine.Contains("http"); }
        }

        #endregion
               
    }
}
