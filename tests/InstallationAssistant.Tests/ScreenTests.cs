/*
 * Drives the assistant's WinForms screens by finding child controls by their designer names and
 * simulating clicks. It then checks the properties that the rest of the program reads afterwards.
 * Forms are shown so that visibility reflects their real layout. Each dialog is disposed by a
 * using block.
 */
using InstallationAssistant.Controls;
using InstallationAssistant.Steps.Welcome;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace InstallationAssistant.Tests
{
    public class ScreenTests
    {
        private static T Find<T>(Control root, string name) where T : Control
        {
            // Searches every descendant and takes the first match. A missing name throws on the
            // index, and a control of the wrong type throws on the cast.
            return (T)root.Controls.Find(name, true)[0];
        }

        [Fact]
        public void WelcomeShowsTheEditionAndReportsTheChosenModeAndPrivacyLink()
        {
            using (FormWelcome form = new FormWelcome())
            {
                // A privacy statement file that exists makes the privacy link visible. The second
                // form, without one, hides the link.
                form.LocalPrivacyStatement = Path.GetTempFileName();
                form.Show();
                Assert.Contains("Test Edition", Find<Label>(form, "titleLabel1").Text);
                Assert.True(Find<LinkLabel>(form, "linkLabelPS").Visible);
                // Express is the mode selected before the user touches anything.
                Assert.Equal(Program.InstallMode.Express, form.SelectedInstallMode);

                Find<RadioButton>(form, "radioButtonCustom").Checked = true;
                Find<CheckBox>(form, "checkBoxAgree").Checked = true;
                Find<Button>(form, "baseButtonNext").PerformClick();
                Assert.Equal(Program.InstallMode.Custom, form.SelectedInstallMode);
                Assert.True(form.AgreementAccepted);
                Assert.Equal(DialogResult.OK, form.UserAction);
                File.Delete(form.LocalPrivacyStatement);
            }

            using (FormWelcome form = new FormWelcome())
            {
                form.Show();
                Assert.False(Find<LinkLabel>(form, "linkLabelPS").Visible);
                // Cancelling must leave UserAction at something other than OK.
                Find<Button>(form, "baseButtonCancel").PerformClick();
                Assert.NotEqual(DialogResult.OK, form.UserAction);
            }
        }

        [Fact]
        public void AgreementFromTheEmbeddedEulaShowsItsText()
        {
            // Loaded by its full manifest resource name from the assistant's assembly.
            using (FormAgreementInfo form = new FormAgreementInfo(FormAgreementInfo.ContentSourceType.Resource, "InstallationAssistant.EmbeddedResources.Docs.eula_eng.rtf"))
                Assert.Contains("End-User License Agreement", Find<RichTextBox>(form, "richTextBox").Text);
        }

        [Fact]
        public void FinishOffersLaunchOnlyOnSuccessAndRestartOnlyWhenNeeded()
        {
            using (FormFinish form = new FormFinish(FormFinish.FinishStates.Success, true))
            {
                form.Show();
                Assert.True(Find<CheckBox>(form, "checkBoxLaunchApp").Visible);
                Find<CheckBox>(form, "checkBoxReboot").Checked = true;
                // On plain success, ticking the reboot box does not make Reboot true.
                Assert.False(form.Reboot);
                Assert.True(form.LaunchApp);
            }

            using (FormFinish form = new FormFinish(FormFinish.FinishStates.SuccessReboot, true))
            {
                form.Show();
                Assert.False(Find<CheckBox>(form, "checkBoxLaunchApp").Visible);
                Assert.False(form.Reboot);
                Find<CheckBox>(form, "checkBoxReboot").Checked = true;
                // Program reads it after the dialog has closed and hidden itself.
                form.Hide();
                // After hiding, Reboot follows the checkbox. Launching is not offered when a
                // reboot is pending.
                Assert.True(form.Reboot);
                Assert.False(form.LaunchApp);
            }

            using (FormFinish form = new FormFinish(FormFinish.FinishStates.Error, true))
            {
                form.Show();
                // The error state shows the description and hides both the launch and the reboot
                // choices.
                Assert.True(Find<TextBox>(form, "textboxErrorDesc").Visible);
                Assert.False(Find<CheckBox>(form, "checkBoxLaunchApp").Visible);
                Assert.False(Find<CheckBox>(form, "checkBoxReboot").Visible);
                Assert.False(form.LaunchApp);
            }
        }

        [Fact]
        public void NavigationPanelReportsTheClickedButton()
        {
            using (Form form = new Form())
            {
                NavigationPanel panel = new NavigationPanel();
                // CancelNext mode must hide the Finish button.
                panel.ButtonMode = NavigationPanel.Buttons.CancelNext;
                form.Controls.Add(panel);
                form.Show();
                // Starts at Finish, a button this mode does not show, so each assertion proves the
                // event actually fired with the right value.
                NavigationPanel.Buttons clicked = NavigationPanel.Buttons.Finish;
                panel.NavigationButtonClicked += (sender, e) => clicked = e.ButtonType;

                Assert.False(Find<Button>(panel, "baseButtonFinish").Visible);
                Find<Button>(panel, "baseButtonNext").PerformClick();
                Assert.Equal(NavigationPanel.Buttons.Next, clicked);
                Find<Button>(panel, "baseButtonCancel").PerformClick();
                Assert.Equal(NavigationPanel.Buttons.Cancel, clicked);
            }
        }
    }
}
