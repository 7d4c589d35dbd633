/*
 * Exercises the installer against real machine state: a temp folder per test, the HKLM subkey
 * named by the "key" app setting, named pipes, and the setup.exe copied beside the test assembly.
 * Tests that write the registry rely on Dispose removing that subtree afterwards. The Launch
 * helper starts SetupLauncher and blocks on an event until LaunchFinished hands back an exit code.
 * Progress percentages are collected along the way. Environment variables set here reach the
 * launched process, so they are cleared in a finally block.
 */
using InstallationAssistant.Steps;
using InstallationAssistant.Steps.Download;
using InstallationAssistant.Steps.LaunchSetup;
using InstallationAssistant.Steps.Unpack;
using InstallationAssistant.Tool;
using InstallationAssistant.Tool.Piping;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;
using Xunit;

namespace InstallationAssistant.Tests
{
    public class InstallTests : TempFolderTests
    {
        /// <summary>
        /// Copied into place both as an installed application and as a setup program, so that one
        /// executable serves several tests.
        /// </summary>
        private static readonly string StandInSetup = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "setup.exe");
        /// <summary>
        /// The test deletes this log before launching, so the later "application started" check can
        /// only match output from this run.
        /// </summary>
        private static readonly string StandInLog = Path.Combine(Path.GetTempPath(), "setup-standin.log");
        /// <summary>
        /// Read for each instance from configuration. It names the registry subkey and, in the
        /// express setup test, the setup folder.
        /// </summary>
        private readonly string _key = Configuration.GetAppSetting("key");

        public override void Dispose()
        {
            base.Dispose();
            // Passing false means a missing key does not throw, so tests that never created the
            // key still dispose without error.
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Fabrikam\" + _key, false);
        }

        [Fact]
        public void LanguagePackIsFoundInTheSetupOrCopiedIntoIt()
        {
            string setupFolder = Directory.CreateDirectory(Path.Combine(_folder, "setup")).FullName;
            string pack = Path.Combine(_folder, "lp_eng.lng");
            File.WriteAllText(pack, "pack");

            // Checking before the copy shows that the lookup searches only setupFolder, not the
            // folder that already holds the pack.
            Assert.False(Installer.IsContainsTheLanguagePack("lp_eng.lng", setupFolder));
            Installer.CopyLanguagePackToSetup(pack, setupFolder);
            Assert.True(Installer.IsContainsTheLanguagePack("lp_eng.lng", setupFolder));
            Assert.Equal("pack", File.ReadAllText(Path.Combine(setupFolder, "lp_eng.lng")));
        }

        [Fact]
        public void InstalledApplicationGetsItsRegistryValuesAndIsLaunchedThroughTheScheduler()
        {
            // Constructed while the key is expected to be absent, so Installed must be false.
            using (Installer installer = new Installer())
                Assert.False(installer.Installed);

            string app = Path.Combine(_folder, "app.exe");
            File.Copy(StandInSetup, app);
            // Writing ExePath alone is what makes the next Installer report Installed as true.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Fabrikam\" + _key))
                key.SetValue("ExePath", app);
            File.Delete(StandInLog);

            // A fresh Installer is created so it reads the registry after ExePath has been
            // written.
            using (Installer installer = new Installer())
            {
                Assert.True(installer.Installed);
                installer.RegistryWrite_ShowEula(1);
                installer.RegistryWrite_DownloadCacheLocation(_folder);
                Assert.True(installer.LaunchPowerPdf());
            }

            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Fabrikam\" + _key))
            {
                Assert.Equal(1, key.GetValue("ShowEula"));
                // ShowEula must be stored as a DWORD, not as a string holding "1".
                Assert.Equal(RegistryValueKind.DWord, key.GetValueKind("ShowEula"));
                Assert.Equal(_folder, key.GetValue("DownloadCacheLocation"));
            }
            Assert.Contains("application started", File.ReadAllText(StandInLog));
        }

        [Fact]
        public void ExpressSetupReportsItsStepsThroughThePipeAndEndsWithItsExitCode()
        {
            // The setup folder is named after _key and placed inside this test's temp folder.
            string setupFolder = Directory.CreateDirectory(Path.Combine(_folder, _key)).FullName;
            File.Copy(StandInSetup, Path.Combine(setupFolder, "setup.exe"));
            // The launched process inherits these variables. The test expects exit code 100 to
            // come back as Reboot_Required, and the run to last long enough to report steps
            // between 0 and 100.
            Environment.SetEnvironmentVariable("SETUP_STANDIN_EXITCODE", "100");
            Environment.SetEnvironmentVariable("SETUP_STANDIN_SECONDS", "2");
            try
            {
                List<int> steps = new List<int>();
                Assert.Equal(Autorun_Return_Codes.Reboot_Required, Launch(Path.Combine(setupFolder, "setup.exe"), steps));
                // Requires at least one step strictly between 0 and 100 as well as the final 100,
                // so progress is not only a jump to completion.
                Assert.Contains(steps, step => step > 0 && step < 100);
                Assert.Contains(100, steps);

                // A missing setup path must end through LaunchFinished with Error rather than
                // throw or hang the wait.
                Assert.Equal(Autorun_Return_Codes.Error, Launch(Path.Combine(_folder, "none", "setup.exe"), new List<int>()));
            }
            finally
            {
                // Cleared in finally so that processes started by other tests do not inherit them.
                Environment.SetEnvironmentVariable("SETUP_STANDIN_EXITCODE", null);
                Environment.SetEnvironmentVariable("SETUP_STANDIN_SECONDS", null);
            }
        }

        [Fact]
        public void PipeMessagesArriveWholeHoweverTheReadsCutThem()
        {
            // A GUID in the name keeps this pipe from colliding with any other server on the
            // machine.
            string name = "TestPipe" + Guid.NewGuid().ToString("N");
            PipeCommunication pipe = new PipeCommunication(name);
            List<string> texts = new List<string>();
            pipe.MessageArrived += (sender, e) => texts.Add(e.Text);
            // Three messages go out in one write, one of them 5000 characters long. The reader
            // must therefore split on the <msg:start>/<msg:end> markers and join pieces that
            // arrive in separate reads.
            string longText = new string('x', 5000);
            Thread client = new Thread(() =>
            {
                using (NamedPipeClientStream stream = new NamedPipeClientStream(".", name, PipeDirection.InOut))
                {
                    // The client is started before the server's blocking Connect so that Connect
                    // has a peer. It waits up to 10 seconds for the server to appear.
                    stream.Connect(10000);
                    byte[] data = Encoding.Default.GetBytes("<msg:start>STEPS=20<msg:end><msg:start>STEP=1<msg:end><msg:start>" + longText + "<msg:end>");
                    stream.Write(data, 0, data.Length);
                }
            });
            client.Start();
            pipe.Connect();
            // Listen returns once the client has closed its end after writing. Join then ensures
            // the client thread has finished before the assertion.
            pipe.Listen();
            pipe.Disconnect();
            client.Join();
            Assert.Equal(new[] { "STEPS=20", "STEP=1", longText }, texts);
        }

        /// <summary>
        /// Runs an express install of setupFile and waits synchronously for the exit code, adding
        /// every reported percentage to steps.
        /// </summary>
        private static int Launch(string setupFile, List<int> steps)
        {
            SetupLauncher launcher = new SetupLauncher(Program.InstallMode.Express);
            ManualResetEvent finished = new ManualResetEvent(false);
            int exitCode = -1;
            // Step events arrive on another thread, so the list is locked while adding.
            launcher.LaunchStep += (sender, e) => { lock (steps) steps.Add(e.Percentage); };
            launcher.LaunchFinished += (sender, e) =>
            {
                // As FormAction.LaunchReady does.
                FormAction._closingSemaphore.Release();
                // exitCode is assigned before Set, so the waiting thread reads the final value
                // once WaitOne returns.
                exitCode = e.ExitCode;
                finished.Set();
            };
            launcher.Launch(setupFile, "silent /l:1033 langbase");
            // The 60 second limit turns a launcher that never finishes into a failed test instead
            // of a hung run.
            Assert.True(finished.WaitOne(TimeSpan.FromSeconds(60)));
            return exitCode;
        }

        [Fact]
        public void CleanupRemovesTheDownloadsAndKeepsTheUnpackedSetupOnlyAfterSuccess()
        {
            // FormAction is never shown; its fields and state are set directly so Cleanup can be
            // tested in isolation.
            using (FormAction form = new FormAction())
            {
                form.downloadSetupResources = new DownloadSetupResources();
                Directory.CreateDirectory(form.downloadSetupResources.LocalDownloadFolder);
                Directory.CreateDirectory(form.UnpackDestinationFolder);

                // In the Ready state Cleanup deletes the downloads but keeps the unpacked setup.
                // The Error state below removes the setup as well.
                form.ActionState = FormAction.ActionStates.Ready;
                form.Cleanup(FormAction.CleanUpMode.All, false);
                Assert.False(Directory.Exists(form.downloadSetupResources.LocalDownloadFolder));
                Assert.True(Directory.Exists(form.UnpackDestinationFolder));

                form.ActionState = FormAction.ActionStates.Error;
                form.Cleanup(FormAction.CleanUpMode.All, false);
                Assert.False(Directory.Exists(form.UnpackDestinationFolder));
            }
        }
    }
}
