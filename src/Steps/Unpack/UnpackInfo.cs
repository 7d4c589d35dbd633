/*
 * Holds the folder that installations unpack into. By default it is a fixed path under common
 * application data, ending in the folder named by the "key" app setting.
 */
using System;

namespace InstallationAssistant.Steps.Unpack
{
    public class UnpackInfo
    {
        public string LocalUnpackFolder
        {
            get { return _LocalUnpackFolder; }
            set { _LocalUnpackFolder = value; }
        }
        private string _LocalUnpackFolder = System.IO.Path.Combine(
            System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Fabrikam Downloaded Installations", "InstallationAssistant"),
            Tool.Configuration.GetAppSetting("key"));
    }
}
