/*
 * Finds running processes by name, optionally filtered by product name. It also starts an
 * executable through a Task Scheduler task and maximizes the windows of processes with the same
 * file name. LaunchExeWithTaskScheduler registers and runs the task and waits, then derives the
 * process name with GetDefaultProcessName. FullScreenMainWindow maximizes those processes' windows
 * and relies on FindProcess to locate them.
 */
using InstallationAssistant.Tool.Logging;
using Microsoft.Win32.TaskScheduler;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace InstallationAssistant.Tool
{
    class ProcessEx
    {
        private const int SW_SHOWMAXIMIZED = 3;

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        public bool IsProcessRunning(string processName, string productName)
        {
            return (FindProcess(processName, productName).Count > 0);
        }

        public List<Process> FindProcess(string processName, string productName)
        {
            List<Process> processes = new List<Process>();
            // If listing the processes itself throws, this catch returns whatever was gathered so
            // far, which may be an empty list.
            try
            {
                foreach (Process process in Process.GetProcessesByName(processName))
                {
                    if (productName != null)
                    {
                        // Compares against the lower-cased product name, so productName must be
                        // given in lower case to match. A process whose MainModule or ProductName
                        // throws is skipped, and the loop goes on.
                        try
                        {
                            if (process.MainModule.FileVersionInfo.ProductName.ToLower().IndexOf(productName) != -1)
                                processes.Add(process);
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        // A null productName keeps every process that has the given name.
                        processes.Add(process);
                    }
                }
            }
            catch
            {
            }
            return processes;
        }

        public bool LaunchExeWithTaskScheduler(string fileName, string taskName, string taskDescription, bool bRemoveTask)
        {
            Log.WriteInfo("ProcessEx.LaunchExeWithTaskScheduler");

            bool valueret = true;
            try
            {
                using (TaskService ts = new TaskService())
                {
                    Log.WriteInfo("TaskService created.");
                    TaskDefinition td = ts.NewTask();
                    td.RegistrationInfo.Description = taskDescription;
                    td.Actions.Add(new ExecAction(fileName, "", null));
                    td.Settings.Priority = ProcessPriorityClass.Normal;
                    // The task runs with limited user rights rather than elevated.
                    td.Principal.RunLevel = TaskRunLevel.LUA;
                    td.Settings.AllowDemandStart = true;
                    td.Settings.DisallowStartIfOnBatteries = false;
                    td.Settings.StopIfGoingOnBatteries = false;
                    ts.RootFolder.RegisterTaskDefinition(taskName, td);

                    // Retrieve the task
                    Task t = ts.FindTask(taskName, true);

                    // If the task cannot be found, nothing is run and no window is maximized, yet
                    // the method still returns true.
                    if (t != null)
                    {
                        Log.WriteInfo("FindTask ok.");
                        // Run the task
                        t.Run();
                        // The one-second pause gives the started process time to appear before
                        // processes with its name are looked up and maximized.
                        System.Threading.Thread.Sleep(TimeSpan.FromSeconds(1));
                        // "C:\Setup\app.exe" gives "app", the extension-free form that
                        // GetProcessesByName expects.
                        string processName = GetDefaultProcessName(fileName);
                        if (processName != "")
                            FullScreenMainWindow(processName);
                    }

                    if (bRemoveTask)
                    {
                        // With the earlier pause, the task is deleted about five seconds after Run
                        // when it was found, and after four seconds when it was not.
                        System.Threading.Thread.Sleep(TimeSpan.FromSeconds(4));
                        ts.RootFolder.DeleteTask(taskName, true);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, from creating the service through registration, running or
                // deletion, is logged and reported as false.
                Log.WriteError(ex);
                valueret = false;
            }
            return valueret;
        }

        public void FullScreenMainWindow(string processName)
        {
            List<Process> proc = FindProcess(processName, null);
            foreach (Process process in proc)
            {
                ShowWindow(process.MainWindowHandle, SW_SHOWMAXIMIZED);
            }
        }

        public string GetDefaultProcessName(string filename)
        {
            string name = "";
            try
            {
                // A relative file name is resolved against the current directory. A path that
                // FileInfo rejects makes the method return "".
                name = Path.GetFileNameWithoutExtension(new FileInfo(filename).FullName);
            }
            catch
            {
                name = "";
            }
            return name;
        }
    }
}
