/*
 * Downloads a list of server images to their local paths, then cycles through them without end,
 * raising SwapImageEvent with each loaded picture in turn. The constructor only stores the list,
 * folder and interval. Start does all the work on the calling thread: it downloads every image,
 * waits one interval, then loops until the thread is aborted or an exception escapes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using InstallationAssistant.Tool.Logging;
using InstallationAssistant.Steps.Download;
using InstallationAssistant.Information;

namespace InstallationAssistant.Steps
{
    class SwapImages
    {
        public class SwapImageEventargs : EventArgs
        {
            public AssistantInfo.ImageInfo PictureInfo;
            public Image Picture;
            /// <summary>
            /// The image is loaded here, in the constructor; any failure to read or decode the file
            /// leaves Picture null, so handlers must check it.
            /// </summary>
            public SwapImageEventargs(AssistantInfo.ImageInfo imageFileInfo)
            {
                PictureInfo = imageFileInfo;
                try
                {
                    Picture = Image.FromFile(PictureInfo.Location.Local);
                }
                catch
                {
                    Picture = null;
                }
            }
        }

        public delegate void SwapImageDelegate(object sender, SwapImageEventargs e);
        public event SwapImageDelegate SwapImageEvent;

        public virtual void OnSwapImageEvent(SwapImageEventargs e)
        {
            if (SwapImageEvent != null)
                SwapImageEvent(this, e);
        }

        readonly string[] SupportedImageFormats = { "*.jpg", "*.jpeg", "*.png", "*.bmp" };
        private string _WorkingFolder = "";
        List<AssistantInfo.ImageInfo> _ServerImages;
        private TimeSpan _ImageSwapTime;

        public SwapImages(List<AssistantInfo.ImageInfo> ServerImages, string WorkingFolder, TimeSpan ImageSwapTime)
        {
            Log.WriteInfo("Initializing SwapImages");
            _ImageSwapTime = ImageSwapTime;
            _WorkingFolder = WorkingFolder;
            _ServerImages = ServerImages;
        }

        /// <summary>
        /// Images are fetched in list order; a failure is logged and the loop goes on, so one bad
        /// download does not stop the rest.
        /// </summary>
        private void DownloadImages()
        {
            Log.WriteInfo("SwapImages.DownloadImages");
            foreach (AssistantInfo.ImageInfo imageInfo in _ServerImages)
            {
                Log.WriteInfo("Downloading image file: '{0}'", imageInfo.Location.Server);
                var downloader = new Downloader(new Uri(imageInfo.Location.Server),imageInfo.Location.Local);
                try
                {
                    downloader.StartDownload();
                }
                catch (Exception ex)
                {
                    Log.WriteError(ex);
                }
            }
        }

        public void Start()
        {
            Log.WriteInfo("SwapImages.Start");
            try
            {
                if (_ServerImages.Count > 0)
                {
                    DownloadImages();
                    // This pause delays the first swap by one full interval after downloading.
                    Thread.Sleep(_ImageSwapTime);
                    int swapIndex = 0;
                    // Year 1 makes the first check below true, so the first image is shown as soon
                    // as the loop starts.
                    DateTime lastSwapTime = new System.DateTime(1, 1, 1);
                    while (true)
                    {
                        // A swap sets lastSwapTime to now, so the next pass fails this check and
                        // sleeps one interval; swaps therefore come roughly one interval apart.
                        if (DateTime.Now > lastSwapTime + _ImageSwapTime)
                        {
                            Log.WriteInfo("Changing image: '{0}'", _ServerImages[swapIndex].Location.Local);
                            // An image missing on disk raises no event, but the index still moves
                            // past it; with three images the index runs 0, 1, 2, 0.
                            if (File.Exists(_ServerImages[swapIndex].Location.Local))
                            {
                                OnSwapImageEvent(new SwapImageEventargs(_ServerImages[swapIndex]));
                            }
                            swapIndex++;
                            if (swapIndex == _ServerImages.Count)
                            {
                                swapIndex = 0;
                            }
                            lastSwapTime = System.DateTime.Now;
                        }
                        else
                        {
                            Thread.Sleep(_ImageSwapTime);
                        }
                    }
                }
            }
            catch (ThreadAbortException tex)
            {
                // Aborting the thread is how this endless loop stops; the state object passed to
                // Abort is logged.
                Log.WriteInfo("SwapImages stopped '{0}'.", tex.ExceptionState);
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
            }
        }

    }
}
