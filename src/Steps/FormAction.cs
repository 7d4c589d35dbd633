/*
 * Runs the download, unpack and launch stages of an installation and shows their combined
 * progress. On load it checks free disk space for the chosen install mode and starts a thread that
 * rotates advert images; once shown, it starts downloading the installer package. Each completion
 * event starts the next stage: a good download starts unpacking, a good unpack deletes the package
 * and fetches a language pack if the unpacked setup lacks one, and then the setup is launched. The
 * setup's exit code sets ActionState and the form closes itself. Closing is gated by
 * SystemCloseEnabled and the static _closingSemaphore, and a confirmed close stops every running
 * stage.
 */
using InstallationAssistant.Controls.Base;
using InstallationAssistant.Information;
using InstallationAssistant.Properties;
using InstallationAssistant.Steps.Download;
using InstallationAssistant.Steps.LaunchSetup;
using InstallationAssistant.Steps.Unpack;
using InstallationAssistant.Tool;
using InstallationAssistant.Tool.Logging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows.Forms;

namespace InstallationAssistant.Steps
{
    /// <summary>
    /// SystemCloseEnabled and UserAction are not declared here, so they come from BaseForm. The
    /// caller must assign downloadSetupResources and SelectedInstallMode before the form loads,
    /// because the disk check and every stage read them.
    /// </summary>
    public class FormAction : BaseForm
    {
        /// <summary>
        /// States of the Action form.
        /// </summary>
        public enum ActionStates
        {
            /// <summary>
            /// The process is Starting up.
            /// </summary>
            Starting,
            /// <summary>
            /// The installer file is downloading.
            /// </summary>
            SetupDownloading,
            /// <summary>
            /// The downloaded package is unpacking.
            /// </summary>
            Unpacking,
            /// <summary>
            /// The language pack downloading.
            /// </summary>
            LanguagePackDownloading,
            /// <summary>
            /// The setup is launched and the installation process starts.
            /// </summary>
            Installing,
            /// <summary>
            /// The installation process is ready.
            /// </summary>
            Ready,
            /// <summary>
            /// The installation process is ready but the computer needed to restart.
            /// </summary>
            ReadyReboot,
            /// <summary>
            /// The installation process is canceled.
            /// </summary>
            Cancelled,
            /// <summary>
            /// An error occurred.
            /// </summary>
            Error
        }

        /// <summary>
        /// The selected install mode.
        /// </summary>
        public Program.InstallMode SelectedInstallMode { get; set; }

        /// <summary>
        /// Signals the thread that the closing process can be performed.
        /// </summary>
        public static Semaphore _closingSemaphore = new Semaphore(1, 1);
        //Ask a question before closing the form
        private bool _CloseQuestion = true;
        /// <summary>
        /// Runs _SwapImages.Start. It stays null when Load fails before StartSwapImagesThread, and
        /// StopSwapImagesThread then skips it.
        /// </summary>
        private Thread _SwapImagesThread;
        private SwapImages _SwapImages;
        /// <summary>
        /// Set only when a setup download actually starts. Its IsAsyncDownloadInProgress flag is
        /// kept by this form and tells StopInstallerDownloader whether a cancel is needed.
        /// </summary>
        private Downloader _InstallerDownloader;
        /// <summary>
        /// Created only when the language pack is missing from the unpacked setup, so it can stay
        /// null for the whole run.
        /// </summary>
        private Downloader _LanguagePackDownloader;
        /// <summary>
        /// LocalUnpackFolder is both the destination handed to the unpacker and, afterwards, the
        /// folder the unpacker returned. SetupFile, Cleanup and the language pack copy all read it
        /// through UnpackDestinationFolder.
        /// </summary>
        private UnpackInfo _unpackInfo = new UnpackInfo();
        private SetupLauncher _setupLauncher;

        /// <summary>
        /// Read only by SetupCmdLine. When this is false in a non-Express mode, " hideeula" is
        /// appended to the setup command line.
        /// </summary>
        public bool ShowEula = true;

        /// <summary>
        /// Database of the downloads.
        /// </summary>
        public DownloadSetupResources downloadSetupResources;

        private System.ComponentModel.IContainer components;
        private PictureBox pictureBoxAD;
        private Panel panelProgress;
        private Panel panelPicture1;
        private Panel panelPicture2;
        private Panel panelPicture3;
        private Panel panelPicture4;
        private Panel panelPicture5;
        private Panel panelPicture6;
        /// <summary>
        /// Raises Next and Cancel clicks to navigationPanel1_NavigationButtonClicked.
        /// EnableCancellButton disables the whole panel while setup runs.
        /// </summary>
        private Controls.NavigationPanel navigationPanel1;
        /// <summary>
        /// A single bar shared by all stages. SetupStep maps each stage's own percentage into a
        /// slice of this bar.
        /// </summary>
        private progressBar.ProgressWithText progressWithText;

        /// <summary>
        /// Initializes a new instance of the <see cref="FormAction"/> class.
        /// </summary>
        public FormAction()
        {
            // This must run first, because the helper below touches progressWithText, which exists
            // only after the designer code has run.
            InitializeComponent();

            // The layout direction follows the current UI culture. Load applies the same test
            // again through the form's RightToLeft property.
            RightToLeftHelper rtlh = new RightToLeftHelper(System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft);
            rtlh.Control_SetRTL(this);
            rtlh.Control_SetRTL(progressWithText);
        }

        /// <summary>
        /// Gets or sets the current state of the process.
        /// </summary>
        public ActionStates ActionState { get; set; }

        /// <summary>
        /// Runs before the form is first shown. Any exception thrown here is only logged, and the
        /// statements after the throw point are skipped, including the start of the image thread.
        /// </summary>
        private void FormAction_Load(object sender, EventArgs e)
        {
            Log.WriteInfo("FormAction.FormAction_Load");

            // Draws the default text directly onto the designer's resource image, before any
            // rotated image replaces it.
            WriteDefaultADText();

            try
            {
                //Check the disk spaces
                if (!CheckFreeDiskSpaces())
                {
                    //Not enough space
                    Log.WriteWarning("Not enough free space.");

                    // The Error state and a false _CloseQuestion must be set before Close, so
                    // FormClosing skips the confirmation. The throw then only skips the rest of
                    // Load and lands in the log.
                    ActionState = ActionStates.Error;
                    _CloseQuestion = false;
                    Close();
                    throw new Exception("Not enough free space.");
                }

                if (System.Threading.Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft)
                {
                    RightToLeft = RightToLeft.Yes;
                }

                Log.WriteInfo("FormAction.LaunchInstaller. File: '{0}'. CmdLine: '{1}'", SetupFile, SetupCmdLine);

                //Step count is here because we dont want this step in the front of others
                SetupStep(0, Resources.String_ActionProgress_Starting, ActionStates.Starting);

                ActionState = ActionStates.Starting;

                // This test comes after CheckFreeDiskSpaces, which reads the same object inside
                // its own try block and treats a failure there as enough space.
                if (downloadSetupResources == null)
                {
                    throw new Exception("Invalid download information.");
                }

                //Begin swapping the images
                StartSwapImagesThread();
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
            }
        }

        /// <summary>
        /// The download starts only after the form is visible, and only when the resources report
        /// that their information is collected. Otherwise no stage is started at all.
        /// </summary>
        private void FormAction_Shown(object sender, EventArgs e)
        {
            Log.WriteInfo("FormAction.FormAction_Shown");

            if (downloadSetupResources.State.InformationCollected)
            {
                StartInstallerDownloader();
            }
        }

        /// <summary>
        /// Every close path comes through here, whether from the window, the Cancel button or
        /// CloseEx. The handler refuses, confirms or proceeds, and a confirmed close stops all
        /// running work.
        /// </summary>
        private void FormAction_FormClosing(object sender, FormClosingEventArgs e)
        {
            Log.WriteInfo("FormAction.FormAction_FormClosing");

            //No closing allowed by the user
            if (!SystemCloseEnabled)
            {
                // EnableCancellButton(false) clears SystemCloseEnabled while setup runs, so even
                // CloseEx calls are refused until LaunchReady enables closing again.
                Log.WriteInfo("Closing ignored. The process is in non cancellable state.");
                e.Cancel = true;
                return;
            }

            Log.WriteInfo("Waiting for _closingSemaphore (by form closing).");
            // Blocks the UI thread until the semaphore has a free count (its maximum is 1). The
            // semaphore is static, so every FormAction shares it. This handler returns its count
            // only when the user declines. LaunchReady also releases one count.
            _closingSemaphore.WaitOne();
            DialogResult result = DialogResult.Yes;
            // The user is asked only when _CloseQuestion is true and setup has not finished.
            // CloseEx(false), the Next button and the disk-space failure skip the question, so
            // result stays Yes.
            if (_CloseQuestion && ActionState != ActionStates.Ready)
            {
                RightToLeftHelper rtlh = new RightToLeftHelper(System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft);
                result = rtlh.MessageBoxShow(this, Properties.Resources.String_Dialog_Cancel, Properties.Resources.String_Title,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

                if (result == DialogResult.Yes)
                {
                    Log.WriteInfo("The user aborted the setup download process.");
                    ActionState = ActionStates.Cancelled;
                }
            }

            // Yes comes either from the default or from the user's confirmation. The semaphore
            // count taken above is not released on this path.
            if (result == DialogResult.Yes)
            {
                Log.WriteInfo("The setup download process finised.");

                // Each stop call checks its own state. A downloader is cancelled only while its
                // in-progress flag is set, and the image thread is aborted only if it is still
                // alive.
                StopInstallerDownloader();
                StopLanguagePackDownloader();
                StopSwapImagesThread();
                StopUnpacking();
            }
            else
            {
                // Declining cancels the close and gives back the semaphore count. Without the
                // release, the next close attempt would block in WaitOne.
                Log.WriteInfo("The user didn't aborted the setup download process.");
                e.Cancel = true;
                Log.WriteInfo("Releasing _closingSemaphore (by form closing).");
                _closingSemaphore.Release();
            }
        }

        private void FormAction_FormClosed(object sender, FormClosedEventArgs e)
        {
            Log.WriteInfo("FormAction.FormAction_FormClosed");

            // Releases the image shown last, so the cleanup can delete its file.
            Image shown = pictureBoxAD.Image;
            // The picture box is cleared before the image is disposed, so it never paints a
            // disposed image.
            pictureBoxAD.Image = null;
            if (shown != null)
                shown.Dispose();
        }

        /// <summary>
        /// Closes the object.
        /// </summary>
        /// <param name="question">If true, asks a question before closing the opened window. If false, doesn't ask anything.</param>
        private void CloseEx(bool question)
        {
            // Completion events may arrive on worker threads. Invoke runs the assignment and Close
            // on the UI thread, and the caller waits until they finish.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    _CloseQuestion = question;
                    this.Close();
                    return;
                }));
                return;
            }

            this._CloseQuestion = question;
            this.Close();
        }

        /// <summary>
        /// Enables or disables the Cancel button.
        /// </summary>
        /// <param name="isEnable">Is cancell button enable.</param>
        private void EnableCancellButton(bool isEnable)
        {
            // Disables the whole navigation panel, not just Cancel, together with the window's
            // close permission. Neither the buttons nor the title-bar close can end the form while
            // this is false.
            navigationPanel1.Enabled = isEnable;
            this.SystemCloseEnabled = isEnable;
        }

        /// <summary>
        /// The different modes of the cleanup function.
        /// </summary>
        public enum CleanUpMode
        {
            /// <summary>
            /// Delete download folder and unpacked folder.
            /// </summary>
            All,
            /// <summary>
            /// Delete downloaded setup package only.
            /// </summary>
            DownloadedSetupPackage,
            /// <summary>
            /// Delete download folder.
            /// </summary>
            DownloadedEverything,
            /// <summary>
            /// Delete unpacked folder.
            /// </summary>
            UnpackedFolder
        }

        /// <summary>
        /// Cleans up the downloaded and unpacked files.
        /// </summary>
        /// <param name="mode">What to delete.</param>
        /// <param name="wait">If true, retries the deletion and waits between the attempts.</param>
        public void Cleanup(CleanUpMode mode, bool wait)
        {
            // When mode matches a block, that target is retried up to three times if wait is true,
            // and tried once otherwise. Each try with wait sleeps 5 seconds, even after a
            // successful delete. For example, a folder removed on the first try still costs one 5
            // second sleep; three failures cost 15 seconds on the calling thread.
            Log.WriteInfo("FormAction.Cleanup");
            TimeSpan cleanWaitDelay = new TimeSpan(0, 0, 5);

            //Delete the setupPackage
            if (mode == CleanUpMode.DownloadedSetupPackage)
            {
                // DownloadedSetupPackage is matched only here, so All and DownloadedEverything
                // never delete the package file on its own.
                int count = wait ? 3 : 1; //retry couter
                // The loop re-checks existence first, so a target that is already gone costs no
                // attempt and no sleep.
                while (IsDownloadPackageExists() && count > 0)
                {
                    Log.WriteInfo("Delete the download package. {0}", count);
                    CleanDownloadPackage();
                    count--;

                    if (wait)
                        Thread.Sleep(cleanWaitDelay);
                }
            }

            //Delete the download folder
            if (mode == CleanUpMode.All || mode == CleanUpMode.DownloadedEverything)
            {
                // This is a recursive delete of the whole local download folder. Any error is
                // logged inside CleanDownloadFolder, and the loop simply tries again while the
                // folder still exists.
                int count = wait ? 3 : 1; //retry couter
                while (IsDownloadFolderExists() && count > 0)
                {
                    Log.WriteInfo("Delete the download folder. {0}", count);
                    CleanDownloadFolder();
                    count--;

                    if (wait)
                        Thread.Sleep(cleanWaitDelay);
                }
            }

            //Delete unpacked files
            if (mode == CleanUpMode.All || mode == CleanUpMode.UnpackedFolder)
            {
                int count = wait ? 3 : 1; //retry couter

                //Keep the unpacked folder for valid install only
                if (ActionState != ActionStates.Ready && ActionState != ActionStates.ReadyReboot)
                {
                    while (IsUnpackFolderExists() && count > 0)
                    {
                        Log.WriteInfo("Delete the unpacked cache folder. {0}", count);
                        CleanUnpackFolder();
                        count--;

                        if (wait)
                            Thread.Sleep(cleanWaitDelay);
                    }
                }
            }
        }

        private bool IsDownloadPackageExists()
        {
            // The path is AssistantInfo.SetupFile.Local, the same file the installer downloader
            // writes to.
            return File.Exists(InstallerDownloadFileName);
        }

        private void CleanDownloadPackage()
        {
            if (IsDownloadPackageExists())
            {
                try
                {
                    File.Delete(InstallerDownloadFileName);
                }
                catch (Exception ex)
                {
                    Log.WriteError(ex);
                }
            }
        }

        private bool IsDownloadFolderExists()
        {
            return Directory.Exists(downloadSetupResources.LocalDownloadFolder);
        }

        private void CleanDownloadFolder()
        {
            if (IsDownloadFolderExists())
            {
                try
                {
                    // The true argument deletes all contents. A failure such as a locked file is
                    // only logged, and the caller's retry loop decides whether to try again.
                    Directory.Delete(downloadSetupResources.LocalDownloadFolder, true);
                }
                catch (Exception ex)
                {
                    Log.WriteError(ex);
                }
            }
        }

        private bool IsUnpackFolderExists()
        {
            return Directory.Exists(UnpackDestinationFolder);
        }

        private void CleanUnpackFolder()
        {
            Log.WriteInfo("FormAction.CleanUnpackFolder start");
            if (IsUnpackFolderExists())
            {
                Log.WriteInfo("FormAction.CleanUnpackFolder IsUnpackFolderExists=true");
                try
                {
                    Log.WriteInfo("FormAction.CleanUnpackFolder Deleting: '{0}'", UnpackDestinationFolder);
                    // Deletes the unpack folder, then climbs at most two parent levels. Each
                    // parent is deleted only if its lowercased full path contains "tungsten". The
                    // non-recursive Delete throws if that parent is not empty, which is logged and
                    // ends the climb.
                    Directory.Delete(UnpackDestinationFolder, true);
                    // GetParent works on the path string alone, so it still works after the folder
                    // itself has been deleted.
                    DirectoryInfo directoryInfo = Directory.GetParent(UnpackDestinationFolder);

                    Log.WriteInfo("FormAction.CleanUnpackFolder Deleting: '{0}'", directoryInfo.FullName);
                    if (directoryInfo.FullName.ToLower().Contains("tungsten"))
                    {
                        Directory.Delete(directoryInfo.FullName, false);
                        directoryInfo = Directory.GetParent(directoryInfo.FullName);

                        Log.WriteInfo("FormAction.CleanUnpackFolder Deleting: '{0}'", directoryInfo.FullName);
                        if (directoryInfo.FullName.ToLower().Contains("tungsten"))
                        {
                            Directory.Delete(directoryInfo.FullName, false);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteError(ex);
                }
            }
            Log.WriteInfo("FormAction.CleanUnpackFolder end");
        }

        private void StartSwapImagesThread()
        {
            Log.WriteInfo("FormAction.StartSwapImagesThread");

            // Rotates AssistantInfo.Images from the local download folder, with a 30 second
            // TimeSpan. Each swap raises SwapImageEvent, which is handled by ChangeImage.
            _SwapImages = new SwapImages(downloadSetupResources.AssistantInfo.Images, downloadSetupResources.LocalDownloadFolder, new TimeSpan(0, 0, 30));
            if (_SwapImages != null)
            {
                _SwapImages.SwapImageEvent += new SwapImages.SwapImageDelegate(ChangeImage);
                // Start runs on its own thread, so the image rotation continues independently of
                // the download and unpack callbacks.
                _SwapImagesThread = new Thread(new ThreadStart(_SwapImages.Start));
                _SwapImagesThread.Start();
            }
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, ControlThread = true)]
        private void StopSwapImagesThread()
        {
            Log.WriteInfo("FormAction.StopSwapImagesThread");
            if (_SwapImagesThread != null)
            {
                if (_SwapImagesThread.IsAlive)
                {
                    Log.WriteInfo("StopSwapImagesThread: Stopping.");
                    // The thread is aborted only if it is still alive. A thread that has already
                    // finished is left alone.
                    _SwapImagesThread.Abort();
                }
            }
        }

        /// <summary>
        /// Uses the event's ready-made Picture when it has one, and otherwise loads the image from
        /// the local file. It draws each configured text onto that image, then shows it. A text
        /// failure is only logged, and the image is still shown.
        /// </summary>
        private void ChangeImage(object sender, SwapImages.SwapImageEventargs e)
        {
            try
            {
                Image image = e.Picture != null ? e.Picture : Image.FromFile(e.PictureInfo.Location.Local);
                try
                {
                    //Write text to the image
                    foreach (AssistantInfo.TextInfo item in e.PictureInfo.Texts)
                    {
                        // The font family comes from the picture box's parent, and the size comes
                        // from the text entry. The using statements dispose this font and brush
                        // once that one text is drawn.
                        using (Font font = new Font(pictureBoxAD.Parent.Font.FontFamily, item.FontSize))
                        using (SolidBrush brush = new SolidBrush(item.Color))
                            WriteADText(item.Text, image, brush, font, item.X, item.Y);
                    }
                }
                catch
                {
                    Log.WriteWarning("Unable to write the text to the image: '{0}'.", e.PictureInfo.Location.Local);
                }

                // The replaced image is released, so its file is no longer held.
                Image previous = pictureBoxAD.Image;
                // The new image is assigned before the old one is disposed, so the picture box
                // never holds a disposed image.
                pictureBoxAD.Image = image;
                if (previous != null)
                    previous.Dispose();
            }
            catch
            {
                Log.WriteWarning("Unable to change the image: '{0}'.", e.PictureInfo.Location.Local);
            }
        }

        /// <summary>
        /// Draws the localized default line onto the designer image, using a size-30 font in
        /// #00558C. The line is centered horizontally at y 120.
        /// </summary>
        private void WriteDefaultADText()
        {
            try
            {
                Font font = new Font(pictureBoxAD.Parent.Font.FontFamily, 30);
                SolidBrush brush = new SolidBrush(ColorTranslator.FromHtml("#00558C")); //Blue
                // The 120 passes through WriteADText as a pixel position, unless it equals one of
                // the TextVerticalAlign codes.
                WriteADText(Resources.String_ADDefault_Line1, pictureBoxAD.Image, brush, font, (int)AssistantInfo.TextInfo.TextHorizontalAlign.Center, 120);
            }
            catch
            {
                Log.WriteWarning("Unable to write the default text to the default AD image.");
            }
        }

        /// <summary>
        /// posX and posY carry either pixel coordinates or a TextHorizontalAlign or
        /// TextVerticalAlign code cast to a number. A value equal to a code is replaced by a
        /// computed position with a 5 pixel margin. The text is drawn into the image itself, so the
        /// change is permanent.
        /// </summary>
        private void WriteADText(string text, Image image, SolidBrush brush, Font font, float posX, float posY)
        {
            try
            {
                using (Graphics g = Graphics.FromImage(image))
                {
                    // ReCalculateFont receives the text, the image width and 0.75. The font it
                    // returns is used for every measurement and for drawing, and it is disposed
                    // after drawing.
                    font = GraphicsEx.ReCalculateFont(text, image.Width, g, font, 0.75);

                    // For example, with a 600 pixel wide image and text measuring 200 wide, Center
                    // gives (600-200)/2 = 200, Left gives 5, and Right gives 600-200-5 = 395.
                    if (posX == (int)AssistantInfo.TextInfo.TextHorizontalAlign.Center) posX = (image.Width - g.MeasureString(text, font).Width) / 2; //Center aligment
                    else if (posX == (int)AssistantInfo.TextInfo.TextHorizontalAlign.Left) posX = 5; //Left aligment
                    else if (posX == (int)AssistantInfo.TextInfo.TextHorizontalAlign.Right) posX = image.Width - g.MeasureString(text, font).Width - 5; //Right aligment

                    // Vertical codes work the same way. With a 400 high image and text measuring
                    // 40, Center gives 180, Top gives 5, and Bottom gives 355.
                    if (posY == (int)AssistantInfo.TextInfo.TextVerticalAlign.Center) posY = (image.Height - g.MeasureString(text, font).Height) / 2; //Middle aligment
                    else if (posY == (int)AssistantInfo.TextInfo.TextVerticalAlign.Top) posY = 5; //Top aligment
                    else if (posY == (int)AssistantInfo.TextInfo.TextVerticalAlign.Bottom) posY = image.Height - g.MeasureString(text, font).Height - 5; //Bottom aligment

                    PointF point = new PointF(posX, posY);
                    g.DrawString(text, font, brush, point);
                    font.Dispose();
                }
            }
            catch
            {
                Log.WriteWarning("Unable to write the default text to the default AD image.");
            }
        }


        /// <summary>
        /// Starts the first stage, the asynchronous download of the setup package from the server
        /// URI to its local path. InstallerDownloadReady receives the result.
        /// </summary>
        private void StartInstallerDownloader()
        {
            Log.WriteInfo("FormAction.StartInstallerDownloader Thread: '{0}'", InstallerDownloadFileName);

            try
            {
                // With an empty local path, nothing is started. No completion event then arrives,
                // and no later stage runs.
                if (InstallerDownloadFileName != "")
                {
                    ActionState = ActionStates.SetupDownloading;

                    _InstallerDownloader = new Downloader(new Uri(downloadSetupResources.AssistantInfo.SetupFile.Server), InstallerDownloadFileName);

                    _InstallerDownloader.DownloaderStep += new Downloader.DownloaderStepEventDelegate(InstallerDownloaderStepEventManager);
                    _InstallerDownloader.DownloaderFinished += new Downloader.DownloaderFinishedDelegate(InstallerDownloadReady);

                    // The flag is set after the start call. It lets StopInstallerDownloader know a
                    // cancel is needed, and InstallerDownloadReady clears it.
                    _InstallerDownloader.StartDownloadAsync();
                    _InstallerDownloader.IsAsyncDownloadInProgress = true;
                }
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
                CloseEx(false);
            }
        }

        /// <summary>
        /// This function called when the installer is downloaded from the server.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">e</param>
        public void InstallerDownloadReady(object sender, Downloader.DownloaderFinishedEventargs e)
        {
            Log.WriteInfo("FormAction.InstallerDownloadReady");

            if (_InstallerDownloader != null)
            {
                _InstallerDownloader.IsAsyncDownloadInProgress = false;
            }

            // A CANCEL result only logs and starts nothing further. NONE counts as success only if
            // the file exists and is not empty. Any other state shows the downloader's error
            // message and closes the form without asking.
            if (e.State != Downloader.DownloaderFinishedStates.CANCEL)
            {
                if (e.State == Downloader.DownloaderFinishedStates.NONE)
                {
                    if (File.Exists(InstallerDownloadFileName) && new FileInfo(InstallerDownloadFileName).Length > 0)
                    {
                        Log.WriteInfo("The setup dowloading process was successful.");
                        //Begin unpacking
                        StartUnpacking();
                    }
                    else
                    {
                        RightToLeftHelper rtlh = new RightToLeftHelper(System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft);
                        rtlh.MessageBoxShow(this, Properties.Resources.String_SetupFile_DownloadError, Properties.Resources.String_Title,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);

                        // An empty or missing file after a NONE result is reported as a download
                        // error, and the form closes without the confirmation question.
                        CloseEx(false);
                    }
                }
                else
                {
                    Log.WriteInfo("The setup dowloading process was unsuccessfull.");

                    RightToLeftHelper rtlh = new RightToLeftHelper(System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft);
                    rtlh.MessageBoxShow(this, e.ErrorMessage, Properties.Resources.String_Title,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);

                    CloseEx(false);
                }
            }
            else
            {
                Log.WriteInfo("The setup dowloading process was cancelled.");
            }
        }
        private void StopInstallerDownloader()
        {
            if (_InstallerDownloader != null)
            {
                if (_InstallerDownloader.IsAsyncDownloadInProgress)
                {
                    Log.WriteInfo("FormAction.StopInstallerDownloader");
                    // Cancels by calling the downloader's DownloadReady directly. The
                    // AsyncCompletedEventArgs it passes carries a "User abort" exception and
                    // cancelled set to true, just as a cancelled async operation would report.
                    _InstallerDownloader.DownloadReady(this, new System.ComponentModel.AsyncCompletedEventArgs(new Exception("User abort"), true, null));
                    _InstallerDownloader.IsAsyncDownloadInProgress = false;
                }
            }
        }
        private string InstallerDownloadFileName
        {
            // This is the local path of the setup package, used both as the download target and as
            // the unpack source.
            get { return downloadSetupResources.AssistantInfo.SetupFile.Local; }
        }

        /// <summary>
        /// Unpacks the downloaded package into UnpackDestinationFolder. Progress and the result
        /// come back through UnpackerStepEventManager and UnpackingReady.
        /// </summary>
        private void StartUnpacking()
        {
            Log.WriteInfo("Downloader.StartUnpacking");

            try
            {
                ActionState = ActionStates.Unpacking;
                // The handlers are added to the single packager field at each call. This method
                // runs once per successful download.
                packager.UnpackingFinished += new IonicZipper.UnpackingFinishedDelegate(UnpackingReady);
                packager.UnpackingStep += new IonicZipper.UnpackingStepEventDelegate(UnpackerStepEventManager);
                // The folder returned by UnpackingFile replaces LocalUnpackFolder. SetupFile, the
                // language pack check and Cleanup all use the returned value from then on.
                _unpackInfo.LocalUnpackFolder = packager.UnpackingFile(InstallerDownloadFileName, UnpackDestinationFolder);
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
                CloseEx(false);
            }
        }

        /// <summary>
        /// One unpacker serves the form for its whole life, so StopUnpacking always has an object
        /// to call Stop on, even if unpacking never began.
        /// </summary>
        IonicZipper packager = new IonicZipper();

        /// <summary>
        /// This function called when the setup is unpacked.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">e</param>
        private void UnpackingReady(object sender, IonicZipper.UnpackingFinishedEventargs e)
        {
            Log.WriteInfo("Downloader.UnpackingReady (State: '{0}')", e.State);
            // OK deletes the package, retrying with 5 second waits, before the language pack
            // stage. That delete blocks the calling thread for at least 5 seconds whenever the
            // package file still exists.
            if (e.State == IonicZipper.UnpackingFinishedStates.OK)
            {
                //Unpacking was successful
                Cleanup(CleanUpMode.DownloadedSetupPackage, true);
                StartLanguagePackDownloader();
            }
            else if (e.State == IonicZipper.UnpackingFinishedStates.ERROR)
            {
                RightToLeftHelper rtlh = new RightToLeftHelper(System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft);
                rtlh.MessageBoxShow(this, Properties.Resources.String_UnpackSetup_Error, Properties.Resources.String_Title,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                // ERROR shows the unpack error and closes without asking. ActionState stays
                // Unpacking, so Cleanup would then delete the unpacked folder.
                CloseEx(false);
            }
            else
            {
                // Any state other than OK or ERROR is treated as a cancel.
                ActionState = ActionStates.Cancelled;
                CloseEx(false);
            }
        }

        private void StopUnpacking()
        {
            if (packager != null)
            {
                Log.WriteInfo("FormAction.StopUnpacking");
                packager.Stop();
            }
        }

        public string UnpackDestinationFolder
        {
            get { return _unpackInfo.LocalUnpackFolder; }
        }

        /// <summary>
        /// Fetches the language pack only when a pack path is set and the unpacked setup lacks that
        /// file name. In every other case, it goes straight to LaunchInstaller.
        /// </summary>
        private void StartLanguagePackDownloader()
        {
            Log.WriteInfo("FormAction.StartLanguagePackDownloader Thread: '{0}'", LanguagePackDownloadFileName);

            try
            {
                //Language package is now not available for the setup only online installations
                if (LanguagePackDownloadFileName != "")
                {
                    //Is the LP already exists in the setup package?
                    if (!Installer.IsContainsTheLanguagePack(Path.GetFileName(LanguagePackDownloadFileName), UnpackDestinationFolder))
                    {
                        //The setup package doesn't contains the language pack
                        ActionState = ActionStates.LanguagePackDownloading;

                        _LanguagePackDownloader = new Downloader(new Uri(downloadSetupResources.AssistantInfo.LanguagePackFile.Location.Server), LanguagePackDownloadFileName);

                        _LanguagePackDownloader.DownloaderStep += new Downloader.DownloaderStepEventDelegate(LanguagePackDownloaderStepEventManager);
                        _LanguagePackDownloader.DownloaderFinished += new Downloader.DownloaderFinishedDelegate(LanguagePackDownloadReady);

                        _LanguagePackDownloader.StartDownloadAsync();
                        _LanguagePackDownloader.IsAsyncDownloadInProgress = true;
                    }
                    else
                    {
                        //The setup package contains the language pack
                        Log.WriteInfo("The setup already contains the language pack.");
                    }
                }

                //Start the installation
                if (ActionState != ActionStates.LanguagePackDownloading)
                {
                    Log.WriteInfo("No need language pack download. Continue installation.");
                    LaunchInstaller();
                }
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
                // An exception in this stage does not stop the installation. The setup is launched
                // without the pack.
                LaunchInstaller();
            }
        }

        /// <summary>
        /// This function called when the language pack is downloaded from the server.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">e</param>
        public void LanguagePackDownloadReady(object sender, Downloader.DownloaderFinishedEventargs e)
        {
            Log.WriteInfo("FormAction.LanguagePackDownloadReady");

            if (_LanguagePackDownloader != null)
            {
                _LanguagePackDownloader.IsAsyncDownloadInProgress = false;
            }

            if (e.State != Downloader.DownloaderFinishedStates.CANCEL)
            {
                if (e.State == Downloader.DownloaderFinishedStates.NONE)
                {
                    // After a NONE result, a missing or empty pack file is only logged, and the
                    // setup is still launched. Only a non-NONE, non-CANCEL result shows an error
                    // and closes without installing.
                    if (File.Exists(LanguagePackDownloadFileName) && new FileInfo(LanguagePackDownloadFileName).Length > 0)
                    {
                        Log.WriteInfo("The language pack dowloading process was successful.");
                        // The downloaded pack is copied into the unpacked setup folder before
                        // LaunchInstaller runs setup.exe from that folder.
                        Installer.CopyLanguagePackToSetup(LanguagePackDownloadFileName, UnpackDestinationFolder);
                    }
                    else
                    {
                        Log.WriteInfo("The language pack dowloading process was unsuccessful.");
                    }

                    LaunchInstaller();
                }
                else
                {
                    Log.WriteInfo("The language pack dowloading process was unsuccessfull.");
                    RightToLeftHelper rtlh = new RightToLeftHelper(System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft);
                    rtlh.MessageBoxShow(this, e.ErrorMessage, Properties.Resources.String_Title,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);

                    CloseEx(false);
                }
            }
            else
            {
                Log.WriteInfo("The setup dowloading process was cancelled.");
            }
        }
        private void StopLanguagePackDownloader()
        {
            if (_LanguagePackDownloader != null)
            {
                if (_LanguagePackDownloader.IsAsyncDownloadInProgress)
                {
                    Log.WriteInfo("FormAction.StopLanguagePackDownloader");
                    // Cancels the same way StopInstallerDownloader does, by passing a cancelled
                    // completion with a "User abort" exception straight into DownloadReady.
                    _LanguagePackDownloader.DownloadReady(this, new System.ComponentModel.AsyncCompletedEventArgs(new Exception("User abort"), true, null));
                    _LanguagePackDownloader.IsAsyncDownloadInProgress = false;
                }
            }
        }
        private string LanguagePackDownloadFileName
        {
            get { return downloadSetupResources.AssistantInfo.LanguagePackFile.Location.Local; }
        }

        private string SetupFile
        {
            // The launch target is always setup.exe inside the unpack folder.
            get { return Path.Combine(UnpackDestinationFolder, "setup.exe"); }
        }

        private string SetupCmdLine
        {
            get
            {
                string str;

                // Express produces "silent /l:C langbase", where C is the MSI language code string
                // for the OS language. Other modes drop "silent". For example, Custom with
                // ShowEula false gives "/l:C langbase hideeula".
                if (SelectedInstallMode == Program.InstallMode.Express)
                {
                    str = string.Format("silent /l:{0} langbase", Language.Convert.ToMsiLanguageCodeString(Language.OSLanguage));
                }
                else
                {
                    str = string.Format("/l:{0} langbase{1}", Language.Convert.ToMsiLanguageCodeString(Language.OSLanguage), ShowEula ? "" : " hideeula");
                }

                return str;
            }
        }

        private void LaunchInstaller()
        {
            Log.WriteInfo("FormAction.LaunchInstaller. File: '{0}'. CmdLine: '{1}'", SetupFile, SetupCmdLine);

            try
            {
                // The state and the disabled close must both be set before Launch. While setup
                // runs, neither the buttons nor the window's close can interrupt it. LaunchReady
                // undoes this.
                ActionState = ActionStates.Installing;
                EnableCancellButton(false);

                _setupLauncher = new SetupLauncher(SelectedInstallMode);
                _setupLauncher.LaunchFinished += new SetupLauncher.LaunchFinishedDelegate(LaunchReady);
                _setupLauncher.LaunchStep += new SetupLauncher.LaunchStepEventDelegate(SetupLauncherStepEventManager);
                _setupLauncher.Launch(SetupFile, SetupCmdLine);
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
                CloseEx(false);
            }
        }

        /// <summary>
        /// This function called when the setup is launched and finished.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">e</param>
        private void LaunchReady(object sender, SetupLauncher.LaunchFinishedEventargs e)
        {
            Log.WriteInfo("FormAction.LaunchReady");

            // Returns one count to the static semaphore that FormClosing waits on.
            _closingSemaphore.Release();
            Log.WriteInfo("_closingSemaphore released (by launch installer).");

            // Closing must be enabled again before CloseEx below, because FormClosing would
            // otherwise cancel the close as non-cancellable.
            EnableCancellButton(true);

            // Finished maps to Ready, and Reboot_Required maps to ReadyReboot; both keep the
            // unpacked folder during Cleanup. User_Canceled maps to Cancelled, and every other
            // exit code maps to Error.
            if (e.ExitCode == Autorun_Return_Codes.Finished)
            {
                //Finished
                Log.WriteInfo("FormAction.LaunchReady Finished");
                ActionState = ActionStates.Ready;
            }
            else if (e.ExitCode == Autorun_Return_Codes.Reboot_Required)
            {
                //Finished
                Log.WriteInfo("FormAction.LaunchReady Finished (Reboot required)");
                ActionState = ActionStates.ReadyReboot;
            }
            else if (e.ExitCode == Autorun_Return_Codes.User_Canceled)
            {
                //Cancelled
                Log.WriteInfo("FormAction.LaunchReady Finished (User cancelled)");
                ActionState = ActionStates.Cancelled;
            }
            else
            {
                Log.WriteInfo("FormAction.LaunchReady No");
                ActionState = ActionStates.Error;
            }

            CloseEx(false);
        }

        private void navigationPanel1_NavigationButtonClicked(object sender, Controls.NavigationPanel.ButtonClickedEventArgs e)
        {
            //Next
            if (e.ButtonType == InstallationAssistant.Controls.NavigationPanel.Buttons.Next)
            {
                // Next sets UserAction to OK and closes without the question. The designer shows
                // only the Cancel button, so Next arrives only if ButtonMode is changed elsewhere.
                UserAction = System.Windows.Forms.DialogResult.OK;
                CloseEx(false);
            }
            //Cancel
            else if (e.ButtonType == InstallationAssistant.Controls.NavigationPanel.Buttons.Cancel)
            {
                // Cancel closes with _CloseQuestion set to true, so FormClosing asks the user
                // unless setup has already finished.
                CloseEx(true);
            }
        }

        /// <summary>
        /// Returns false after showing a message naming each drive that lacks room, and true
        /// otherwise. Any failure to read a drive or the package size also returns true, which
        /// skips the check. Only Custom and Express have rules, so any other install mode passes.
        /// </summary>
        private bool CheckFreeDiskSpaces()
        {
            string path = "";
            //Check the installation drive free spaces
            DriveInfo tempDi = null;
            // Every path is lowercased before building the DriveInfo, so the drive Name values
            // compared below are in the same case.
            path = Path.GetTempPath().ToLower();
            try
            {
                tempDi = new DriveInfo(path);
            }
            catch
            {
                Log.WriteWarning("Unable to get the Temp drive information.");
                return true;
            }

            DriveInfo cacheDi = null;
            path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).ToLower();
            try
            {
                cacheDi = new DriveInfo(path);
            }
            catch
            {
                Log.WriteWarning("Unable to get the Cache drive information.");
                return true;
            }

            DriveInfo progDi = null;
            path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles).ToLower();
            try
            {
                progDi = new DriveInfo(path);
            }
            catch
            {
                Log.WriteWarning("Unable to get the ProgramFiles drive information.");
                return true;
            }

            double setupFileInBytes = -1;
            double setupFileUnpackInBytes = -1;
            double langCodeSetupFolderFileInBytes = -1;
            try
            {
                //Setup file info
                setupFileInBytes = downloadSetupResources.AssistantInfo.SetupFile.SizeInBytes;
                // A size of -1 is treated like a read failure, and the check is skipped.
                if (setupFileInBytes == -1) throw new Exception();

                // Estimates are derived from the package size. For example, for a 1000 MB package,
                // unpacking needs 1070 MB and the setup folder needs 1900 MB.
                setupFileUnpackInBytes = setupFileInBytes * 1.07;
                langCodeSetupFolderFileInBytes = setupFileInBytes * 1.9;
            }
            catch
            {
                Log.WriteWarning("Unable to get the size of the installation package '{0}'.", InstallerDownloadFileName);
                return true;
            }

            //Check the free space
            Dictionary<string, double> notEnoughSpaces = new Dictionary<string, double>();
            //Check downloading and unpacking setup package
            if (SelectedInstallMode == Program.InstallMode.Custom)
            {
                //They are same!
                if (tempDi.Name == cacheDi.Name)
                {
                    // With the temp and cache drives the same in Custom mode, 1000 + 1070 = 2070
                    // MB must be free there for a 1000 MB package. Separate drives need 1000 MB on
                    // the temp drive and 1070 MB on the cache drive.
                    double needed = setupFileInBytes + setupFileUnpackInBytes;
                    if (!SystemEx.IsEnoughFreeSpace(tempDi.Name, needed))
                    {
                        notEnoughSpaces.Add(tempDi.Name, needed);
                    }
                }
                //Not the same temp + cache drives
                else
                {
                    //Downloading
                    if (!SystemEx.IsEnoughFreeSpace(tempDi.Name, setupFileInBytes))
                    {
                        notEnoughSpaces.Add(tempDi.Name, setupFileInBytes);
                    }

                    //Unpacking
                    if (!SystemEx.IsEnoughFreeSpace(cacheDi.Name, setupFileUnpackInBytes))
                    {
                        notEnoughSpaces.Add(cacheDi.Name, setupFileUnpackInBytes);
                    }
                }
            }
            else if (SelectedInstallMode == Program.InstallMode.Express)
            {
                //Each folders are on the the same drive
                if (tempDi.Name == cacheDi.Name && tempDi.Name == progDi.Name && cacheDi.Name == progDi.Name)
                {
                    double needed = setupFileUnpackInBytes + langCodeSetupFolderFileInBytes;
                    if (!SystemEx.IsEnoughFreeSpace(tempDi.Name, needed))
                    {
                        notEnoughSpaces.Add(tempDi.Name, needed);
                    }
                }
                //temp == cache != prog
                else if (tempDi.Name == cacheDi.Name)
                {
                    double tempNeeded = setupFileInBytes + setupFileUnpackInBytes;
                    if (!SystemEx.IsEnoughFreeSpace(tempDi.Name, tempNeeded))
                    {
                        notEnoughSpaces.Add(tempDi.Name, tempNeeded);
                    }

                    double cacheNeeded = langCodeSetupFolderFileInBytes;
                    if (!SystemEx.IsEnoughFreeSpace(progDi.Name, cacheNeeded))
                    {
                        notEnoughSpaces.Add(progDi.Name, cacheNeeded);
                    }
                }
                //temp == prog != cache
                else if (tempDi.Name == progDi.Name)
                {
                    if (!SystemEx.IsEnoughFreeSpace(tempDi.Name, langCodeSetupFolderFileInBytes))
                    {
                        notEnoughSpaces.Add(tempDi.Name, langCodeSetupFolderFileInBytes);
                    }

                    if (!SystemEx.IsEnoughFreeSpace(cacheDi.Name, setupFileUnpackInBytes))
                    {
                        notEnoughSpaces.Add(cacheDi.Name, setupFileUnpackInBytes);
                    }
                }
                //cache == prog != temp
                else if (cacheDi.Name == progDi.Name)
                {
                    if (!SystemEx.IsEnoughFreeSpace(tempDi.Name, setupFileInBytes))
                    {
                        notEnoughSpaces.Add(tempDi.Name, setupFileInBytes);
                    }


                    // With the cache and program drives shared, they need 1070 + 1900 = 2970 MB
                    // for a 1000 MB package, while the temp drive needs only 1000 MB.
                    double cacheNeeded = setupFileUnpackInBytes + langCodeSetupFolderFileInBytes;
                    if (!SystemEx.IsEnoughFreeSpace(cacheDi.Name, cacheNeeded))
                    {
                        notEnoughSpaces.Add(cacheDi.Name, cacheNeeded);
                    }
                }
                //All drives is different
                else
                {
                    // Each branch adds only drive names already known to differ, so Dictionary.Add
                    // never meets a duplicate key.
                    if (!SystemEx.IsEnoughFreeSpace(tempDi.Name, setupFileInBytes))
                    {
                        notEnoughSpaces.Add(tempDi.Name, setupFileInBytes);
                    }

                    if (!SystemEx.IsEnoughFreeSpace(cacheDi.Name, setupFileUnpackInBytes))
                    {
                        notEnoughSpaces.Add(cacheDi.Name, setupFileUnpackInBytes);
                    }

                    if (!SystemEx.IsEnoughFreeSpace(progDi.Name, langCodeSetupFolderFileInBytes))
                    {
                        notEnoughSpaces.Add(progDi.Name, langCodeSetupFolderFileInBytes);
                    }
                }
            }

            if (notEnoughSpaces.Count > 0)
            {
                //Create error message
                string message = Resources.String_FreeSpaceError_1;
                message += "\n";

                foreach (KeyValuePair<string, double> item in notEnoughSpaces)
                {
                    message += "\n";
                    // Amounts are converted from bytes to megabytes and printed through the
                    // localized template, one line per drive that lacks room, after the heading
                    // line.
                    double needSpace = InstallationAssistant.Tool.Network.ConvertByteTo(item.Value, InstallationAssistant.Tool.Network.Unit.MegaByte);
                    message += string.Format(Resources.String_FreeSpaceError_2, needSpace, item.Key);
                }

                message += "\n\n";
                message += Resources.String_FreeSpaceError_3;

                RightToLeftHelper rtlh = new RightToLeftHelper(System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft);
                rtlh.MessageBoxShow(this, message, Properties.Resources.String_Title,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);

                //Nothing to do more...
                return false;
            }
            return true;
        }

        private void InstallerDownloaderStepEventManager(object sender, Downloader.DownloaderStepEventargs e)
        {
            SetupStep(e.Percentage, Resources.String_ActionProgress_Downloading, ActionStates.SetupDownloading);
        }

        private void UnpackerStepEventManager(object sender, IonicZipper.UnpackingStepEventargs e)
        {
            SetupStep(e.Percentage, Resources.String_ActionProgress_Unpacking, ActionStates.Unpacking);
        }

        private void LanguagePackDownloaderStepEventManager(object sender, Downloader.DownloaderStepEventargs e)
        {
            SetupStep(e.Percentage, Resources.String_ActionProgress_DownloadingLP, ActionStates.LanguagePackDownloading);
        }

        private void SetupLauncherStepEventManager(object sender, SetupLauncher.LaunchStepEventargs e)
        {
            SetupStep(e.Percentage, Resources.String_ActionProgress_Installing, ActionStates.Installing);
        }

        /// <summary>
        /// Maps a stage percentage into that stage's slice of the bar. Custom mode uses 0-75 for
        /// the download, 75-90 for unpacking and 90-100 for the language pack, and it ignores
        /// Installing. Every other mode uses 0-40, 45-50, 50-55 and 55-100 for installing. A state
        /// with no slice returns without touching the bar.
        /// </summary>
        private void SetupStep(int percentage, string text, ActionStates block)
        {
            double minValue = 0.0;
            double maxValue = 100.0;
            if (SelectedInstallMode == Program.InstallMode.Custom)
            {
                if (block == ActionStates.SetupDownloading) //Downloading: 0-75
                {
                    minValue = 0.0;
                    maxValue = 75.0;
                }
                else if (block == ActionStates.Unpacking) //Unpacking: 75-90
                {
                    minValue = 75.0;
                    maxValue = 90.0;
                }
                else if (block == ActionStates.LanguagePackDownloading) //Language Pack Downloading: 90-100
                {
                    minValue = 90.0;
                    maxValue = 100.0;
                }
                else { return; }
            }
            else
            {
                if (block == ActionStates.SetupDownloading) //Downloading: 0%-40%
                {
                    minValue = 0.0;
                    maxValue = 40.0;
                }
                else if (block == ActionStates.Unpacking) //Unpacking: 45%-50%
                {
                    minValue = 45.0;
                    maxValue = 50.0;
                }
                else if (block == ActionStates.LanguagePackDownloading) //Language Pack Downloading: 50%-55%
                {
                    minValue = 50.0;
                    maxValue = 55.0;
                }
                else if (block == ActionStates.Installing) //Launch the setup downloaded from the web: 55%-100%
                {
                    minValue = 55.0;
                    maxValue = 100.0;
                }
                else { return; }
            }


            //Calculate the ProgressWithText value
            double range = (maxValue - minValue) / 100.0;
            // For example, in Express mode, unpacking at 60% gives 45 + 0.05 * 60 = 48. In Custom
            // mode, downloading at 50% gives 37.5, which Convert.ToInt32 rounds to even as 38.
            // Values are clamped to the range 0 to 100.
            double value = minValue + range * percentage;
            if (value > 100) value = 100.0;
            if (value < 0) value = 0;


            //Writes to the screen
            progressWithText.Value = Convert.ToInt32(value);
            // The label repeats the stage text followed by the same rounded percentage, separated
            // by three spaces.
            progressWithText.Information = string.Format("{0}   {1}%", text, Convert.ToInt32(value));
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released here. Images, the image thread and the
            // downloaders are handled in the closing handlers.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout code. It loads the first advert image from resources and shows only the
        /// Cancel button. It also wires the Load, Shown, FormClosing and FormClosed handlers that
        /// drive the stages.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAction));
            this.pictureBoxAD = new System.Windows.Forms.PictureBox();
            this.panelProgress = new System.Windows.Forms.Panel();
            this.progressWithText = new progressBar.ProgressWithText();
            this.panelPicture1 = new System.Windows.Forms.Panel();
            this.panelPicture2 = new System.Windows.Forms.Panel();
            this.panelPicture3 = new System.Windows.Forms.Panel();
            this.panelPicture4 = new System.Windows.Forms.Panel();
            this.panelPicture5 = new System.Windows.Forms.Panel();
            this.panelPicture6 = new System.Windows.Forms.Panel();
            this.navigationPanel1 = new InstallationAssistant.Controls.NavigationPanel();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAD)).BeginInit();
            this.panelProgress.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBoxAD
            // 
            this.pictureBoxAD.BackColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.pictureBoxAD, "pictureBoxAD");
            this.pictureBoxAD.Image = global::InstallationAssistant.Properties.Resources._001;
            this.pictureBoxAD.Name = "pictureBoxAD";
            this.pictureBoxAD.TabStop = false;
            // 
            // panelProgress
            // 
            this.panelProgress.BackColor = System.Drawing.SystemColors.Control;
            this.panelProgress.Controls.Add(this.progressWithText);
            resources.ApplyResources(this.panelProgress, "panelProgress");
            this.panelProgress.Name = "panelProgress";
            // 
            // progressWithText
            // 
            this.progressWithText.BackColor = System.Drawing.SystemColors.Control;
            this.progressWithText.BarHeight = 9;
            resources.ApplyResources(this.progressWithText, "progressWithText");
            this.progressWithText.Information = "";
            this.progressWithText.Name = "progressWithText";
            this.progressWithText.ShowInformation = true;
            this.progressWithText.Value = 0;
            // 
            // panelPicture1
            // 
            resources.ApplyResources(this.panelPicture1, "panelPicture1");
            this.panelPicture1.Name = "panelPicture1";
            // 
            // panelPicture2
            // 
            resources.ApplyResources(this.panelPicture2, "panelPicture2");
            this.panelPicture2.Name = "panelPicture2";
            // 
            // panelPicture3
            // 
            resources.ApplyResources(this.panelPicture3, "panelPicture3");
            this.panelPicture3.Name = "panelPicture3";
            // 
            // panelPicture4
            // 
            resources.ApplyResources(this.panelPicture4, "panelPicture4");
            this.panelPicture4.Name = "panelPicture4";
            // 
            // panelPicture5
            // 
            resources.ApplyResources(this.panelPicture5, "panelPicture5");
            this.panelPicture5.Name = "panelPicture5";
            // 
            // panelPicture6
            // 
            resources.ApplyResources(this.panelPicture6, "panelPicture6");
            this.panelPicture6.Name = "panelPicture6";
            // 
            // navigationPanel1
            // 
            this.navigationPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.navigationPanel1.ButtonMode = InstallationAssistant.Controls.NavigationPanel.Buttons.Cancel;
            resources.ApplyResources(this.navigationPanel1, "navigationPanel1");
            this.navigationPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.navigationPanel1.Name = "navigationPanel1";
            this.navigationPanel1.NavigationButtonClicked += new InstallationAssistant.Controls.NavigationPanel.NavigationButtonClickedDelegate(this.navigationPanel1_NavigationButtonClicked);
            // 
            // FormAction
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.pictureBoxAD);
            this.Controls.Add(this.panelProgress);
            this.Controls.Add(this.navigationPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAction";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormAction_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormAction_FormClosed);
            this.Load += new System.EventHandler(this.FormAction_Load);
            this.Shown += new System.EventHandler(this.FormAction_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAD)).EndInit();
            this.panelProgress.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
