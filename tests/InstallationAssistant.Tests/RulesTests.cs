/*
 * Covers the small parsing and file rules behind the assistant: caption TextInfo values with their
 * fallbacks, URL file names, picking a unique empty directory, and zip unpacking. The unpack tests
 * use a helper that builds an archive and then waits for IonicZipper's asynchronous finish event.
 * Unpacking checks both the progress reports and the refusal of an entry that leads out of the
 * destination.
 */
using InstallationAssistant.Information;
using InstallationAssistant.Steps.Unpack;
using InstallationAssistant.Tool;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Threading;
using Xunit;

namespace InstallationAssistant.Tests
{
    public class RulesTests : TempFolderTests
    {
        [Fact]
        public void CaptionTextInfoParsesKeywordsNumbersAndKeepsDefaultsForBadValues()
        {
            // Alignment keywords are accepted regardless of case ("RIGHT"), and the colour is
            // parsed from a #RRGGBB string.
            AssistantInfo.TextInfo named = new AssistantInfo.TextInfo("a", "RIGHT", "Bottom", "18", "#FF0000");
            Assert.Equal((int)AssistantInfo.TextInfo.TextHorizontalAlign.Right, named.X);
            Assert.Equal((int)AssistantInfo.TextInfo.TextVerticalAlign.Bottom, named.Y);
            Assert.Equal(18, named.FontSize);
            Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), named.Color.ToArgb());

            // Plain numbers become pixel positions, and a colour can be given by its known name.
            AssistantInfo.TextInfo numbers = new AssistantInfo.TextInfo("b", "12", "34", "", "Blue");
            Assert.Equal(12, numbers.X);
            Assert.Equal(34, numbers.Y);
            Assert.Equal(Color.Blue.ToArgb(), numbers.Color.ToArgb());

            // Each unreadable value keeps its default: Center, Top, font size 20 and black.
            AssistantInfo.TextInfo bad = new AssistantInfo.TextInfo("c", "", "up", "big", "#nothex");
            Assert.Equal((int)AssistantInfo.TextInfo.TextHorizontalAlign.Center, bad.X);
            Assert.Equal((int)AssistantInfo.TextInfo.TextVerticalAlign.Top, bad.Y);
            Assert.Equal(20, bad.FontSize);
            Assert.Equal(Color.Black.ToArgb(), bad.Color.ToArgb());
            Assert.Equal(Color.Black.ToArgb(), new AssistantInfo.TextInfo("d", "", "", "", "").Color.ToArgb());
        }

        [Fact]
        public void UrlFileNameIsTheLastSegment()
        {
            // Backslash paths are split as well. A trailing separator, or no separator at all,
            // gives an empty string rather than the whole input.
            Assert.Equal("setup.zip", FileEx.GetUrlFileName("http://localhost/a/setup.zip"));
            Assert.Equal("b.txt", FileEx.GetUrlFileName(@"C:\a\b.txt"));
            Assert.Equal("", FileEx.GetUrlFileName("http://localhost/a/"));
            Assert.Equal("", FileEx.GetUrlFileName("setup.zip"));
        }

        [Fact]
        public void UniqueEmptyDirectoryDeletesTheOldOneOrPicksAFreeSuffix()
        {
            // X holds a subfolder, so it is not empty, and X_1 already exists. Without deleting,
            // the first free name is X_2, which shows that an existing X_1 is skipped even though
            // it is empty.
            string path = Path.Combine(_folder, "X");
            Directory.CreateDirectory(Path.Combine(path, "old"));
            Directory.CreateDirectory(path + "_1");

            Assert.Equal(path + "_2", DirectoryEx.GetUniqueEmptyDirectory(path, false));
            // With delete set to true, X itself is returned after its old contents are removed.
            // Directory.Exists afterwards shows that the method does not create the folder.
            Assert.Equal(path, DirectoryEx.GetUniqueEmptyDirectory(path, true));
            Assert.False(Directory.Exists(path));
        }

        [Fact]
        public void ArchiveUnpacksWithProgressAndAnEntryOutsideTheDestinationFails()
        {
            List<int> progress = new List<int>();
            // With two entries, the reported percentages must include 50 and 100.
            string destination = Unpack(new[] { "setup.exe", "data/lp.lng" }, progress, out IonicZipper.UnpackingFinishedStates state);
            Assert.Equal(IonicZipper.UnpackingFinishedStates.OK, state);
            Assert.True(File.Exists(Path.Combine(destination, "setup.exe")));
            Assert.True(File.Exists(Path.Combine(destination, "data", "lp.lng")));
            Assert.Contains(50, progress);
            Assert.Contains(100, progress);

            // "../evil.txt" would resolve to _folder\evil.txt from the destination. Unpacking must
            // end in ERROR and write nothing there.
            Unpack(new[] { "../evil.txt" }, new List<int>(), out state);
            Assert.Equal(IonicZipper.UnpackingFinishedStates.ERROR, state);
            Assert.False(File.Exists(Path.Combine(_folder, "evil.txt")));
        }

        private string Unpack(string[] entries, List<int> progress, out IonicZipper.UnpackingFinishedStates state)
        {
            string zip = Path.Combine(_folder, "package.zip");
            // The helper is called more than once per test, so the previous archive is removed
            // first.
            File.Delete(zip);
            // The archive is disposed before unpacking begins, so the zip file is complete on
            // disk. Each entry's content is simply its own name.
            using (ZipArchive archive = new ZipArchive(File.Create(zip), ZipArchiveMode.Create))
                foreach (string entry in entries)
                    using (StreamWriter writer = new StreamWriter(archive.CreateEntry(entry).Open()))
                        writer.Write(entry);

            IonicZipper zipper = new IonicZipper();
            ManualResetEvent finished = new ManualResetEvent(false);
            // This value stays CANCEL only if no finish event arrives, and the timed wait below
            // already fails in that case.
            IonicZipper.UnpackingFinishedStates result = IonicZipper.UnpackingFinishedStates.CANCEL;
            zipper.UnpackingStep += (sender, e) => { lock (progress) progress.Add(e.Percentage); };
            zipper.UnpackingFinished += (sender, e) => { result = e.State; finished.Set(); };
            // UnpackingFile returns the destination at once while the work goes on in the
            // background. The returned path is used, not the requested one.
            string destination = zipper.UnpackingFile(zip, Path.Combine(_folder, "unpacked"));
            Assert.True(finished.WaitOne(TimeSpan.FromSeconds(20)));
            state = result;
            return destination;
        }
    }
}
