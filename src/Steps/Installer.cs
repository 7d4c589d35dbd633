using InstallationAssistant.Tool;
using InstallationAssistant.Tool.Logging;
using Microsoft.Win32;
using System;
using System.IO;

namespace InstallationAssistant.Steps
{
    /// <summary>
    /// The installed application, as its setup registers it under
    /// HKEY_LOCAL_MACHINE\SOFTWARE\Fabrikam\&lt;key setting&gt;.
    /// </summary>
    public class Installer : IDisposable
    {
        private readonly RegistryKey _Key;

        public Installer()
        {
            _Key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Fabrikam\" + Configuration.GetAppSetting("key"), true);
        }

        /// <summary>
        /// The executable that the setup registered.
        /// </summary>
        private string ExePath
        {
            get { return _Key == null ? "" : Convert.ToString(_Key.GetValue("ExePath", "")); }
        }

        /// <summary>
        /// True when the key exists and its ExePath names an existing file.
        /// </summary>
        public bool Installed
        {
            get { return File.Exists(ExePath); }
        }

        public void RegistryWrite_ShowEula(int value)
        {
            _Key.SetValue("ShowEula", value, RegistryValueKind.DWord);
        }

        public void RegistryWrite_DownloadCacheLocation(string value)
        {
            _Key.SetValue("DownloadCacheLocation", value, RegistryValueKind.String);
        }

        /// <summary>
        /// Starts the installed application with limited rights through the task scheduler.
        /// </summary>
        public bool LaunchPowerPdf()
        {
            Log.WriteInfo("Installer.Launch: '{0}'", ExePath);
            return new ProcessEx().LaunchExeWithTaskScheduler(ExePath, "InstallationAssistantLaunch", "Starts the installed application.", true);
        }

        /// <summary>
        /// True when the unpacked setup already holds a file of this name.
        /// </summary>
        public static bool IsContainsTheLanguagePack(string fileName, string setupFolder)
        {
            return File.Exists(Path.Combine(setupFolder, fileName));
        }

        public static void CopyLanguagePackToSetup(string languagePackFile, string setupFolder)
        {
            Log.WriteInfo("Installer.CopyLanguagePackToSetup: '{0}' to '{1}'", languagePackFile, setupFolder);
            File.Copy(languagePackFile, Path.Combine(setupFolder, Path.GetFileName(languagePackFile)), true);
        }

        public void Dispose()
        {
            if (_Key != null)
                _Key.Close();
        }
    }
}
