/*
 * Final installer page that shows a success or an error message and, on success, offers to launch
 * the application or to restart. The caller passes the outcome and the launch default to the
 * constructor. The Load handler reads FinishState to decide which label, description and checkbox
 * are visible, so the state must be set before the form is shown. After the dialog closes, the
 * caller reads LaunchApp and Reboot, which combine the state with the checkbox values. Any
 * navigation button just closes the form.
 */
namespace InstallationAssistant.Steps.Welcome
{
    using InstallationAssistant.Properties;
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.Threading;
    using System.Windows.Forms;
    using InstallationAssistant.Tool;
    using InstallationAssistant.Tool.Logging;

    /// <summary>
    /// Notifies the user of the outcome of the installation.
    /// </summary>
    public class FormFinish : Form
    {
        public enum FinishStates
        {
            Success,
            SuccessReboot,
            Error
        }

        private System.ComponentModel.IContainer components = null;
        private InstallationAssistant.Controls.NavigationPanel navigationPanel;
        private InstallationAssistant.Controls.Base.BaseTitleLabel successLabel;
        private TextBox textboxSuccessDesc;
        private CheckBox checkBoxLaunchApp;
        private TextBox textboxErrorDesc;
        private InstallationAssistant.Controls.Base.BaseTitleLabel errorLabel;
        private Panel panelMain;
        private PictureBox pictureBox1;
        private Panel panelDummyProgress;
        private CheckBox checkBoxReboot;

        /// <summary>
        /// Only the Load handler reads this to set visibility. Changing it after Load changes what
        /// LaunchApp and Reboot return, but not what is shown.
        /// </summary>
        public FinishStates FinishState { get; set; }

        public FormFinish(FinishStates finishState, bool launchApp)
        {
            InitializeComponent();

            RightToLeftHelper rtlHelper = new RightToLeftHelper(CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft);
            rtlHelper.Control_SetRTL(this);


            this.FinishState = finishState;
            // This overrides the designer default, which checks the box. The reboot box always
            // starts unchecked.
            this.checkBoxLaunchApp.Checked = launchApp;
            this.checkBoxReboot.Checked = false;
        }

        /// <summary>
        /// The state of the checkbox that launches the Application.
        /// </summary>
        public bool LaunchApp
        {
            // Like Reboot, a checked box counts only in the state that shows it, Success.
            get { return FinishState == FinishStates.Success && this.checkBoxLaunchApp.Checked; }
        }



        public bool Reboot
        {
            get
            {
                // The box is shown only in the SuccessReboot state, so a checked box is ignored
                // for any other outcome. The state is tested rather than Visible, which is false
                // once the dialog has closed.
                return FinishState == FinishStates.SuccessReboot && checkBoxReboot.Checked;
            }
        }

        /// <summary>
        /// Setup the look of the Form depending on what the install state should be at its end.
        /// </summary>
        private void FormFinish_Load(object sender, EventArgs e)
        {
            Log.WriteInfo("Loading the Finish dialog.");

            // Both success states share the success label and description, and only the checkboxes
            // tell them apart. For example, SuccessReboot shows the reboot box and hides the
            // launch box.
            bool success = (FinishState == FinishStates.Success) || (FinishState == FinishStates.SuccessReboot);

            successLabel.Visible = success;
            errorLabel.Visible = !success;

            textboxSuccessDesc.Visible = success;
            textboxErrorDesc.Visible = !success;

            checkBoxLaunchApp.Visible = (FinishState == FinishStates.Success);
            checkBoxReboot.Visible = (FinishState == FinishStates.SuccessReboot);

            // For right-to-left UI cultures the side image is replaced with its mirrored resource.
            // Otherwise the designer's image stays.
            if (Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft)
            {
                pictureBox1.Image = global::InstallationAssistant.Properties.Resources.welcome_mirror;

            }

        }

        private void navigationPanel_NavigationButtonClicked(object sender, Controls.NavigationPanel.ButtonClickedEventArgs e)
        {
            // Closes without setting DialogResult here. The user's choices are exposed only
            // through LaunchApp and Reboot.
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormFinish));
            this.textboxSuccessDesc = new TextBox();
            this.checkBoxLaunchApp = new CheckBox();
            this.textboxErrorDesc = new TextBox();
            this.panelMain = new Panel();
            this.checkBoxReboot = new CheckBox();
            this.errorLabel = new InstallationAssistant.Controls.Base.BaseTitleLabel();
            this.successLabel = new InstallationAssistant.Controls.Base.BaseTitleLabel();
            this.pictureBox1 = new PictureBox();
            this.panelDummyProgress = new Panel();
            this.navigationPanel = new InstallationAssistant.Controls.NavigationPanel();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // textboxSuccessDesc
            // 
            this.textboxSuccessDesc.BackColor = SystemColors.Window;
            this.textboxSuccessDesc.BorderStyle = BorderStyle.None;
            resources.ApplyResources(this.textboxSuccessDesc, "textboxSuccessDesc");
            this.textboxSuccessDesc.Name = "textboxSuccessDesc";
            this.textboxSuccessDesc.ReadOnly = true;
            // 
            // checkBoxLaunchApp
            // 
            resources.ApplyResources(this.checkBoxLaunchApp, "checkBoxLaunchApp");
            this.checkBoxLaunchApp.Checked = true;
            this.checkBoxLaunchApp.CheckState = CheckState.Checked;
            this.checkBoxLaunchApp.Name = "checkBoxLaunchApp";
            this.checkBoxLaunchApp.UseVisualStyleBackColor = true;
            // 
            // textboxErrorDesc
            // 
            this.textboxErrorDesc.BackColor = SystemColors.Window;
            this.textboxErrorDesc.BorderStyle = BorderStyle.None;
            resources.ApplyResources(this.textboxErrorDesc, "textboxErrorDesc");
            this.textboxErrorDesc.Name = "textboxErrorDesc";
            this.textboxErrorDesc.ReadOnly = true;
            // 
            // panelMain
            // 
            this.panelMain.BackColor = SystemColors.Window;
            this.panelMain.Controls.Add(this.checkBoxReboot);
            this.panelMain.Controls.Add(this.checkBoxLaunchApp);
            this.panelMain.Controls.Add(this.textboxErrorDesc);
            this.panelMain.Controls.Add(this.textboxSuccessDesc);
            this.panelMain.Controls.Add(this.errorLabel);
            this.panelMain.Controls.Add(this.successLabel);
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Name = "panelMain";
            // 
            // checkBoxReboot
            // 
            resources.ApplyResources(this.checkBoxReboot, "checkBoxReboot");
            this.checkBoxReboot.Name = "checkBoxReboot";
            this.checkBoxReboot.UseVisualStyleBackColor = true;
            // 
            // errorLabel
            // 
            this.errorLabel.BackColor = SystemColors.Window;
            resources.ApplyResources(this.errorLabel, "errorLabel");
            this.errorLabel.Name = "errorLabel";
            // 
            // successLabel
            // 
            this.successLabel.BackColor = SystemColors.Window;
            resources.ApplyResources(this.successLabel, "successLabel");
            this.successLabel.Name = "successLabel";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = global::InstallationAssistant.Properties.Resources.welcome;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // panelDummyProgress
            // 
            this.panelDummyProgress.BackColor = SystemColors.Control;
            resources.ApplyResources(this.panelDummyProgress, "panelDummyProgress");
            this.panelDummyProgress.Name = "panelDummyProgress";
            // 
            // navigationPanel
            // 
            this.navigationPanel.BackColor = SystemColors.Control;
            this.navigationPanel.ButtonMode = InstallationAssistant.Controls.NavigationPanel.Buttons.Finish;
            resources.ApplyResources(this.navigationPanel, "navigationPanel");
            this.navigationPanel.FlowDirection = FlowDirection.RightToLeft;
            this.navigationPanel.Name = "navigationPanel";
            this.navigationPanel.NavigationButtonClicked += new InstallationAssistant.Controls.NavigationPanel.NavigationButtonClickedDelegate(this.navigationPanel_NavigationButtonClicked);
            // 
            // FormFinish
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.ControlLightLight;
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.panelDummyProgress);
            this.Controls.Add(this.navigationPanel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormFinish";
            this.Load += new EventHandler(this.FormFinish_Load);
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
