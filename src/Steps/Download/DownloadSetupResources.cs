/*
 * Downloads an installer's information XML into a per-instance temporary folder, reads from it the
 * setup file locations, language pack, advertisement images, agreements and a message for the OS
 * language into AssistantInfo, and then downloads the license agreement and privacy statement.
 * Start runs all of this on a BackgroundWorker. DoWork calls GetInfo, which fetches the XML
 * through the inherited StartDownload and runs the Get* parsers in order, and then calls
 * DownloadAgreements when both State flags are set. Progress flows through ReportProgress to
 * ProgressingEvent, and DownloadSetupResourcesFinishedEvent fires when the worker completes
 * without being cancelled.
 */
using InstallationAssistant.Information;
using InstallationAssistant.Properties;
using InstallationAssistant.Tool;
using InstallationAssistant.Tool.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using System.Windows.Forms;

namespace InstallationAssistant.Steps.Download
{
    public class DownloadSetupResources : Downloader
    {
        #region Enums
        /// <summary>
        /// Two flags written by GetInfo and read by DoWork to choose between a download error, an
        /// invalid-file error or going on to the agreement downloads.
        /// </summary>
        public struct States
        {
            public bool InformationCollected;
            public bool InfoFileDownloaded;
            public void Reset()
            {
                this.InformationCollected = false;
                this.InfoFileDownloaded = false;
            }
        }
        /// <summary>
        /// A field rather than a property, so State.Reset() and the flag assignments change this
        /// instance's struct in place instead of a returned copy.
        /// </summary>
        public States State;
        #endregion

        /// <summary>
        /// Braced upper-case GUID that names this instance's temp subfolder. Field initializers run
        /// before the constructor body, so it is set before the constructor reads XmlInfo_Local.
        /// Every local path is built from it, so reassigning it moves later paths away from the
        /// _DestinationFile captured in the constructor.
        /// </summary>
        public string TEMP_GUID = "{" + System.Guid.NewGuid().ToString().ToUpper() + "}";
        private BackgroundWorker _worker = new BackgroundWorker();
        public AssistantInfo AssistantInfo = new AssistantInfo();
        private readonly string Eula_Name = "eula.rtf";
        private readonly string PrivacyStatement_Name = "ps.rtf";

        #region Constructors
        public DownloadSetupResources()
        {
            _SourceURL = new Uri(XmlInfo_Server);
            _DestinationFile = XmlInfo_Local;
            State.Reset();
        }
        #endregion

        public string LocalDownloadFolder
        {
            get 
            {
                // Recomputed on each read but stable, because TEMP_GUID is fixed per instance; the
                // folder itself isn't created here.
                return Path.Combine(Path.GetTempPath(), TEMP_GUID);
            }
        }

        /// <summary>
        /// Maps a server URL to a path with the same file name inside LocalDownloadFolder. When no
        /// file name can be taken from the URL it returns an empty string, and callers store that
        /// empty string as the Local path unchanged.
        /// </summary>
        private string GetFullLocalName(string serverUrl)
        {
            Log.WriteInfo("DownloadSetupResources.GetFullLocalName: '{0}'", serverUrl);

            string filename = FileEx.GetUrlFileName(serverUrl);
            if (filename != "")
            {
                return Path.Combine(LocalDownloadFolder, filename);

            }

            Log.WriteWarning("No full local name: '{0}'", serverUrl);
            return "";
        }
        #region Info_file
        private string XmlInfo_Name
        {
            get { return Configuration.GetAppSetting("info"); }
        }

        private string XmlInfo_Server
        {
            get 
            {
                return string.Format("{0}/{1}", Configuration.GetAppSetting("url").TrimEnd(new char[] { '/' }), XmlInfo_Name);
            }
        }
        private string XmlInfo_Local
        {
            get { return Path.Combine(LocalDownloadFolder, XmlInfo_Name); }
        }
        #endregion

        /// <summary>
        /// Attaches the three worker handlers and starts the work asynchronously. Handlers are
        /// added on every call, and RunWorkerAsync throws InvalidOperationException while the
        /// worker is busy, so Start is meant to be called once per instance.
        /// </summary>
        public void Start()
        {
            _worker.WorkerReportsProgress = true;

            // Set the event for the progress change
            _worker.ProgressChanged += delegate(object sender, System.ComponentModel.ProgressChangedEventArgs eventargs)
            {
                // ProgressChanged runs on the synchronization context captured when RunWorkerAsync
                // was called, which is the UI thread when Start is called from a form, so
                // ProgressingEvent subscribers can update controls directly.
                OnProgressingEvent(eventargs.ProgressPercentage);
                
                Log.WriteInfo("DownloadSetupResources.ProgressChanged: '{0}'", eventargs.ProgressPercentage);

                return;
            };

            _worker.DoWork += delegate(object sender, DoWorkEventArgs eventargs)
            {
                Log.WriteInfo("DownloadSetupResources.DoWork");

                try
                {
                    GetInfo();

                }
                catch (Exception ex)
                {
                    Log.WriteError(ex.Message);
                    // An exception from GetInfo leaves the flags as far as they got. If
                    // StartDownload throws, InfoFileDownloaded is still false from the Reset and
                    // the download error is shown. If loading the XML throws, InfoFileDownloaded
                    // is already true and the invalid-file error is shown.
                    State.InformationCollected = false;
                }

                // The return value of GetInfo is ignored and the State flags decide the outcome.
                // The message boxes are shown from the worker thread, and the agreements are
                // downloaded only when both flags are set.
                if (!State.InfoFileDownloaded)
                {
                    new RightToLeftHelper(CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft).MessageBoxShow(Resources.String_InfoXml_DownloadError, Resources.String_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (!State.InformationCollected)
                {
                    new RightToLeftHelper(CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft).MessageBoxShow(Resources.String_InfoXml_Invalid, Resources.String_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    DownloadAgreements();
                }
                
                // One-second pause before the worker completes. On the error paths progress stops
                // at 35 or below, while DownloadAgreements always ends at 100.
                Thread.Sleep(new TimeSpan(0, 0, 1));

                return;
            };

            _worker.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs eventargs)
            {
                Log.WriteInfo("DownloadSetupResources.RunWorkerCompleted. (Cancelled: '{0}')", eventargs.Cancelled);

                // After a further one-second pause the finished event is raised even when the
                // information file failed, so subscribers learn the outcome from State or
                // AssistantInfo rather than from the event.
                if (!eventargs.Cancelled)
                {
                    Thread.Sleep(new TimeSpan(0, 0, 1));
                    
                    Log.WriteInfo("Sending DownloadSetupResourcesFinishedEvent");
                    OnDownloadSetupResourcesFinishedEvent();
                }
                return;
            };

            _worker.RunWorkerAsync();
        }

        /// <summary>
        /// Fills the 32- and 64-bit setup entries from setupfiles/setupfile elements according to
        /// their arch attribute. Elements without arch, or with any other value, are skipped, and a
        /// later element with the same arch overwrites an earlier one.
        /// </summary>
        private void GetSetupFiles(ref XDocument xdoc)
        {
            try
            {
                foreach (XElement el in xdoc.Root.Element("setupfiles").Elements("setupfile"))
                {
                    if (el.Attribute("arch") != null && el.Attribute("arch").Value != null)
                    {
                        if (el.Attribute("arch").Value == "32")
                        {
                            AssistantInfo.Setup32File.Server = el.Attribute("value").Value;
                            AssistantInfo.Setup32File.SizeInBytes = System.Convert.ToDouble(el.Attribute("bytes").Value);
                            AssistantInfo.Setup32File.Local = GetFullLocalName(AssistantInfo.Setup32File.Server);
                        }

                        if (el.Attribute("arch").Value == "64")
                        {
                            AssistantInfo.Setup64File.Server = el.Attribute("value").Value;
                            AssistantInfo.Setup64File.SizeInBytes = System.Convert.ToDouble(el.Attribute("bytes").Value);
                            AssistantInfo.Setup64File.Local = GetFullLocalName(AssistantInfo.Setup64File.Server);
                        }
                    }
                }

                if (AssistantInfo.Setup32File.Server == "")
                {
                    Log.WriteError("The source location of the 32-bit version of information data file wasn't found.");
                }

                if (AssistantInfo.Setup64File.Server == "")
                {
                    Log.WriteError("The source location of the 64-bit version of information data file wasn't found.");
                }

                if (AssistantInfo.Setup32File.Server == "" && AssistantInfo.Setup64File.Server == "")
                {
                    // This exception, like every other one in this method, is caught below and
                    // only logged, so missing setup files never stop GetInfo from setting
                    // InformationCollected.
                    throw new Exception();
                }
            }
            catch
            {
                Log.WriteError("Setup file information data file wasn't found.");
            }
        }

        /// <summary>
        /// Takes the first languagepack whose language attribute exactly equals the OS language
        /// string; with no match, the LanguagePackFile location is left as it was.
        /// </summary>
        private void GetLanguagePackFile(ref XDocument xdoc)
        {
            try
            {
                foreach (XElement el in xdoc.Root.Element("languagepacks").Elements("languagepack"))
                {
                    if (el.Attribute("language").Value == Language.Convert.ToString(Language.OSLanguage))
                    {
                        AssistantInfo.LanguagePackFile.Location.Server = el.Attribute("value").Value;
                        AssistantInfo.LanguagePackFile.Location.Local = GetFullLocalName(AssistantInfo.LanguagePackFile.Location.Server);
                        break;
                    }
                }
            }
            catch
            {
                Log.WriteInfo("The EULA wasn't found on the server. Using the local version.");
            }
        }

        private void GetImages(ref XDocument xdoc)
        {
            try
            {
                foreach (XElement el in xdoc.Root.Element("advertisements").Elements("image"))
                {
                    // An image is added when its language attribute is empty or, once lowercased,
                    // equals the OS language string. GetFullLocalName runs for every image,
                    // including those skipped.
                    string lang = Language.Convert.ToString(Language.OSLanguage);
                    string serverPath = XmlEx.GetAttributeSafe(el, "value");
                    string localPath = GetFullLocalName(serverPath);
                    string language = XmlEx.GetAttributeSafe(el, "language").ToLower();

                    if (language == "" || language == lang)
                    {
                        AssistantInfo.ImageInfo imageInfo = new AssistantInfo.ImageInfo(serverPath, localPath, language);

                        // Add texts
                        IEnumerable<XElement> texts = el.Elements("text");
                        // Only text elements for the OS language are attached, and an image with
                        // no matching texts is still added.
                        if (texts.Count() > 0)
                        {
                            foreach (XElement textElement in texts)
                            {
                                if (XmlEx.GetAttributeSafe(textElement, "language").ToLower() == lang)
                                {
                                    string text = XmlEx.GetAttributeSafe(textElement, "value");
                                    string x = XmlEx.GetAttributeSafe(textElement, "locationX");
                                    string y = XmlEx.GetAttributeSafe(textElement, "locationY");
                                    string fontsize = XmlEx.GetAttributeSafe(textElement, "fontSize");
                                    string color = XmlEx.GetAttributeSafe(textElement, "color");
                                    imageInfo.AddText(text, x, y, fontsize, color);
                                }
                            }
                        }

                        AssistantInfo.Images.Add(imageInfo);
                    }
                }
            }
            catch
            {
                Log.WriteInfo("Advertisements weren't found on the server. Using the local version.");
            }
        }

        /// <summary>
        /// Looks up the EULA and the privacy statement in separate try blocks, so a missing eulas
        /// section doesn't prevent the privacy statement lookup. The first entry for the OS
        /// language wins, and the local file name is fixed as eula.rtf or ps.rtf whatever the
        /// server file is called.
        /// </summary>
        private void GetAgreements(ref XDocument xdoc)
        {
            string language = Language.Convert.ToString(Language.OSLanguage);

            try
            {
                foreach (XElement el in xdoc.Root.Element("agreements").Element("eulas").Elements("eula"))
                {
                    if (el.Attribute("language").Value == language)
                    {
                        AssistantInfo.LicenseAgreement.Location.Server = el.Attribute("value").Value;
                        AssistantInfo.LicenseAgreement.Location.Local = Path.Combine(LocalDownloadFolder, Eula_Name);
                        break;
                    }
                }
            }
            catch
            {
                Log.WriteInfo("The EULA wasn't found on the server. Using the local version.");
            }

            try
            {
                foreach (XElement el in xdoc.Root.Element("agreements").Element("privacy_statements").Elements("privacy_statement"))
                {
                    if (el.Attribute("language").Value == language)
                    {
                        AssistantInfo.PrivacyStatement.Location.Server = el.Attribute("value").Value;
                        AssistantInfo.PrivacyStatement.Location.Local = Path.Combine(LocalDownloadFolder, PrivacyStatement_Name);
                        break;
                    }
                }
            }
            catch
            {
                Log.WriteInfo("The PS wasn't found on the server. Using the local version.");
            }
        }

        private void GetMessages(ref XDocument xdoc)
        {
            string language = Language.Convert.ToString(Language.OSLanguage);

            try
            {
                foreach (XElement el in xdoc.Root.Element("messages").Elements("message"))
                {
                    string lang = XmlEx.GetAttributeSafe(el, "language");
                    string type = XmlEx.GetAttributeSafe(el, "type");

                    // The first message that matches the OS language or has no language wins, so a
                    // language-neutral message listed before a localized one hides it. Any type
                    // other than 'stop', including a missing one, gives an Ok dialog.
                    if (lang == language || lang == "")
                    {
                        AssistantInfo.Message.Text = XmlEx.GetAttributeSafe(el, "text");
                        AssistantInfo.Message.DialogType = (type == "stop") ? AssistantInfo.MessageInfo.MessageTypes.Stop : AssistantInfo.MessageInfo.MessageTypes.Ok;

                        break;
                    }
                }
            }
            catch
            {
                Log.WriteInfo("Message wasn't found on the server.");
            }
        }

        /// <summary>
        /// Resets State, downloads the info XML through the inherited StartDownload, then runs each
        /// parser in order while reporting 10 to 35 percent.
        /// </summary>
        private bool GetInfo()
        {
            Log.WriteInfo("DownloadPreviousFiles.GetInfo");

            #region Read Xml Info
            Log.WriteInfo("Downloading the setup information file.");
            State.Reset();
            _worker.ReportProgress(10);

            StartDownload();
            _worker.ReportProgress(20);

            // Set as soon as StartDownload returns without throwing; whether the file actually
            // exists is checked separately and decides InformationCollected.
            State.InfoFileDownloaded = true;

            if (File.Exists(XmlInfo_Local))
            {
                Log.WriteInfo("The setup information file was downloaded.");

                XDocument xforminfo = XDocument.Load(XmlInfo_Local);

                GetSetupFiles(ref xforminfo);
                _worker.ReportProgress(23);

                GetLanguagePackFile(ref xforminfo);
                _worker.ReportProgress(27);

                GetImages(ref xforminfo);
                _worker.ReportProgress(30);

                GetAgreements(ref xforminfo);
                _worker.ReportProgress(33);

                GetMessages(ref xforminfo);
                _worker.ReportProgress(35);

                // Set even when some parsers found nothing, because each parser catches its own
                // exceptions; only a missing or unloadable file keeps it false.
                State.InformationCollected = true;
            }
            else
            {
                Log.WriteError("Unable to download the setup information file.");
            }
            #endregion

            return State.InformationCollected;
        }

        /// <summary>
        /// Downloads the EULA and then the privacy statement, each in its own try block so one
        /// failure doesn't skip the other. An empty server URL skips that download, and progress 70
        /// and 100 are reported whether or not the downloads succeed.
        /// </summary>
        private void DownloadAgreements()
        {
            try
            {
                if (AssistantInfo.LicenseAgreement.Location.Server != "")
                {
                    // An unreachable server becomes a logged error instead of a download attempt.
                    if (!Network.IsServerAlive(AssistantInfo.LicenseAgreement.Location.Server))
                    {
                        throw new Exception(string.Format("The agreement server is not available. ({0})", AssistantInfo.LicenseAgreement.Location.Server));
                    }

                    _worker.ReportProgress(40);
                    DownloadFile(new Uri(AssistantInfo.LicenseAgreement.Location.Server), AssistantInfo.LicenseAgreement.Location.Local);
                }
            }
            catch (Exception ex)
            {
                Log.WriteError(ex.Message);
            }
            _worker.ReportProgress(70);

            try
            {
                if (AssistantInfo.PrivacyStatement.Location.Server != "")
                {
                    if (!Network.IsServerAlive(AssistantInfo.PrivacyStatement.Location.Server))
                    {
                        throw new Exception(string.Format("The PS server is not available. ({0})", AssistantInfo.PrivacyStatement.Location.Server));
                    }

                    _worker.ReportProgress(75);
                    DownloadFile(new Uri(AssistantInfo.PrivacyStatement.Location.Server), AssistantInfo.PrivacyStatement.Location.Local);
                }
            }
            catch (Exception ex)
            {
                Log.WriteError(ex.Message);
            }
            _worker.ReportProgress(100);
        }

        #region Event Delegates
        public event ProgressingDelegate ProgressingEvent;
        /// <summary>
        /// Raises ProgressingEvent with the percentage passed to ReportProgress, which this class
        /// sends from 10 up to 100.
        /// </summary>
        public virtual void OnProgressingEvent(int progress)
        {
            if (ProgressingEvent != null)
                ProgressingEvent(this, new ProgressingEventArgs(progress));
        }
        public delegate void ProgressingDelegate(object sender, ProgressingEventArgs e);
        /// <summary>
        /// Carries that percentage in a public field.
        /// </summary>
        public class ProgressingEventArgs : EventArgs
        {
            public int Progress;

            public ProgressingEventArgs(int progress)
            {
                Progress = progress;
            }
        }

        public event DownloadSetupResourcesFinishedDelegate DownloadSetupResourcesFinishedEvent;
        /// <summary>
        /// Called from RunWorkerCompleted only when the work wasn't cancelled.
        /// </summary>
        public virtual void OnDownloadSetupResourcesFinishedEvent()
        {
            if (DownloadSetupResourcesFinishedEvent != null)
                DownloadSetupResourcesFinishedEvent(this, new EventArgs());
        }
        public delegate void DownloadSetupResourcesFinishedDelegate(object sender, EventArgs e);
        #endregion
    }
}
