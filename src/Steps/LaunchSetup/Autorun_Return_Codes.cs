/*
 * Named exit codes that SetupLauncher compares with the setup program's exit code; there, Finished
 * and Reboot_Required both count as success.
 */
using InstallationAssistant.Tool;
using InstallationAssistant.Tool.Piping;
using System.Timers;
namespace InstallationAssistant.Steps.LaunchSetup
{
    public struct Autorun_Return_Codes
    {
        public static readonly int Error = 0; // Abnormal termination
        public static readonly int Finished = 1; // Normal finish
        public static readonly int User_Canceled = 2; // Abnormal termination
        public static readonly int Reboot_Required = 100;
    }
}
