using InstallationAssistant.Tool.Logging;
using System;
using System.ComponentModel;
using System.Net;

namespace InstallationAssistant.Steps.Download
{
    /// <summary>
    /// Downloads a file from the server, either at once (StartDownload, DownloadFile) or in the
    /// background (StartDownloadAsync), reporting progress and the outcome through events that
    /// arrive on the thread that started the download.
    /// </summary>
    public class Downloader
    {
        #region Member
        protected Uri _SourceURL;
        protected string _DestinationFile;
        private WebClient _WebClient;
        private bool _Finished;

        /// <summary>
        /// Set by the owner while an asynchronous download runs.
        /// </summary>
        public bool IsAsyncDownloadInProgress { get; set; }
        #endregion

        #region Constructors
        public Downloader()
        {
        }

        public Downloader(Uri sourceURL, string destinationFile)
        {
            _SourceURL = sourceURL;
            _DestinationFile = destinationFile;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Downloads the source to the destination file; throws on failure.
        /// </summary>
        public void StartDownload()
        {
            DownloadFile(_SourceURL, _DestinationFile);
        }

        /// <summary>
        /// Downloads another file; throws on failure.
        /// </summary>
        public void DownloadFile(Uri sourceURL, string destinationFile)
        {
            Log.WriteInfo("Downloader.DownloadFile: '{0}' to '{1}'", sourceURL, destinationFile);

            using (WebClient webClient = new WebClient())
            {
                webClient.DownloadFile(sourceURL, destinationFile);
            }
        }

        /// <summary>
        /// Starts the download in the background. DownloaderStep reports the progress and
        /// DownloaderFinished the outcome.
        /// </summary>
        public void StartDownloadAsync()
        {
            Log.WriteInfo("Downloader.StartDownloadAsync: '{0}' to '{1}'", _SourceURL, _DestinationFile);

            _Finished = false;
            _WebClient = new WebClient();
            _WebClient.DownloadProgressChanged += (sender, e) => OnDownloaderStep(new DownloaderStepEventargs(e.ProgressPercentage));
            _WebClient.DownloadFileCompleted += DownloadReady;
            _WebClient.DownloadFileAsync(_SourceURL, _DestinationFile);
        }

        /// <summary>
        /// Completion handler of the asynchronous download. Called with Cancelled set, it stops a
        /// running transfer. The outcome is reported once.
        /// </summary>
        public void DownloadReady(object sender, AsyncCompletedEventArgs e)
        {
            if (_Finished)
                return;
            _Finished = true;

            DownloaderFinishedEventargs args;
            if (e.Cancelled)
            {
                if (_WebClient != null && _WebClient.IsBusy)
                    _WebClient.CancelAsync();
                args = new DownloaderFinishedEventargs(DownloaderFinishedStates.CANCEL);
            }
            else if (e.Error != null)
            {
                Log.WriteError(e.Error);
                args = new DownloaderFinishedEventargs(DownloaderFinishedStates.ERROR, e.Error.Message);
            }
            else
            {
                args = new DownloaderFinishedEventargs(DownloaderFinishedStates.NONE);
            }

            Log.WriteInfo("Downloader.DownloadReady: '{0}'", args.State);
            OnDownloaderFinished(args);
        }
        #endregion

        #region delegates & events
        public enum DownloaderFinishedStates
        {
            NONE, //Downloaded.
            ERROR, //The download failed.
            CANCEL //The download was cancelled.
        }

        public class DownloaderFinishedEventargs : EventArgs
        {
            public DownloaderFinishedStates State;
            public string ErrorMessage = "";

            public DownloaderFinishedEventargs(DownloaderFinishedStates state)
            {
                State = state;
            }

            public DownloaderFinishedEventargs(DownloaderFinishedStates state, string errorMessage) : this(state)
            {
                ErrorMessage = errorMessage;
            }
        }

        public delegate void DownloaderFinishedDelegate(object sender, DownloaderFinishedEventargs e);
        public event DownloaderFinishedDelegate DownloaderFinished;

        protected virtual void OnDownloaderFinished(DownloaderFinishedEventargs e)
        {
            if (DownloaderFinished != null)
                DownloaderFinished(this, e);
        }

        public class DownloaderStepEventargs : EventArgs
        {
            public int Percentage;

            public DownloaderStepEventargs(int percentage)
            {
                Percentage = percentage;
            }
        }

        public delegate void DownloaderStepEventDelegate(object sender, DownloaderStepEventargs e);
        public event DownloaderStepEventDelegate DownloaderStep;

        protected virtual void OnDownloaderStep(DownloaderStepEventargs e)
        {
            if (DownloaderStep != null)
                DownloaderStep(this, e);
        }
        #endregion
    }
}
