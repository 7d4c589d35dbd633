namespace InstallationAssistant.Controls
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    
    public partial class LicenseAgreement : UserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        #region " Windows Form Designer generated code "
        private CheckBox checkBoxAgree;
        private LinkLabel linkLabelEula;
        private Label labelPart2;
        private LinkLabel linkLabelPS;
        private Label labelPart3;
        private FlowLayoutPanel flowLayoutPanel1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components is object)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseAgreement));
            this.checkBoxAgree = new System.Windows.Forms.CheckBox();
            this.linkLabelEula = new System.Windows.Forms.LinkLabel();
            this.labelPart2 = new System.Windows.Forms.Label();
            this.linkLabelPS = new System.Windows.Forms.LinkLabel();
            this.labelPart3 = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxAgree
            // 
            resources.ApplyResources(this.checkBoxAgree, "checkBoxAgree");
            this.checkBoxAgree.Name = "checkBoxAgree";
            this.checkBoxAgree.UseVisualStyleBackColor = true;
            // 
            // linkLabelEula
            // 
            resources.ApplyResources(this.linkLabelEula, "linkLabelEula");
            this.linkLabelEula.Name = "linkLabelEula";
            this.linkLabelEula.TabStop = true;
            this.linkLabelEula.Click += new System.EventHandler(this.linkLabelEula_Click);
            // 
            // labelPart2
            // 
            resources.ApplyResources(this.labelPart2, "labelPart2");
            this.labelPart2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelPart2.Name = "labelPart2";
            this.labelPart2.Click += new System.EventHandler(this.labelPart2_Click);
            // 
            // linkLabelPS
            // 
            resources.ApplyResources(this.linkLabelPS, "linkLabelPS");
            this.linkLabelPS.Name = "linkLabelPS";
            this.linkLabelPS.TabStop = true;
            this.linkLabelPS.Click += new System.EventHandler(this.linkLabelPS_Click);
            // 
            // labelPart3
            // 
            resources.ApplyResources(this.labelPart3, "labelPart3");
            this.labelPart3.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelPart3.Name = "labelPart3";
            this.labelPart3.Click += new System.EventHandler(this.labelPart3_Click);
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.checkBoxAgree);
            this.flowLayoutPanel1.Controls.Add(this.linkLabelEula);
            this.flowLayoutPanel1.Controls.Add(this.labelPart2);
            this.flowLayoutPanel1.Controls.Add(this.linkLabelPS);
            this.flowLayoutPanel1.Controls.Add(this.labelPart3);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // LicenseAgreement
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "LicenseAgreement";
            this.Load += new System.EventHandler(this.LicenseAgreement_Load);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
