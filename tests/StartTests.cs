/*
 * Two startup tests: one starts the app in-process on a new folder, checks that the main window
 * title carries the version and that DSRTree/Download was created, then stops it cleanly; the
 * other runs BelvoRia.exe under mono with an unusable display and expects a failing exit that
 * reports the display error.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace BelvoRia.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainOpensTheMainWindowOnANewFolderAndCloses()
        {
            App.Start(newFolder: true);
            string title = App.Run(() => GUIPublic.frameWork.Text);
            Assert.Contains(GUIPublic.AppVersion, title);
            Assert.True(Directory.Exists(Path.Combine(App.Dir, "DSRTree", "Download")));
            App.Stop();
            Assert.False(App.Running);
            Assert.Null(App.MainError);
        }

        [Fact]
        public void AStartThatCannotOpenTheDisplayEndsWithThatError()
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BelvoRia.exe"))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            // Points the process at display :4999 so that opening the display fails.
            start.EnvironmentVariables["DISPLAY"] = ":4999";
            using (Process p = Process.Start(start))
            {
                bool ended = p.WaitForExit(30000);
                // After 30 seconds a hung process is killed so it does not outlive the test.
                if (!ended) p.Kill();
                Assert.True(ended);
                // Both streams are joined because the message may be written to either one.
                string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                Assert.NotEqual(0, p.ExitCode);
                Assert.Contains("Could not open display", output);
                Assert.DoesNotContain("NullReferenceException", output);
            }
        }
    }
}
