using System;
using System.ComponentModel;
using System.IO;
using InstallationAssistant.Tool;
using InstallationAssistant.Tool.Logging;
using Ionic.Zip;

namespace InstallationAssistant.Steps.Unpack
{
    /// <summary>
    /// The IonicZipper is a class that handles the unpacking of an Archive,
    /// given the filename and the destination directory. Additionally it can
    /// report the unpacking process to any form, that listens to the 
    /// UnpackingStep event.
    /// After finishing the backgroundworker thinggy gets destroyed.
    /// </summary>
    internal class IonicZipper
    {
      #region Member

      /// <summary>
      /// This instance variable stores a backgroundworker object.
      /// </summary>
      private BackgroundWorker worker;

      /// <summary>
      /// Storage for ZipFile object.
      /// </summary>
      private ZipFile zip;

      /// <summary>
      /// This enum stores the possible states of the unpacker.
      /// </summary>
      private UnpackingFinishedStates FlagUnpackingFinishedStates;
      #endregion


      #region Constructor
      /// <summary>
      /// Default constructor.
      /// </summary>
      /// <remarks>
      /// Initializes the backgroundworker and sets default attribute values.
      /// </remarks>
      public IonicZipper()
      {
        Log.WriteInfo("Initializing IonicZipper");

        worker = new System.ComponentModel.BackgroundWorker();
        worker.WorkerSupportsCancellation = true;
      }
      #endregion

      #region Methods

      public void PackFolder(string folderToPack, string zipFile)
      {
        using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile()) 
        {
          String[] filenames = System.IO.Directory.GetFiles(folderToPack);
          zip.AddFiles(filenames,"\\");
          zip.Save(zipFile);
        }
      }

      /// <summary>
      /// Method UnpackingFile.
      /// </summary>
      /// <param name="zipToUnpack">
      /// The archive that should be unpacked.
      /// </param>
      /// <param name="unpackDirectory">
      /// The directory that is pointing to the location,
      /// where the unpacked files should be stored.
      /// </param>
      public string UnpackingFile(string zipToUnpack, string unpackDirectory)
      {
        Log.WriteInfo("IonicZipper.UnpackingFile: Source: '{0}'. Destination: '{1}'", zipToUnpack, unpackDirectory);
        // The requested folder is replaced by a unique empty one, and the caller must use the
        // returned path because it can differ from the argument.
        unpackDirectory = DirectoryEx.GetUniqueEmptyDirectory(unpackDirectory, true);

        worker.WorkerReportsProgress = true;
        // Handlers are added on every call to the same worker, so calling this method twice would
        // run each handler once per call.
        worker.ProgressChanged += (sender, eventargs) =>
        {
          OnUnpackingStep(new UnpackingStepEventargs(eventargs.ProgressPercentage));
          Log.WriteInfo("IonicZipper.ProgressChanged: '{0}'", eventargs.ProgressPercentage);
        };
        worker.DoWork += (sender, eventargs) =>
        {
            Log.WriteInfo("IonicZipper.DoWork");
            try
            {
                float percentage = 0;
                // The archive is also stored in the field so the completion handler can dispose
                // it, and disposing it twice is harmless here.
                using (ZipFile zip = this.zip = Ionic.Zip.ZipFile.Read(zipToUnpack))
                {
                  // Each entry adds an equal share of 100, so ten entries give 10 each; an empty
                  // archive gives infinity, and the loop then never reports.
                  float increment = 100.0F / zip.Count;
                  string basePath = Path.GetFullPath(unpackDirectory);
                  // A trailing separator makes the prefix test exact, so a sibling such as
                  // "C:\Dest2" does not match the base path "C:\Dest".
                  string basePathWithSeparator = basePath.EndsWith(Path.DirectorySeparatorChar.ToString())
                    ? basePath
                    : basePath + Path.DirectorySeparatorChar;
                  foreach (ZipEntry e in zip)
                  {
                    string destinationPath = Path.GetFullPath(Path.Combine(basePath, e.FileName));
                    // An entry that resolves outside the destination, for example through "..\"
                    // segments, stops the whole unpack, and the destination folder itself is also
                    // accepted.
                    if (!destinationPath.StartsWith(basePathWithSeparator, StringComparison.OrdinalIgnoreCase)
                        && !string.Equals(destinationPath.TrimEnd(Path.DirectorySeparatorChar), basePath.TrimEnd(Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase))
                    {
                      throw new IOException(string.Format("The archive entry '{0}' lies outside of the destination directory.", e.FileName));
                    }
                    e.Extract(unpackDirectory, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
                    percentage += increment;
                    // Truncating to int can leave the last report just under 100, and the
                    // completion handler then sends 100 explicitly.
                    worker.ReportProgress((int)percentage);
                    // Stop only sets the flag, so cancellation is noticed after the current entry
                    // has been extracted.
                    if (FlagUnpackingFinishedStates == UnpackingFinishedStates.CANCEL)
                    {
                        eventargs.Cancel = true;
                        FlagUnpackingFinishedStates = UnpackingFinishedStates.CANCEL;
                        Log.WriteInfo("IonicZipper.DoWork. User aborted the unpacking.");
                        worker.CancelAsync();
                        break;
                    }
                  }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including an entry outside the destination, ends in the ERROR
                // state, and files extracted so far remain on disk.
                Log.WriteError(ex);
                eventargs.Cancel = true;
                FlagUnpackingFinishedStates = UnpackingFinishedStates.ERROR;
            }
        };
        worker.RunWorkerCompleted += (sender, eventargs) =>
        {
            Log.WriteInfo("IonicZipper.RunWorkerCompleted. (Cancelled: '{0}')", eventargs.Cancelled);
            // The worker is still busy while this handler runs, so it is disposed here.
            if (worker != null && worker.IsBusy)
            {
              if (worker.WorkerSupportsCancellation)
                worker.CancelAsync();

              worker.Dispose();
            }
            if (zip != null)
              zip.Dispose();

            if (FlagUnpackingFinishedStates == UnpackingFinishedStates.OK)
            {
              OnUnpackingStep(new UnpackingStepEventargs(100));
              // This blocks the thread raising the event for one second, so listeners see 100
              // before the finished event arrives.
              System.Threading.Thread.Sleep(new TimeSpan(0, 0, 1));
              Log.WriteInfo("Sending UnpackingFileFinishedEventargs with 'OK' message");
              UnpackingFinished(this, new UnpackingFinishedEventargs(this.FlagUnpackingFinishedStates));
            }
            else
              UnpackingFinished(this, new UnpackingFinishedEventargs(this.FlagUnpackingFinishedStates));
        };
        worker.RunWorkerAsync();
        // This returns as soon as the worker starts, before any file has been extracted.
        return unpackDirectory;
      }

      /// <summary>
      /// Method CancelWorker.
      /// </summary>
      public void Stop()
      {
          // The flag is read only between entries, and a run that has already failed keeps its
          // ERROR state unless this is called afterwards.
          FlagUnpackingFinishedStates = UnpackingFinishedStates.CANCEL;
      }
      #endregion
      #region delegates & events

      /// <summary>
      /// Delegate EventHandler UnpackingFinishedDelegate
      /// </summary>
      public delegate void UnpackingFinishedDelegate(
      object sender,
      UnpackingFinishedEventargs e
    );

      /// <summary>
      /// Enum UnpackingFinishedStates
      /// </summary>
      public enum UnpackingFinishedStates
      {
        OK, //Unpacking finished properly.
        ERROR, //Unpacking finished with error.
        CANCEL, //Unpacking has been canceled by user.
      };

      /// <summary>
      /// Delegate EventHandler UnpackingStepEventDelegate
      /// </summary>
      public delegate void UnpackingStepEventDelegate(
      object sender,
      UnpackingStepEventargs e
    );

      public class UnpackingFinishedEventargs : System.EventArgs
      {
        public UnpackingFinishedStates State;
        public UnpackingFinishedEventargs(
            UnpackingFinishedStates state
            ) : base()
        {
          this.State = state;
        }
      }

      public class UnpackingStepEventargs : System.EventArgs
      {
        public int Percentage;
        public string Text = "";
        public UnpackingStepEventargs(
            int percentage) : base()
        {
          this.Percentage = percentage;
        }
        public UnpackingStepEventargs(
         int percentage,
         string text) : this(percentage)
        {
          this.Text = text;
        }
      }

      /// <summary>
      /// Event UnpackingFinishedEventHandler
      /// </summary>
      public event UnpackingFinishedDelegate 
        UnpackingFinished;

      /// <summary>
      /// Event UnpackingStepEventDelegate
      /// </summary>
      public event UnpackingStepEventDelegate 
        UnpackingStep;

      /// <summary>
      /// Method OnUnpackingStep
      /// </summary>
      /// <param name="e">Property description.</param>
      public virtual void OnUnpackingStep(UnpackingStepEventargs e)
      {
        if (this.UnpackingStep != null)
          this.UnpackingStep(this, e);
      }
      #endregion
    }
}
