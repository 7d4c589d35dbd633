namespace InstallationAssistant.Controls
{
    using InstallationAssistant.Controls.Base;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    
    /// <summary>
    /// The navigation panel with all needed buttons.
    /// </summary>
    public partial class NavigationPanel : UserControl
    {

        #region " Properties "
        private Buttons _ButtonMode = Buttons.CancelNextFinish;
        /// <summary>
        /// Gets or sets which buttons to show.
        /// </summary>
        [Category("Custom Options"),
         DisplayName("ButtonMode"),
        Description("Specifies the button mode of the control.")]
        public Buttons ButtonMode
        {
            get
            {
                return _ButtonMode;
            }
            set
            {
                _ButtonMode = value;
                SetButtonVisibility();
            }
        }
        
        /// <summary>
        /// Gets or sets the direction witch controls fllow in the panel.
        /// </summary>
        [Category("Custom Options"),
         DisplayName("ButtonAlign"),
        Description("Specifies the direction in witch controls laid out.")]
        public FlowDirection FlowDirection
        {
            get
            {
                return flowLayoutPanel1.FlowDirection;
            }
            set
            {
                flowLayoutPanel1.FlowDirection = value;
            }
        }
        #endregion
        #region " Windows Form Designer generated code "
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;
        private Controls.Base.BaseButton baseButtonFinish;
        private Controls.Base.BaseButton baseButtonNext;
        private Controls.Base.BaseButton baseButtonCancel;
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
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(NavigationPanel));
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.baseButtonFinish = new Controls.Base.BaseButton();
            this.baseButtonNext = new Controls.Base.BaseButton();
            this.baseButtonCancel = new Controls.Base.BaseButton();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.baseButtonFinish);
            this.flowLayoutPanel1.Controls.Add(this.baseButtonNext);
            this.flowLayoutPanel1.Controls.Add(this.baseButtonCancel);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // baseButtonFinish
            // 
            resources.ApplyResources(this.baseButtonFinish, "baseButtonFinish");
            this.baseButtonFinish.Name = "baseButtonFinish";
            this.baseButtonFinish.UseVisualStyleBackColor = true;
            this.baseButtonFinish.Click += new System.EventHandler(this.baseButtonFinish_Click);
            // 
            // baseButtonNext
            // 
            resources.ApplyResources(this.baseButtonNext, "baseButtonNext");
            this.baseButtonNext.Name = "baseButtonNext";
            this.baseButtonNext.UseVisualStyleBackColor = true;
            this.baseButtonNext.Click += new System.EventHandler(this.baseButtonNext_Click);
            // 
            // baseButtonCancel
            // 
            resources.ApplyResources(this.baseButtonCancel, "baseButtonCancel");
            this.baseButtonCancel.Name = "baseButtonCancel";
            this.baseButtonCancel.UseVisualStyleBackColor = true;
            this.baseButtonCancel.Click += new System.EventHandler(this.baseButtonCancel_Click);
            // 
            // NavigationPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "NavigationPanel";
            this.Load += new System.EventHandler(this.NavigationPanel_Load);
            this.EnabledChanged += new System.EventHandler(this.NavigationPanel_EnabledChanged);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
