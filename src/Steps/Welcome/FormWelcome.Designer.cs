namespace InstallationAssistant.Steps.Welcome
{
    partial class FormWelcome
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label labelSelect;
        private InstallationAssistant.Controls.NavigationPanel navigationPanel;
        private System.Windows.Forms.RadioButton radioButtonExpress;
        private System.Windows.Forms.RadioButton radioButtonCustom;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Panel panelRadio;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.TextBox textBoxExpress;
        private System.Windows.Forms.Panel panelExpress;
        private System.Windows.Forms.TextBox textBoxCustom;
        private System.Windows.Forms.Panel panelCustom;
        private System.Windows.Forms.Panel panelDummyProgress;
        private Controls.LicenseAgreement licenseAgreement1;
        private System.Windows.Forms.Panel panelTitle;
        private InstallationAssistant.Controls.Base.BaseTitleLabel titleLabel1;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormWelcome));
            this.labelSelect = new System.Windows.Forms.Label();
            this.navigationPanel = new InstallationAssistant.Controls.NavigationPanel();
            this.radioButtonExpress = new System.Windows.Forms.RadioButton();
            this.radioButtonCustom = new System.Windows.Forms.RadioButton();
            this.panelMain = new System.Windows.Forms.Panel();
            this.licenseAgreement1 = new InstallationAssistant.Controls.LicenseAgreement();
            this.panelRadio = new System.Windows.Forms.Panel();
            this.panelCustom = new System.Windows.Forms.Panel();
            this.textBoxCustom = new System.Windows.Forms.TextBox();
            this.panelExpress = new System.Windows.Forms.Panel();
            this.textBoxExpress = new System.Windows.Forms.TextBox();
            this.panelTitle = new System.Windows.Forms.Panel();
            this.titleLabel1 = new InstallationAssistant.Controls.Base.BaseTitleLabel();
            this.panelDummyProgress = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panelMain.SuspendLayout();
            this.panelRadio.SuspendLayout();
            this.panelCustom.SuspendLayout();
            this.panelExpress.SuspendLayout();
            this.panelTitle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // labelSelect
            // 
            resources.ApplyResources(this.labelSelect, "labelSelect");
            this.labelSelect.Name = "labelSelect";
            // 
            // navigationPanel
            // 
            this.navigationPanel.BackColor = System.Drawing.SystemColors.Control;
            this.navigationPanel.ButtonMode = InstallationAssistant.Controls.NavigationPanel.Buttons.CancelNext;
            resources.ApplyResources(this.navigationPanel, "navigationPanel");
            this.navigationPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.navigationPanel.Name = "navigationPanel";
            this.navigationPanel.NavigationButtonClicked += new InstallationAssistant.Controls.NavigationPanel.NavigationButtonClickedDelegate(this.navigationPanel1_NavigationButtonClicked);
            // 
            // radioButtonExpress
            // 
            resources.ApplyResources(this.radioButtonExpress, "radioButtonExpress");
            this.radioButtonExpress.Checked = true;
            this.radioButtonExpress.ForeColor = System.Drawing.SystemColors.ControlText;
            this.radioButtonExpress.Name = "radioButtonExpress";
            this.radioButtonExpress.TabStop = true;
            this.radioButtonExpress.UseVisualStyleBackColor = true;
            // 
            // radioButtonCustom
            // 
            resources.ApplyResources(this.radioButtonCustom, "radioButtonCustom");
            this.radioButtonCustom.ForeColor = System.Drawing.SystemColors.ControlText;
            this.radioButtonCustom.Name = "radioButtonCustom";
            this.radioButtonCustom.TabStop = true;
            this.radioButtonCustom.UseVisualStyleBackColor = true;
            // 
            // panelMain
            // 
            this.panelMain.BackColor = System.Drawing.SystemColors.Window;
            this.panelMain.Controls.Add(this.licenseAgreement1);
            this.panelMain.Controls.Add(this.panelRadio);
            this.panelMain.Controls.Add(this.labelSelect);
            this.panelMain.Controls.Add(this.panelTitle);
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Name = "panelMain";
            // 
            // licenseAgreement1
            // 
            this.licenseAgreement1.AgreementAccepted = false;
            resources.ApplyResources(this.licenseAgreement1, "licenseAgreement1");
            this.licenseAgreement1.Name = "licenseAgreement1";
            this.licenseAgreement1.ShowPrivacy = true;
            this.licenseAgreement1.ShowLicenseAgreement += new InstallationAssistant.Controls.LicenseAgreement.ShowLicenseAgreementDelegate(this.licenseAgreement1_ShowLicenseAgreement);
            this.licenseAgreement1.ShowPrivacyStatement += new InstallationAssistant.Controls.LicenseAgreement.ShowPrivacyStatementDelegate(this.licenseAgreement1_ShowPrivacyStatement);
            // 
            // panelRadio
            // 
            this.panelRadio.Controls.Add(this.panelCustom);
            this.panelRadio.Controls.Add(this.radioButtonCustom);
            this.panelRadio.Controls.Add(this.panelExpress);
            this.panelRadio.Controls.Add(this.radioButtonExpress);
            resources.ApplyResources(this.panelRadio, "panelRadio");
            this.panelRadio.Name = "panelRadio";
            // 
            // panelCustom
            // 
            this.panelCustom.Controls.Add(this.textBoxCustom);
            resources.ApplyResources(this.panelCustom, "panelCustom");
            this.panelCustom.Name = "panelCustom";
            this.panelCustom.BackColorChanged += new System.EventHandler(this.panelCustom_BackColorChanged);
            // 
            // textBoxCustom
            // 
            this.textBoxCustom.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxCustom.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.textBoxCustom, "textBoxCustom");
            this.textBoxCustom.Name = "textBoxCustom";
            this.textBoxCustom.ReadOnly = true;
            // 
            // panelExpress
            // 
            this.panelExpress.Controls.Add(this.textBoxExpress);
            resources.ApplyResources(this.panelExpress, "panelExpress");
            this.panelExpress.Name = "panelExpress";
            this.panelExpress.BackColorChanged += new System.EventHandler(this.panelExpress_BackColorChanged);
            // 
            // textBoxExpress
            // 
            this.textBoxExpress.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxExpress.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.textBoxExpress, "textBoxExpress");
            this.textBoxExpress.Name = "textBoxExpress";
            this.textBoxExpress.ReadOnly = true;
            // 
            // panelTitle
            // 
            this.panelTitle.Controls.Add(this.titleLabel1);
            resources.ApplyResources(this.panelTitle, "panelTitle");
            this.panelTitle.Name = "panelTitle";
            // 
            // titleLabel1
            // 
            this.titleLabel1.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.titleLabel1, "titleLabel1");
            this.titleLabel1.Name = "titleLabel1";
            // 
            // panelDummyProgress
            // 
            this.panelDummyProgress.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.panelDummyProgress, "panelDummyProgress");
            this.panelDummyProgress.Name = "panelDummyProgress";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = global::InstallationAssistant.Properties.Resources.welcome;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // FormWelcome
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.panelDummyProgress);
            this.Controls.Add(this.navigationPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormWelcome";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormWelcome_FormClosed);
            this.Load += new System.EventHandler(this.FormWelcome_Load);
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.panelRadio.ResumeLayout(false);
            this.panelRadio.PerformLayout();
            this.panelCustom.ResumeLayout(false);
            this.panelCustom.PerformLayout();
            this.panelExpress.ResumeLayout(false);
            this.panelExpress.PerformLayout();
            this.panelTitle.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
