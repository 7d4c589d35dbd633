/*
 * A user control that asks the user to accept a license: a check box followed by link labels and
 * plain labels in a flow panel. Clicking a link label raises ShowLicenseAgreement or
 * ShowPrivacyStatement so the host can display that text, and clicking a plain label toggles the
 * check box. The host reads or sets acceptance through AgreementAccepted and can hide the privacy
 * part with ShowPrivacy.
 */
using System;
using System.Windows.Forms;

namespace InstallationAssistant.Controls
{
    public partial class LicenseAgreement : UserControl
    {
        #region " Constructors "
        /// <summary>
        /// Constructor.
        /// </summary>
        public LicenseAgreement()
        {
            // InitializeComponent runs first so the child controls exist before Control_SetRTL is
            // called on this control.
            InitializeComponent();
            // Enables Right To Left Support.
            Tool.RightToLeftHelper RtLSupport = new Tool.RightToLeftHelper(System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft);
            RtLSupport.Control_SetRTL(this);
        }
        #endregion

        #region " Properties "
        /// <summary>
        /// Gets or Sets if the privacy statement label is shown.
        /// </summary>
        private bool _ShowPrivacy = true;
        /// <summary>
        /// Setting it shows or hides labelPart2 and linkLabelPS together. The getter returns only
        /// the stored flag, which starts true and is not read back from the labels.
        /// </summary>
        public bool ShowPrivacy
        {
            get
            {
                return _ShowPrivacy;
            }
            set
            {
                _ShowPrivacy = value;
                labelPart2.Visible = value;
                linkLabelPS.Visible = value;
                SetLabelLocation();
            }
        }
        /// <summary>
        /// Gets if the user accepted the license agreement.
        /// </summary>
        public bool AgreementAccepted
        {
            get
            {
                // Acceptance has no separate field because it is the check box state, so label
                // clicks that toggle the box change this value too.
                return checkBoxAgree.Checked;
            }
            set
            {
                checkBoxAgree.Checked = value;
            }
        }
        #endregion

        #region " Events "

        public event ShowLicenseAgreementDelegate ShowLicenseAgreement;
        public delegate void ShowLicenseAgreementDelegate(object sender, System.EventArgs e);

        /// <summary>
        /// The handler runs only when a subscriber is attached, and this control is the sender.
        /// </summary>
        protected virtual void OnShowLicenseAgreement(EventArgs e)
        {
            if (ShowLicenseAgreement is object)
                ShowLicenseAgreement(this, e);
        }

        public event ShowPrivacyStatementDelegate ShowPrivacyStatement;
        public delegate void ShowPrivacyStatementDelegate(object sender, System.EventArgs e);

        protected virtual void OnShowPrivacyStatement(EventArgs e)
        {
            if (ShowPrivacyStatement is object)
                ShowPrivacyStatement(this, e);
        }
        #endregion

        #region " Controls  "
        private void LicenseAgreement_Load(object sender, System.EventArgs e)
        {
            // When the localized text of labelPart3 is only a period, the label is hidden at load.
            if (labelPart3.Text == ".")
            {
                labelPart3.Visible = false;
            }
        }
        #endregion

        #region " Functions "
        private void SetLabelLocation()
        {

        }
        #endregion

        #region " Event Handlers "
        /// <summary>
        /// Link clicks go through the protected On methods with new EventArgs, so a derived class
        /// can override them to intercept the click.
        /// </summary>
        private void linkLabelEula_Click(object sender, EventArgs e)
        {
            OnShowLicenseAgreement(new System.EventArgs());
        }

        private void linkLabelPS_Click(object sender, EventArgs e)
        {
            OnShowPrivacyStatement(new System.EventArgs());
        }

        private void labelPart1_Click(object sender, EventArgs e)
        {
            checkBoxAgree.Checked = !checkBoxAgree.Checked;
        }

        /// <summary>
        /// Clicking the plain text toggles the check box, so the sentence works as its label.
        /// </summary>
        private void labelPart2_Click(object sender, EventArgs e)
        {
            checkBoxAgree.Checked = !checkBoxAgree.Checked;
        }

        private void labelPart3_Click(object sender, EventArgs e)
        {
            checkBoxAgree.Checked = !checkBoxAgree.Checked;
        }
        #endregion
    }
}
