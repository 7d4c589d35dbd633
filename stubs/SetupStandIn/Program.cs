// Stand-in for the product's setup.exe, packed into the setup package by stubs/serve.sh.
// It "installs" by copying itself as the application into <temp>/Fabrikam/<key> and writing its
// path as ExePath under HKEY_LOCAL_MACHINE\SOFTWARE\Fabrikam\<key>, where <key> is the name of the
// folder it was unpacked into. With "silent" (Express) it reports STEPS=n, STEP=i and FINISH
// through the assistant's named pipe. Started with no arguments it is the installed application:
// it writes one line to the log and ends. Every start is logged to <temp>/setup-standin.log.
// Environment: SETUP_STANDIN_EXITCODE (default 1: finished; 100: restart needed; 2: cancelled;
// 0: error), SETUP_STANDIN_SECONDS (how long the steps take, default 4).
using System;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;
using Microsoft.Win32;

static class Program
{
    const int Steps = 20;

    static int Main(string[] args)
    {
        string commandLine = string.Join(" ", args);
        if (args.Length == 0)
        {
            WriteLog("application started");
            return 0;
        }
        WriteLog("setup started: " + commandLine);

        string folder = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
        string key = Path.GetFileName(folder);
        string appFolder = Path.Combine(Path.GetTempPath(), "Fabrikam", key);
        Directory.CreateDirectory(appFolder);
        string appPath = Path.Combine(appFolder, "app.exe");
        File.Copy(Path.Combine(folder, "setup.exe"), appPath, true);
        using (RegistryKey reg = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Fabrikam\" + key))
            reg.SetValue("ExePath", appPath);

        int pause = (int)(1000 * double.Parse(Environment.GetEnvironmentVariable("SETUP_STANDIN_SECONDS") ?? "4") / (Steps + 2));
        if (Array.IndexOf(args, "silent") >= 0)
        {
            using (NamedPipeClientStream pipe = new NamedPipeClientStream(".", "PPDFSetupLauncherPipe", PipeDirection.InOut))
            {
                pipe.Connect(10000);
                Thread.Sleep(pause);
                Send(pipe, "STEPS=" + Steps, pause);
                for (int i = 1; i <= Steps; i++)
                    Send(pipe, "STEP=" + i, pause);
                Send(pipe, "FINISH", pause);
            }
        }
        else
        {
            Thread.Sleep(pause * Steps);
        }

        int exitCode = int.Parse(Environment.GetEnvironmentVariable("SETUP_STANDIN_EXITCODE") ?? "1");
        WriteLog("setup finished with exit code " + exitCode + ", application: " + appPath);
        return exitCode;
    }

    static void Send(Stream pipe, string text, int pause)
    {
        byte[] data = Encoding.Default.GetBytes("<msg:start>" + text + "<msg:end>");
        pipe.Write(data, 0, data.Length);
        pipe.Flush();
        Thread.Sleep(pause);
    }

    static void WriteLog(string line)
    {
        File.AppendAllText(Path.Combine(Path.GetTempPath(), "setup-standin.log"), DateTime.Now.ToString("s") + " " + line + Environment.NewLine);
    }
}
