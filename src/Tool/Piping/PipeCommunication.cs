using System;
using System.IO.Pipes;
using System.Security.Principal;
using System.Text;
using InstallationAssistant.Tool.Logging;

namespace InstallationAssistant.Tool.Piping
{
    /*
     * The message format is: <msg:start>text of the message<msg:end>
     * The message is loaded in a byte[] and sent.
     *
     */
    internal class PipeCommunication
    {
        /// <summary>
        /// Created in the constructor; if creation fails this stays null, the failure is logged,
        /// and later calls then land in their own catch blocks.
        /// </summary>
        private NamedPipeServerStream _PipeServer;
        public string _PipeName { get; set; }

        private readonly string PIPE_MESSAGE_START = "<msg:start>";
        private readonly string PIPE_MESSAGE_END = "<msg:end>";

        public PipeCommunication()
        {
            _PipeName = "PPDFSetupLauncherPipe";
            CreatePipeServer();
        }

        public PipeCommunication(string PipeName)
        {
            _PipeName = PipeName;
            CreatePipeServer();
        }

        /// <summary>
        /// Errors are raised through PipeError, but no handler can be attached yet while the
        /// constructor runs, so a failure here is also written to the log.
        /// </summary>
        private void CreatePipeServer()
        {
            try
            {
                _PipeServer = new NamedPipeServerStream(_PipeName, PipeDirection.InOut);
            }
            catch (Exception eCreateServer)
            {
                PipeErrorEventArgs args = new PipeErrorEventArgs();
                args.ErrorException = eCreateServer;
                args.Action = "CreatePipeServer";
                Log.WriteError(eCreateServer);
                OnPipeError(args);
            }
        }

        public void Connect()
        {
            try
            {
                // Blocks the calling thread until a client opens the pipe. Call before Listen, or
                // the first Read fails because nothing is connected.
                _PipeServer.WaitForConnection();
            }
            catch (Exception eConnect)
            {
                PipeErrorEventArgs args = new PipeErrorEventArgs();
                args.ErrorException = eConnect;
                args.Action = "Connect";
                OnPipeError(args);
            }
        }

        private void WaitForConnectionCallBack(IAsyncResult result)
        {
        }

        private void EndWaitForConnectionCallBack(IAsyncResult result)
        {
        }

        public void Disconnect()
        {
            try
            {
                // Disconnect throws if no client was ever connected, so it is called only for a
                // connected client; Close and Dispose always run.
                if (_PipeServer.IsConnected)
                    _PipeServer.Disconnect();
                _PipeServer.Close();
                _PipeServer.Dispose();
            }
            catch (Exception eDisconnect)
            {
                PipeErrorEventArgs args = new PipeErrorEventArgs();
                args.ErrorException = eDisconnect;
                args.Action = "Disconnect";
                OnPipeError(args);
            }
        }

        /// <summary>
        /// Blocks until the client closes its end, where Read returns 0 and the loop ends. Every
        /// message that its end delimiter closes raises MessageArrived, with an empty Text when it
        /// fails the delimiter check.
        /// </summary>
        public void Listen()
        {
            try
            {
                string data = "";
                string message;
                int end;
                // Reads are joined, so a message longer than 4096 bytes, or two messages arriving
                // in one read, still arrive one by one.
                byte[] buffer = new byte[4096];
                int bytesRead;
                while ((bytesRead = _PipeServer.Read(buffer, 0, buffer.Length)) > 0)
                {
                    // Uses the system ANSI code page, so the client must encode with the same code
                    // page for non-ASCII text to survive.
                    data += Encoding.Default.GetString(buffer, 0, bytesRead);
                    while ((end = data.IndexOf(PIPE_MESSAGE_END)) != -1)
                    {
                        message = FormatMessage(data.Substring(0, end + PIPE_MESSAGE_END.Length));
                        data = data.Substring(end + PIPE_MESSAGE_END.Length);
                        var args = new MessageArrivedEventArgs();
                        args.Text = message;
                        OnMessageArrived(args);
                    }
                }
            }
            catch (Exception eListen)
            {
                PipeErrorEventArgs args = new PipeErrorEventArgs();
                args.ErrorException = eListen;
                args.Action = "Listen";
                OnPipeError(args);
            }
        }

        private string FormatMessage(string message)
        {
            // Remove all '\0' characters. They would prevent a correct comparison
            // of the message delimiters.

            message = message.Replace("\0", "");
            // For example "<msg:start>Setup done<msg:end>" gives "Setup done"; "<msg:start>Setup"
            // gives "".
            if (message.StartsWith(PIPE_MESSAGE_START) && message.EndsWith(PIPE_MESSAGE_END))
            {
                // Strip beginning and trailing delimters such that message is left containing
                // only the text passed from the client.
                message = message.Replace(PIPE_MESSAGE_START, "");
                // Replace removes every occurrence, so delimiter text inside the message body is
                // removed as well.
                message = message.Replace(PIPE_MESSAGE_END, "");
            }
            else
            {
                // Message is either incomplete or corrupted. Discard.
                message = "";
            }

            return message;
        }

        public delegate void MessageArrivedEventHandler(object sender, MessageArrivedEventArgs e);

        public event MessageArrivedEventHandler MessageArrived;

        public class MessageArrivedEventArgs : EventArgs
        {
            public string Text { get; set; }
        }

        protected virtual void OnMessageArrived(MessageArrivedEventArgs e)
        {
            if (MessageArrived != null)
            {
                MessageArrived(this, e);
            }
        }

        public delegate void PipeErrorEventHandler(object sender, PipeErrorEventArgs e);

        public event PipeErrorEventHandler PipeError;

        public class PipeErrorEventArgs : EventArgs
        {
            public Exception ErrorException { get; set; }
            public string Action { get; set; }
        }

        protected virtual void OnPipeError(PipeErrorEventArgs e)
        {
            if (PipeError != null)
            {
                PipeError(this, e);
            }
        }
    }
}
