/*
 * Serves files over HTTP for download tests and gives tests their own temp folder. The assembly
 * attribute turns off xUnit parallel runs, because tests share the static Files map, registry
 * keys, environment variables and the UI culture. The listener starts on first use of TestServer
 * through static initialisation. From then on a background thread answers requests by looking up
 * the request path in Files.
 */
using InstallationAssistant.Tool;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace InstallationAssistant.Tests
{
    /// <summary>
    /// A download server on the address of the url setting, serving the files that a test puts in.
    /// </summary>
    internal static class TestServer
    {
        /// <summary>
        /// Comes from the url app setting without a trailing slash; Start adds the slash that
        /// HttpListener prefixes require.
        /// </summary>
        public static readonly string Url = Configuration.GetAppSetting("url");
        public static readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        /// <summary>
        /// Static initialisers run in text order, so this must stay after Url and Files, which
        /// Start reads.
        /// </summary>
        private static readonly HttpListener Listener = Start();

        public static void Put(string name, byte[] data)
        {
            // The key is given a leading "/" to match Request.Url.AbsolutePath. Putting the same
            // name again replaces the data.
            lock (Files) Files["/" + name] = data;
        }

        private static HttpListener Start()
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            new Thread(() =>
            {
                // The loop never ends. Marking the thread as background keeps it from holding the
                // test process open.
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    byte[] data;
                    // Only the lookup is done under the lock; the response is written after the
                    // lock is released.
                    lock (Files) Files.TryGetValue(context.Request.Url.AbsolutePath, out data);
                    try
                    {
                        if (data == null)
                            context.Response.StatusCode = 404;
                        else
                        {
                            // The length is set before the body is written.
                            context.Response.ContentLength64 = data.Length;
                            context.Response.OutputStream.Write(data, 0, data.Length);
                        }
                        context.Response.Close();
                    }
                    catch (System.Exception)
                    {
                        // The client went away, as a cancelled download does.
                    }
                }
            }) { IsBackground = true }.Start();
            return listener;
        }
    }

    /// <summary>
    /// Gives each test an empty folder of its own in the temp folder.
    /// </summary>
    public abstract class TempFolderTests : IDisposable
    {
        /// <summary>
        /// A new GUID for each instance gives every test its own folder, since xUnit creates a new
        /// class instance for each test.
        /// </summary>
        protected readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        protected TempFolderTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public virtual void Dispose()
        {
            Directory.Delete(_folder, true);
        }
    }
}
