/*
 * Exercises the download layer against TestServer, which serves the bytes each test puts under a
 * name. DownloadSetupResources reads a setup description and fetches the agreements it lists, and
 * Downloader copies single files at once or in the background. The background tests share the
 * Download helper: it subscribes to DownloaderFinished and starts the transfer. It can also force
 * a cancel through DownloadReady, then polls for an outcome and requires exactly one.
 */
using InstallationAssistant.Steps.Download;
using InstallationAssistant.Tool;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

namespace InstallationAssistant.Tests
{
    public class DownloadTests : TempFolderTests
    {
        [Fact]
        public void DescriptionIsReadAndTheAgreementsLandOnDisk()
        {
            string url = TestServer.Url;
            // The description offers two setup files, two language packs and two images. The
            // assertions below expect the 64-bit setup and the English entries to be picked.
            TestServer.Put("setupinfo.xml", Encoding.UTF8.GetBytes(
                "<setupinfo><setupfiles>" +
                "<setupfile arch=\"32\" value=\"" + url + "/setup32.zip\" bytes=\"100\" />" +
                "<setupfile arch=\"64\" value=\"" + url + "/setup64.zip\" bytes=\"200\" />" +
                "</setupfiles><languagepacks>" +
                "<languagepack language=\"ger\" value=\"" + url + "/lp_ger.lng\" />" +
                "<languagepack language=\"eng\" value=\"" + url + "/lp_eng.lng\" />" +
                "</languagepacks><advertisements>" +
                "<image value=\"" + url + "/ad1.png\"><text language=\"ger\" value=\"Hallo\" /><text language=\"ENG\" value=\"Hello\" locationX=\"left\" /></image>" +
                "<image value=\"" + url + "/ad2.png\" language=\"ger\" />" +
                "</advertisements><agreements>" +
                "<eulas><eula language=\"eng\" value=\"" + url + "/license.rtf\" /></eulas>" +
                "<privacy_statements><privacy_statement language=\"eng\" value=\"" + url + "/privacy.rtf\" /></privacy_statements>" +
                "</agreements></setupinfo>"));
            // The agreements are served so that their downloaded copies can be read back and
            // compared.
            TestServer.Put("license.rtf", Encoding.ASCII.GetBytes("{\\rtf1 EULA}"));
            TestServer.Put("privacy.rtf", Encoding.ASCII.GetBytes("{\\rtf1 PS}"));

            DownloadSetupResources resources = new DownloadSetupResources();
            // The download folder must exist before Start; the finally block removes it even when
            // an assertion fails.
            Directory.CreateDirectory(resources.LocalDownloadFolder);
            try
            {
                // Start returns before the work is done, so the test blocks on this event for at
                // most 30 seconds.
                ManualResetEvent finished = new ManualResetEvent(false);
                List<int> progress = new List<int>();
                // The lock guards the list, because the handler may run on another thread than the
                // assertions.
                resources.ProgressingEvent += (sender, e) => { lock (progress) progress.Add(e.Progress); };
                resources.DownloadSetupResourcesFinishedEvent += (sender, e) => finished.Set();
                resources.Start();
                Assert.True(finished.WaitOne(TimeSpan.FromSeconds(30)));

                Assert.True(resources.State.InformationCollected);
                Assert.Equal(url + "/setup64.zip", resources.AssistantInfo.SetupFile.Server);
                Assert.Equal(Path.Combine(resources.LocalDownloadFolder, "setup64.zip"), resources.AssistantInfo.SetupFile.Local);
                Assert.Equal(url + "/lp_eng.lng", resources.AssistantInfo.LanguagePackFile.Location.Server);
                // The German-only image is left out; the caption in another language is not attached.
                Assert.Single(resources.AssistantInfo.Images);
                Assert.Equal("Hello", resources.AssistantInfo.Images[0].Texts[0].Text);
                // The description has no message element, and an empty text is expected for it.
                Assert.Equal("", resources.AssistantInfo.Message.Text);
                Assert.Equal("{\\rtf1 EULA}", File.ReadAllText(resources.AssistantInfo.LicenseAgreement.Location.Local));
                Assert.Equal("{\\rtf1 PS}", File.ReadAllText(resources.AssistantInfo.PrivacyStatement.Location.Local));
                // At least one report must reach 100; earlier values are not checked.
                Assert.Contains(100, progress);
            }
            finally
            {
                Directory.Delete(resources.LocalDownloadFolder, true);
            }
        }

        [Fact]
        public void SynchronousDownloadWritesTheFileAndThrowsOnFailure()
        {
            TestServer.Put("small.bin", new byte[] { 1, 2, 3 });
            string target = Path.Combine(_folder, "small.bin");

            // StartDownload returns only after the file is written, so it can be read at once.
            new Downloader(new Uri(TestServer.Url + "/small.bin"), target).StartDownload();
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(target));
            // Each size request gives its connection back, so more than two in a row get an answer.
            for (int i = 0; i < 3; i++)
                Assert.Equal(3, Network.GetFileSize(TestServer.Url + "/small.bin", Network.Unit.Byte));

            // The server has no such file, so DownloadFile throws; any exception type passes.
            Assert.ThrowsAny<Exception>(() => new Downloader().DownloadFile(new Uri(TestServer.Url + "/missing.bin"), Path.Combine(_folder, "missing.bin")));
        }

        [Fact]
        public void AsynchronousDownloadReportsProgressAndItsOutcome()
        {
            // A fixed seed makes the content repeatable; the download is compared byte for byte.
            byte[] data = new byte[300000];
            new Random(1).NextBytes(data);
            TestServer.Put("big.bin", data);

            List<int> progress = new List<int>();
            Downloader.DownloaderFinishedEventargs outcome = Download("big.bin", d => d.DownloaderStep += (sender, e) => { lock (progress) progress.Add(e.Percentage); }, false);
            Assert.Equal(Downloader.DownloaderFinishedStates.NONE, outcome.State);
            Assert.Equal(data, File.ReadAllBytes(Path.Combine(_folder, "big.bin")));
            Assert.Contains(100, progress);

            outcome = Download("missing.bin", d => { }, false);
            Assert.Equal(Downloader.DownloaderFinishedStates.ERROR, outcome.State);
            // The error message carries the server's 404 status for a missing file.
            Assert.Contains("404", outcome.ErrorMessage);
        }

        [Fact]
        public void DownloadReadyWithCancelledStopsTheTransferAndReportsCancel()
        {
            // DownloadReady is called right after the transfer starts. Cancelled makes it stop the
            // busy WebClient and report CANCEL, and _Finished keeps the WebClient's own completion
            // from reporting a second outcome.
            TestServer.Put("cancel.bin", new byte[1000000]);
            Downloader.DownloaderFinishedEventargs outcome = Download("cancel.bin", d => { }, true);
            Assert.Equal(Downloader.DownloaderFinishedStates.CANCEL, outcome.State);
        }

        private Downloader.DownloaderFinishedEventargs Download(string name, Action<Downloader> subscribe, bool cancel)
        {
            Downloader downloader = new Downloader(new Uri(TestServer.Url + "/" + name), Path.Combine(_folder, name));
            List<Downloader.DownloaderFinishedEventargs> outcomes = new List<Downloader.DownloaderFinishedEventargs>();
            // Outcomes are collected rather than kept as one value, so a duplicate report fails
            // Assert.Single.
            downloader.DownloaderFinished += (sender, e) => { lock (outcomes) outcomes.Add(e); };
            subscribe(downloader);
            downloader.StartDownloadAsync();
            if (cancel)
                downloader.DownloadReady(this, new AsyncCompletedEventArgs(new Exception("User abort"), true, null));
            // Polls every 50 ms for up to 20 seconds until the first outcome arrives.
            DateTime end = DateTime.Now.AddSeconds(20);
            while (DateTime.Now < end && outcomes.Count == 0)
                Thread.Sleep(50);
            // The extra half second gives a late second outcome time to arrive before the count is
            // checked.
            Thread.Sleep(500);
            Assert.Single(outcomes);
            return outcomes[0];
        }
    }
}
