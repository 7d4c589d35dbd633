using System;
using System.Windows.Forms;
using System.Drawing;

using InstallationAssistant;
using InstallationAssistant.Steps.Download;
using InstallationAssistant.Information;
using InstallationAssistant.Controls.Base;
using InstallationAssistant.Tool.Logging;


namespace InstallationAssistant.Steps
{
    /// <summary>
    /// InitializationPage
    /// </summary>
    public class FormInitialization : Form
    {
        #region Definitions

        private System.ComponentModel.IContainer components;
        private progressBar.ProgressWithText progressWithText1;
        private BaseTitleLabel titleLabel;
        private Panel panelMain;

        public DownloadSetupResources downloadSetupResources = new DownloadSetupResources();

        #endregion


        #region Constructor

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public FormInitialization()
        {
            // Must run first: the right-to-left helper below works on the controls it creates.
            this.InitializeComponent();

            Tool.RightToLeftHelper helper = new Tool.RightToLeftHelper(System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft);
            helper.Control_SetRTL(this);
            helper.Control_SetRTL(this.progressWithText1);
            helper.Control_SetRTL(this.titleLabel);

            // Each run starts from an empty download folder. A failed delete or create, e.g. a
            // file still in use, is only logged, and the constructor completes.
            try
            {
                // Clear LocalDownloadFolder
                if (System.IO.Directory.Exists(this.downloadSetupResources.LocalDownloadFolder))
                {
                    System.IO.Directory.Delete(this.downloadSetupResources.LocalDownloadFolder, true);
                }
                System.IO.Directory.CreateDirectory(this.downloadSetupResources.LocalDownloadFolder);
            }
            catch(Exception ex) 
            {
                InstallationAssistant.Tool.Logging.Log.WriteError(ex.Message);
            }
        }
        #endregion


        #region FormInitializations (event handlers)

        /// <summary>
        /// Shows event handler for the FormInitialization class.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An System.EventArgs that contains the event data.</param>
        private void FormInitialization_Shown(object sender, EventArgs e)
        {
            // Attached in Shown, which fires only the first time the form is displayed, so the
            // download starts once, after the window is visible.
            this.downloadSetupResources.DownloadSetupResourcesFinishedEvent += new DownloadSetupResources.DownloadSetupResourcesFinishedDelegate(this.FormInitializationFinished);
            this.downloadSetupResources.ProgressingEvent += new DownloadSetupResources.ProgressingDelegate(this.Progressing);
            this.downloadSetupResources.Start();
        }

        /// <summary>
        /// FormInitializationFinished event handler for the FormInitialization class.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An System.EventArgs that contains the event data.</param>
        private void FormInitializationFinished(object sender, EventArgs e)
        {
            // OK unless a message of type Stop arrives; an empty message text means neither error
            // nor warning.
            this.DialogResult = DialogResult.OK;

            // Error or Warning
            if (this.downloadSetupResources.AssistantInfo.Message.Text != "")
            {
                new Tool.RightToLeftHelper(System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft).MessageBoxShow(this, this.downloadSetupResources.AssistantInfo.Message.Text, InstallationAssistant.Properties.Resources.String_Title, MessageBoxButtons.OK, MessageBoxIcon.Information);

                if (this.downloadSetupResources.AssistantInfo.Message.DialogType == InstallationAssistant.Information.AssistantInfo.MessageInfo.MessageTypes.Stop)
                {
                    this.DialogResult = DialogResult.Cancel;
                }
            }
        }

        /// <summary>
        /// Progressing event handler for the FormInitialization class.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An System.EventArgs that contains the event data.</param>
        private void Progressing(object sender, DownloadSetupResources.ProgressingEventArgs e)
        {
            // Reports above 100 are capped here as well as in the control.
            this.progressWithText1.Value = ((e.Progress > 100)? 100 : e.Progress);
            this.Invalidate();
        }

        #endregion


        #region FormInitializationFinished event

        public delegate void FormInitializationFinishedDelegate(object sender, EventArgs e);

        public event FormInitializationFinishedDelegate FormInitializationFinishedEvent;       
        
        public virtual void OnFormInitializationFinishedEvent()
        {
            if (null != FormInitializationFinishedEvent)
                FormInitializationFinishedEvent(this, new EventArgs());
        }

        #endregion


        #region Overrides

        private void FormInitialization_Load(object sender, EventArgs e)
        {
            // The form mirrors when the loading thread's UI culture is right-to-left.
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft)
            {
                this.RightToLeft = RightToLeft.Yes;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion


        #region Windows Form Designer generated code

        /// <summary>
        /// BarHeight 3360 is far above the control height, so OnPaint cuts the bar to the client
        /// height and it fills the whole control. Because ShowInformation is false, no text is
        /// drawn.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormInitialization));
            this.panelMain = new System.Windows.Forms.Panel();
            this.titleLabel = new InstallationAssistant.Controls.Base.BaseTitleLabel();
            this.progressWithText1 = new progressBar.ProgressWithText();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.BackColor = System.Drawing.SystemColors.Window;
            this.panelMain.Controls.Add(this.titleLabel);
            this.panelMain.Controls.Add(this.progressWithText1);
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Name = "panelMain";
            // 
            // titleLabel
            // 
            resources.ApplyResources(this.titleLabel, "titleLabel");
            this.titleLabel.BackColor = System.Drawing.SystemColors.Window;
            this.titleLabel.Name = "titleLabel";
            // 
            // progressWithText1
            // 
            this.progressWithText1.BarHeight = 3360;
            this.progressWithText1.Information = "information";
            resources.ApplyResources(this.progressWithText1, "progressWithText1");
            this.progressWithText1.Name = "progressWithText1";
            this.progressWithText1.ShowInformation = false;
            this.progressWithText1.Value = 0;
            // 
            // FormInitialization
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.ControlBox = false;
            this.Controls.Add(this.panelMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormInitialization";
            this.Load += new System.EventHandler(this.FormInitialization_Load);
            this.Shown += new System.EventHandler(this.FormInitialization_Shown);
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
