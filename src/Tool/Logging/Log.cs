/*
 * Appends timestamped, level-tagged lines to a log file in the temp folder named after the
 * executing assembly, and echoes each line to Trace. All writes and the delete in Clean share one
 * lock, so lines from different threads never interleave.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Reflection;

namespace InstallationAssistant.Tool.Logging
{
    internal static class Log
    {
        private static readonly object _loglocker = new object();
        /// <summary>
        /// For an assembly named Setup the file is Setup.log in the temp path.
        /// </summary>
        private static readonly string LogFileName = Path.Combine(Path.GetTempPath(), string.Format("{0}.log", Assembly.GetExecutingAssembly().GetName().Name));

        private enum LOGLEVEL
        {
            INFO,
            WARNING,
            ERROR
        }

        /// <summary>
        /// Maps ERROR to -E-, WARNING to -W-, and any other level to -I-.
        /// </summary>
        private static string LogLevel(LOGLEVEL level)
        {
            if (level == LOGLEVEL.ERROR)
            {
                return "-E-";
            }
            else if (level == LOGLEVEL.WARNING)
            {
                return "-W-";
            }
            
            return "-I-";
        }

        public static void WriteInfo(string format, params object[] args)
        {
            WriteLine(LOGLEVEL.INFO, string.Format(format, args));
        }

        /// <summary>
        /// A null inner exception formats as an empty string.
        /// </summary>
        public static void WriteError(Exception ex)
        {
            WriteError("Exception source: '{0}'. Exception message: '{1}'. Inner Exception: '{2}'", ex.Source, ex.Message, ex.InnerException);
        }


        public static void WriteError(string format, params object[] args)
        {
            WriteLine(LOGLEVEL.ERROR, string.Format(format, args));
        }

        public static void WriteWarning(string format, params object[] args)
        {
            WriteLine(LOGLEVEL.WARNING, string.Format(format, args));
        }


        private static void WriteLine(LOGLEVEL level, string message)
        {
            lock (_loglocker)
            {
                // Any failure to open or write the file is swallowed, so a logging call never
                // throws from here.
                try
                {
                    int threadid = Thread.CurrentThread.ManagedThreadId;
                    // The file is opened and closed for each line, so the line is on disk before
                    // the lock is released.
                    using (StreamWriter w = File.AppendText(LogFileName))
                    {
                        // The thread id is padded to ten characters to keep columns aligned; hh
                        // gives a 12-hour clock hour.
                        String line = String.Format("{0}> {1} {2}: {3} {4}", threadid.ToString().PadRight(10), DateTime.Now.ToShortDateString(), DateTime.Now.ToString("hh:mm:ss.fff"), LogLevel(level), message);
                        w.WriteLine(line);
                        w.Flush();
                        Trace.WriteLine(line);
                    }
                }
                catch
                {
                }
            }
        }

        public static void Clean()
        {
            lock (_loglocker)
            {
                if (File.Exists(LogFileName))
                {
                    // Delete errors are not caught here and reach the caller.
                    File.Delete(LogFileName);
                }
            }
        }
    }
}
