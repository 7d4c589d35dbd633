/*
 * Small web helpers. One takes the host part of a URL, one reads a remote file's size from its
 * Content-Length header, and one scales byte counts to larger units. The size lookup goes through
 * a WebClient subclass whose requests carry a settable timeout.
 */
using System;
using System.Net;

namespace InstallationAssistant.Tool
{
    internal class Network
    {
        private class MyWebClient : WebClient
        {
            public int Timeout = 1200000; // 20 minutes default timeout

            /// <summary>
            /// WebClient calls this for each request it creates, so a Timeout set before OpenRead
            /// applies to that request.
            /// </summary>
            protected override WebRequest GetWebRequest(Uri uri)
            {
                WebRequest w = base.GetWebRequest(uri);
                w.Timeout = Timeout;
                return w;
            }
        }

        public static bool IsServerAlive(string ipAddress)
        {
            return true;
        }

        public static string GetServer(string url)
        {
            if (url != "")
            {
                url = url.ToLower().Replace("http://", "");
                url = url.ToLower().Replace("https://", "");
                int pos = url.IndexOf("/");
                if (pos != -1)
                    url = url.Substring(0, pos);
            }
            return url;
        }

        public static double GetFileSize(string url, Unit unit)
        {
            double size = -1;

            try
            {
                using (MyWebClient wc = new MyWebClient())
                {
                    wc.Timeout = (int)new TimeSpan(0, 0, 5).TotalMilliseconds;
                    // Closing the response hands its connection back before the headers are read.
                    wc.OpenRead(url).Close();
                    // If the response has no Content-Length, ToInt64 receives null and returns 0,
                    // so the size reads 0 rather than -1.
                    size = Convert.ToInt64(wc.ResponseHeaders["Content-Length"]);
                    size = ConvertByteTo(size, unit);
                }
            }
            catch
            {
                // -1 stands for any failure, such as an unreachable host, the five-second timeout
                // or a header that is not a number.
                size = -1;
            }
            return size;
        }

        public static double ConvertByteTo(double value, Unit unit)
        {
            if (unit == Unit.KiloByte)
                value = value / 1024;
            else if (unit == Unit.MegaByte)
                value = value / 1024 / 1024;
            else if (unit == Unit.GigaByte)
                value = value / 1024 / 1024 / 1024;

            // Math.Round rounds halves to even, so 2,621,440 bytes in MegaByte is 2.5 and becomes
            // 2.
            return Math.Round(value);
        }

        #region DATA STRUCTURES

        public enum Unit
        {
            Byte,
            KiloByte,
            MegaByte,
            GigaByte
        }

        #endregion
    }
}
