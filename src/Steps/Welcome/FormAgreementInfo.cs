/*
 * Shows agreement text as RTF in a dialog with a read-only rich text box and an OK button whose
 * DialogResult is OK. The constructor builds the controls, mirrors the layout for right-to-left UI
 * cultures and logs. It then loads the content from an embedded resource stream or from a file
 * path, as ContentSourceType chooses. The two loaders fail differently: a file error is logged and
 * the box stays empty, while a resource error leaves the constructor.
 */
namespace InstallationAssistant.Steps.Welcome
{
    using InstallationAssistant.Properties;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using System.Globalization;
    using InstallationAssistant.Tool;
    using InstallationAssistant.Tool.Logging;
    using InstallationAssistant.ResourceDll;

    public class FormAgreementInfo : Form
    {

        #region declaration

        public enum ContentSourceType
        {
            Resource,
            File
        }

        private System.ComponentModel.IContainer components = null;
        private RichTextBox richTextBox;
        private Panel panelButton;
        private InstallationAssistant.Controls.Base.BaseButton baseButtonOk;
        #endregion


        /// <summary>
        /// ContentName is read as a resource name or as a file path, depending on SourceType. An
        /// enum value outside the two cases loads nothing and leaves the box empty.
        /// </summary>
        public FormAgreementInfo(ContentSourceType SourceType,string ContentName)
        {
            InitializeComponent();

            RightToLeftHelper rtlHelper = new RightToLeftHelper(CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft);
            rtlHelper.Control_SetRTL(this);


            Log.WriteInfo("Showing FormAgreementInfo dialog.");

            switch (SourceType)
            {
                case ContentSourceType.Resource:
                    {
                        SetContentFromResource(ContentName);
                        
                        break;
                    }
                case ContentSourceType.File:
                    {
                        SetContentFromFile(ContentName);
                        break;
                    }
            }

        }
        #region methods

        public void SetContentFromResource(string ResourceName)
        {
            // The stream is disposed once LoadFile returns. RichText mode needs valid RTF. Nothing
            // here catches an exception, so a missing resource or bad content reaches the
            // constructor's caller.
            using (Stream sourceStream = ResourceAssembly.LoadToStream(ResourceName))
                this.richTextBox.LoadFile(sourceStream, RichTextBoxStreamType.RichText);
        }

        public void SetContentFromFile(string FileName)
        {
            try
            {
                // This overload accepts only RTF. A missing, unreadable or non-RTF file throws, is
                // logged, and leaves the box empty.
                this.richTextBox.LoadFile(FileName);
            }
            catch (System.Exception ex)
            {
                Log.WriteError(ex);
            }
        }

        #endregion

        #region designer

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAgreementInfo));
            this.richTextBox = new RichTextBox();
            this.panelButton = new Panel();
            this.baseButtonOk = new InstallationAssistant.Controls.Base.BaseButton();
            this.panelButton.SuspendLayout();
            this.SuspendLayout();
            // 
            // richTextBox
            // 
            this.richTextBox.BorderStyle = BorderStyle.None;
            resources.ApplyResources(this.richTextBox, "richTextBox");
            this.richTextBox.Name = "richTextBox";
            this.richTextBox.ReadOnly = true;
            // 
            // panelButton
            // 
            this.panelButton.Controls.Add(this.baseButtonOk);
            resources.ApplyResources(this.panelButton, "panelButton");
            this.panelButton.Name = "panelButton";
            // 
            // baseButtonOk
            // 
            this.baseButtonOk.DialogResult = DialogResult.OK;
            resources.ApplyResources(this.baseButtonOk, "baseButtonOk");
            this.baseButtonOk.Name = "baseButtonOk";
            this.baseButtonOk.UseVisualStyleBackColor = true;
            // 
            // FormAgreementInfo
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.richTextBox);
            this.Controls.Add(this.panelButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAgreementInfo";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.panelButton.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
