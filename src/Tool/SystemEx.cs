using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace InstallationAssistant.Tool
{
    internal class SystemEx
    {
        [DllImport("kernel32.dll")]
        private static extern IntPtr GetModuleHandle(string moduleName);

        [DllImport("kernel32")]
        private static extern IntPtr GetProcAddress(IntPtr hModule, string procName);

        [DllImport("kernel32.dll")]
        private static extern bool IsWow64Process(IntPtr hProcess, out bool wow64Process);

        [DllImport("kernel32.dll")]
        private static extern IntPtr GetCurrentProcess();

        /// <summary>
        /// True when the OS is 64-bit, whether or not this process itself is.
        /// </summary>
        public static bool Is64BitOperatingSystem()
        {
            // A 64-bit process can only run on a 64-bit OS.
            if (IntPtr.Size == 8)
                return true;

            IntPtr moduleHandle = GetModuleHandle("kernel32");
            // Checks that IsWow64Process is exported before calling it, since calling a missing
            // export throws EntryPointNotFoundException.
            if (moduleHandle != IntPtr.Zero && GetProcAddress(moduleHandle, "IsWow64Process") != IntPtr.Zero)
            {
                bool isWow64Process;
                // A 32-bit process running under WOW64 means the OS is 64-bit.
                if (IsWow64Process(GetCurrentProcess(), out isWow64Process) && isWow64Process)
                    return true;
            }

            return false;
        }

        public static void RebootSystem()
        {
            Process.Start("ShutDown", "/r");
        }

        /// <summary>
        /// Check if there is enough free space on drive.
        /// </summary>
        /// <param name="path">A drive letter, directory, or file path (e.g., "c:\temp").</param>
        /// <param name="requiredSpaceInBytes">The amount of space that is required, in bytes.</param>
        /// <returns>Returns true if there is enough free space, otherwise false.</returns>
        public static bool IsEnoughFreeSpace(string path, double requiredSpaceInBytes)
        {
            if (path.Length == 1)
                path = path + ":"; // Fix "The path is not of a legal form." for drive letters.
            // "c:\temp" gives the root "c:\". Throws if the path has no drive root.
            DriveInfo drive = new DriveInfo(Path.GetPathRoot(path));
            // Having exactly the required amount counts as enough.
            return (drive.AvailableFreeSpace >= requiredSpaceInBytes);
        }
    }
}
