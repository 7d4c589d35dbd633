/*
 * Runs the installer as a chain of modal dialogs. An initialization dialog gathers setup
 * resources, a welcome dialog picks the install mode and agreement state, and a progress dialog
 * performs the action. Before any UI is shown, embedded assemblies are wired into resolution, the
 * UI culture is chosen from the command line and app.config is validated. The
 * downloadSetupResources object built during initialization is handed on to the progress dialog.
 * Each later dialog appears only if the earlier one ended in OK. In Express mode the outcome
 * drives a finish dialog, registry writes, an optional app launch and a reboot, and cleanup
 * follows in either mode.
 */
using InstallationAssistant.ResourceDll;
using InstallationAssistant.Steps;
using InstallationAssistant.Steps.Welcome;
using InstallationAssistant.Tool;
using InstallationAssistant.Tool.Logging;
using System;
using System.Reflection;
using System.Windows.Forms;

namespace InstallationAssistant
{
    public static class Program
    {
        /// <summary>
        /// Express mode gets the finish dialog, registry writes, launch and reboot handling below;
        /// Custom goes straight to cleanup.
        /// </summary>
        public enum InstallMode { Express, Custom }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Registered first so that any assembly the runtime cannot locate during the rest of
            // Main is offered to the embedded-resource resolver below.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

            Log.Clean();
            Log.WriteInfo("Application started");
            // The culture is set before validation so that the checker's error message box already
            // uses the chosen language and text direction.
            Configuration.SetUICulture(Environment.GetCommandLineArgs());

            try
            {
                ErrorChecker errorChecker = new ErrorChecker();
                errorChecker.AppConfigValidator();
            }
            catch (ApplicationErrorException ex)
            {
                Log.WriteError(ex.Message);
                // A Stop exception ends the program before any dialog appears. A non-stopping one,
                // or any other exception, is only logged and startup continues.
                if (ex.Stop) return;
            }
            catch (Exception ex)
            {
                Log.WriteError("ErrorChecker unknown exception.");
                Log.WriteError(ex);
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);


            Log.WriteError("Initializing 'FormInitialization' dialog.");
            FormInitialization formInitialization = new FormInitialization();
            formInitialization.ShowDialog();

            // Both conditions are needed: the dialog must have collected the setup information and
            // must have closed with OK. Otherwise only the failure is logged.
            if (formInitialization.downloadSetupResources.State.InformationCollected && formInitialization.DialogResult == DialogResult.OK)
            {
                Log.WriteError("Initializing 'Welcome' dialog.");
                FormWelcome formWelcome = new FormWelcome();
                // The welcome dialog receives the local copies of the license and privacy
                // documents located during initialization.
                formWelcome.LocalLicenseAgreement = formInitialization.downloadSetupResources.AssistantInfo.LicenseAgreement.Location.Local;
                formWelcome.LocalPrivacyStatement = formInitialization.downloadSetupResources.AssistantInfo.PrivacyStatement.Location.Local;
                formWelcome.ShowDialog();

                if (formWelcome.UserAction == DialogResult.OK)
                {
                    Log.WriteError("Initializing 'Setup progress' dialog.");
                    FormAction formAction = new FormAction();
                    formAction.SelectedInstallMode = formWelcome.SelectedInstallMode;
                    // The same resource object from initialization is passed on, so the progress
                    // dialog works with what was already gathered.
                    formAction.downloadSetupResources = formInitialization.downloadSetupResources;
                    // The EULA is shown again during the action only when it was not accepted on
                    // the welcome dialog.
                    formAction.ShowEula = !formWelcome.AgreementAccepted;
                    formAction.ShowDialog();
                    Log.WriteInfo("The action state is {0}", formAction.ActionState);

                    if (formAction.SelectedInstallMode == InstallMode.Express) //Express: Install the app.
                    {
                        // Finish the update process, give the result to user
                        FormFinish formFinish = null;

                        // formFinish stays null when the user cancelled, so later steps must check
                        // it before use.
                        if (formAction.ActionState == FormAction.ActionStates.Ready)
                        {
                            Log.WriteError("Initializing 'FormFinish' dialog (Success).");
                            formFinish = new FormFinish(FormFinish.FinishStates.Success, true);
                            formFinish.ShowDialog();
                        }
                        else if (formAction.ActionState == FormAction.ActionStates.ReadyReboot)
                        {
                            Log.WriteError("Initializing 'FormFinish' dialog (Success - Reboot).");
                            formFinish = new FormFinish(FormFinish.FinishStates.SuccessReboot, false);
                            formFinish.ShowDialog();
                        }
                        else if (formAction.ActionState == FormAction.ActionStates.Cancelled) //The user has canceled. Do nothing.
                        {
                            Log.WriteError("Cancelled by the user. Do nothing.");
                        }
                        else
                        {
                            // Any state other than Ready, ReadyReboot or Cancelled is reported to
                            // the user as an error.
                            Log.WriteError("Initializing 'FormFinish' dialog (Stopped).");
                            formFinish = new FormFinish(FormFinish.FinishStates.Error, false);
                            formFinish.ShowDialog();
                        }

                        if (formAction.ActionState == FormAction.ActionStates.Ready || formAction.ActionState == FormAction.ActionStates.ReadyReboot)
                        {
                            Log.WriteError("It is almost Ready. Writing agreement state.");

                            // A new Installer is created and disposed in each block, and registry
                            // writes happen only when it reports Installed.
                            using (Installer installer = new Installer())
                                if (installer.Installed)
                                {
                                    Log.WriteError("It is installed.");
                                    // Writes 0 when the agreement was accepted on the welcome
                                    // dialog (or the mode is not Express), otherwise 1.
                                    installer.RegistryWrite_ShowEula(
                                            (
                                                formAction.SelectedInstallMode != InstallMode.Express || formWelcome.AgreementAccepted
                                            )
                                            ? 0 : 1
                                        );

                                    installer.RegistryWrite_DownloadCacheLocation(formAction.UnpackDestinationFolder);
                                }
                        }
                        
                        if (formAction.ActionState == FormAction.ActionStates.Ready || formAction.ActionState == FormAction.ActionStates.ReadyReboot)
                        {
                            Log.WriteError("It is almost Ready. Launching the App.");

                            using (Installer installer = new Installer())
                                if (installer.Installed)
                                {
                                    Log.WriteError("It is installed.");
                                    // The app is launched only if the user chose that on the
                                    // finish dialog.
                                    if (formFinish != null && formFinish.LaunchApp)
                                    {
                                        Log.WriteError("Launching the App.");
                                        installer.LaunchPowerPdf();
                                    }
                                }

                        }

                        // formFinish cannot be null here, because the ReadyReboot branch above
                        // always creates it. The reboot still requires the user's choice on the
                        // finish dialog.
                        if (formAction.ActionState == FormAction.ActionStates.ReadyReboot && formFinish.Reboot)
                        {
                            // Restart the OS.
                            Log.WriteError("Restarting the OS.");
                            SystemEx.RebootSystem();
                        }
                    }

                    //Cleaning
                    try
                    {
                        // Runs for both install modes and every action state. A failure is only
                        // logged, so Main can still record that it finished.
                        formAction.Cleanup(FormAction.CleanUpMode.All, true);
                    }
                    catch
                    {
                        Log.WriteError("Cleanup was not success.");
                    }
                }
            }
            else
            {
                Log.WriteError("Setup initialization was not success or stoped.");
            }

            Log.WriteInfo("Application finished");
        }

        /// <summary>
        /// Matches the requested full name by substring, and the first match wins. For example,
        /// "System.Memory, Version=..., Culture=neutral" loads the embedded System.Memory.dll.
        /// Returning null lets the runtime report the load failure as usual.
        /// </summary>
        static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            if (args.Name.Contains("ProDotNetZip"))
                return ResourceAssembly.LoadDll(@"InstallationAssistant.EmbeddedResources.Dlls.ProDotNetZip.dll");
            else if (args.Name.Contains("System.Buffers"))
                return ResourceAssembly.LoadDll(@"InstallationAssistant.EmbeddedResources.Dlls.System.Buffers.dll");

            else if (args.Name.Contains("System.Memory"))
                return ResourceAssembly.LoadDll(@"InstallationAssistant.EmbeddedResources.Dlls.System.Memory.dll");

            else if (args.Name.Contains("System.Numerics.Vectors"))
                return ResourceAssembly.LoadDll(@"InstallationAssistant.EmbeddedResources.Dlls.System.Numerics.Vectors.dll");

            else if (args.Name.Contains("System.Runtime.CompilerServices.Unsafe"))
                return ResourceAssembly.LoadDll(@"InstallationAssistant.EmbeddedResources.Dlls.System.Runtime.CompilerServices.Unsafe.dll");

            else if (args.Name.Contains("System.Security.AccessControl"))
                return ResourceAssembly.LoadDll(@"InstallationAssistant.EmbeddedResources.Dlls.System.Security.AccessControl.dll");

            else if (args.Name.Contains("System.Security.Permissions"))
                return ResourceAssembly.LoadDll(@"InstallationAssistant.EmbeddedResources.Dlls.System.Security.Permissions.dll");

            else if (args.Name.Contains("System.Security.Principal.Windows"))
                return ResourceAssembly.LoadDll(@"InstallationAssistant.EmbeddedResources.Dlls.System.Security.Principal.Windows.dll");

            else if (args.Name.Contains("System.Text.Encoding.CodePages"))
                return ResourceAssembly.LoadDll(@"InstallationAssistant.EmbeddedResources.Dlls.System.Text.Encoding.CodePages.dll");

            else if (args.Name.Contains("TaskScheduler"))
                return ResourceAssembly.LoadDll(@"InstallationAssistant.EmbeddedResources.Dlls.Microsoft.Win32.TaskScheduler.dll");

            return null;
        }



    }
}
