using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Threading;
using System.Globalization;
using InstallationAssistant.Properties;
using InstallationAssistant.Tool;
using InstallationAssistant.Controls.Base;
using InstallationAssistant.Controls;
using InstallationAssistant.Tool.Logging;
using System.IO;

namespace InstallationAssistant.Steps.Welcome
{
	public partial class FormWelcome : BaseForm
	{
		/// <summary>
		/// Sets or gets the current install mode selection
		/// </summary>
		public Program.InstallMode SelectedInstallMode
		{
			get
			{
				// Anything other than a checked Custom radio counts as Express, including when
				// neither radio is checked.
				if (radioButtonCustom.Checked)
				{
					return Program.InstallMode.Custom;
				}
				else
				{
					return Program.InstallMode.Express;
				}
			}
			set
			{
				// Both radios are set explicitly. A value that is neither Express nor Custom
				// leaves both unchecked, and the getter then reports Express.
				radioButtonExpress.Checked = (value == Program.InstallMode.Express);
				radioButtonCustom.Checked = (value == Program.InstallMode.Custom);
			}
		}

		/// <summary>
		/// Gets and sets wether the agreement was accepted by the user or not
		/// </summary>
		public bool AgreementAccepted
		{
			get { return licenseAgreement1.AgreementAccepted; }
			set { licenseAgreement1.AgreementAccepted = value; }
		}

		/// <summary>
		/// Local license agreement location in file system
		/// </summary>
		public string LocalLicenseAgreement { get; set; }

		/// <summary>
		/// Local privacy statement location in file system
		/// </summary>
		public string LocalPrivacyStatement { get; set; }


		/// <summary>
		/// Constructor
		/// </summary>
		public FormWelcome()
		{
			// Required for windows form designer support
			InitializeComponent();

			// Automatically mirror controls, if the UI culture has right to left writing system
			RightToLeftHelper rtlHelper = new RightToLeftHelper(CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft);
			rtlHelper.Control_SetRTL(this);

			// Init members
			SelectedInstallMode = Program.InstallMode.Express;
			// This runs after InitializeComponent, so it overrides the designer values and the
			// user must actively accept the agreement.
			AgreementAccepted = false;
		}

		/// <summary>
		/// Gets called when this dialog gets loaded
		/// </summary>
		private void FormWelcome_Load(object sender, EventArgs e)
		{
			Log.WriteInfo("Showing the Welcome dialog");

			// Show privacy statement label if the file exists
			licenseAgreement1.ShowPrivacy = File.Exists(LocalPrivacyStatement);

			// Replace title label with selected edition
			string edition = Configuration.GetAppSetting("Edition");
			// If the Edition setting is null, String.Replace removes the placeholder instead of
			// throwing.
			titleLabel1.Text = titleLabel1.Text.Replace("[edition]", edition);

			// Show a different picturebox if culture has right to left writing system
			if (Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft == true)
			{
				// The designer assigns the unmirrored image, so it is swapped here only for
				// right-to-left cultures.
				pictureBox1.Image = Resources.welcome_mirror;
			}
		}

		/// <summary>
		/// Navigation buttons were clicked
		/// </summary>
		private void navigationPanel1_NavigationButtonClicked(object sender, NavigationPanel.ButtonClickedEventArgs e)
		{
			if (e.ButtonType == NavigationPanel.Buttons.Next)
			{
				Log.WriteInfo("Next button was clicked on Welcome dialog.");

				this.UserAction = DialogResult.OK;
				this.Close();
			}
			else if (e.ButtonType == NavigationPanel.Buttons.Cancel)
			{
				Log.WriteInfo("Cancel button was clicked on Welcome dialog.");

				// UserAction is not set here, so only Next reports DialogResult.OK.
				this.Close();
			}
		}

		/// <summary>
		/// Shows the license agreement
		/// </summary>
		private void licenseAgreement1_ShowLicenseAgreement(object sender, EventArgs e)
		{
			Log.WriteInfo("Showing the License Agreement.");

			FormAgreementInfo form = null;

			// File.Exists returns false for a null or empty path, so an unset
			// LocalLicenseAgreement falls back to the embedded resource.
			if (File.Exists(LocalLicenseAgreement))
			{
				form = new FormAgreementInfo(FormAgreementInfo.ContentSourceType.File, LocalLicenseAgreement);
			}
			else
			{
				form = new FormAgreementInfo(FormAgreementInfo.ContentSourceType.Resource, "InstallationAssistant.EmbeddedResources.Docs.eula_eng.rtf");
			}

			form.ShowDialog(this);
			form.Dispose();
		}

		/// <summary>
		/// Shows the privacy statement
		/// </summary>
		private void licenseAgreement1_ShowPrivacyStatement(object sender, EventArgs e)
		{
			Log.WriteInfo("Showing the Provacy Statement.");

			// Only do something, if the privacy statement exists
			if (licenseAgreement1.ShowPrivacy == true)
			{
				// ShowPrivacy was set in Load from File.Exists, so the path pointed to an existing
				// file when the dialog loaded.
				FormAgreementInfo form = new FormAgreementInfo(FormAgreementInfo.ContentSourceType.File, LocalPrivacyStatement);
				form.ShowDialog(this);
				form.Dispose();
			}
		}

		/// <summary>
		/// Gets called when the welcome dialog was closed
		/// </summary>
		private void FormWelcome_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Log the license agreement
			if (this.AgreementAccepted == true)
			{
				Log.WriteInfo("Agreement accepted.");
			}
			else
			{
				Log.WriteInfo("Agreement not accepted.");
			}

			// Log if the user has cancelled this dialog; Next closes it too, with OK as UserAction
			if (e.CloseReason == CloseReason.UserClosing && this.UserAction != DialogResult.OK)
			{
				Log.WriteInfo("The user cancelled the Welcome dialog.");
			}
		}

		private void panelExpress_BackColorChanged(object sender, EventArgs e)
		{
			// The text boxes have an explicit BackColor from the designer and do not inherit the
			// panel colour, so it is copied here.
			foreach (Control ctrl in panelExpress.Controls)
			{
				ctrl.BackColor = panelExpress.BackColor;
			}
		}

		private void panelCustom_BackColorChanged(object sender, EventArgs e)
		{
			foreach (Control ctrl in panelCustom.Controls)
			{
				ctrl.BackColor = panelCustom.BackColor;
			}
		}
	}
}
