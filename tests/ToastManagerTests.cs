/*
 * Tests how ToastManager queues toast requests in ToastConfiguration.xml and starts the toast
 * program. Each test gets a fresh temporary root and points the ProgramData and ProgramFiles
 * environment variables into it, so KnownPathManager resolves paths there. Dispose deletes the
 * root. Items reads back the queued ToastItem elements. InstallToastProgram places a fake program
 * where ToastManager looks for it, and Run runs shell tools inside the root.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using NotificationPL.Toast;
using VAIOCareToolkit.APIs.Notification;
using Xunit;

namespace NotificationPL.Tests
{
    // ProgramData and ProgramFiles are shared by the whole process: every test that sets them stays in this class.
    public class ToastManagerTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own random root.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly string _configuration;

        public ToastManagerTests()
        {
            Directory.CreateDirectory(_root);
            Environment.SetEnvironmentVariable("ProgramData", Path.Combine(_root, "ProgramData"));
            Environment.SetEnvironmentVariable("ProgramFiles", Path.Combine(_root, "ProgramFiles"));
            // On Linux the backslashes are ordinary characters, so this path names one file
            // directly inside _root rather than nested folders.
            _configuration = Path.Combine(_root, "ProgramData") + @"\Sony Corporation\VAIO Care\ToastManager\ToastConfiguration.xml";
        }

        public void Dispose()
        {
            Directory.Delete(_root, true);
        }

        /// <summary>
        /// The newer request's item comes first, and every item starts unread with the same type
        /// and duration.
        /// </summary>
        [Fact]
        public void DisplayToastQueuesEachRequestNewestFirst()
        {
            ToastManager toastManager = new ToastManager();
            toastManager.DisplayToast("Disk error", "hwhelp", new List<NotificationItemState> { new NotificationItemState { ProblemId = "P1" } });
            toastManager.DisplayToast("Backup done", "-backup");

            Assert.Equal(new[]
            {
                "Backup done|-backup|NOTIFICATION_NORMAL|ToastDurationYHalfSecs|false",
                "Disk error|-hwhelp;P1|NOTIFICATION_NORMAL|ToastDurationYHalfSecs|false"
            }, Items().Select(item => String.Join("|", new[] { "Notification", "Action", "NotificationType", "ToastDuration", "Read" }
                .Select(name => (string)item.Attribute(name)))));
        }

        /// <summary>
        /// A missing leading dash is added. hwhelp and solutioncenter take ";" and only the first
        /// problem id, so "P1 P2" gives "-hwhelp;P1". hwhelp keeps the ";" even with no problems,
        /// while solutioncenter without problems and ViewMessages are not given one.
        /// </summary>
        [Theory]
        [InlineData("-backup", null, "-backup")]
        [InlineData("ViewMessages", null, "ViewMessages")]
        [InlineData("backup", null, "-backup")]
        [InlineData("hwhelp", "P1 P2", "-hwhelp;P1")]
        [InlineData("-solutioncenter", "P3", "-solutioncenter;P3")]
        [InlineData("hwhelp", null, "-hwhelp;")]
        [InlineData("solutioncenter", null, "-solutioncenter")]
        [InlineData("", null, "")]
        public void DisplayToastConvertsTheAction(string action, string problemIds, string expected)
        {
            ToastManager toastManager = new ToastManager();
            if (problemIds == null)
            {
                toastManager.DisplayToast("Notification", action);
            }
            else
            {
                // The ids are split on single spaces, so "P1 P2" becomes two items.
                toastManager.DisplayToast("Notification", action, problemIds.Split(' ').Select(id => new NotificationItemState { ProblemId = id }).ToList());
            }

            Assert.Equal(expected, (string)Assert.Single(Items()).Attribute("Action"));
        }

        [Fact]
        public void AnEmptyNotificationWritesNoFile()
        {
            // No file is written for an empty notification, even when an action is given.
            new ToastManager().DisplayToast(String.Empty, "backup");

            Assert.False(File.Exists(_configuration));
        }

        /// <summary>
        /// An existing file holding only read items, or not XML at all, is replaced, so only the
        /// new item remains.
        /// </summary>
        [Theory]
        [InlineData("<root><ToastItem Notification=\"Old\" Action=\"\" Read=\"true\" /></root>")]
        [InlineData("not XML")]
        public void AFileWithNothingUnreadIsWrittenAfresh(string content)
        {
            // No folder needs creating first, since the file name sits directly in _root.
            File.WriteAllText(_configuration, content);

            new ToastManager().DisplayToast("New", String.Empty);

            Assert.Equal("New", (string)Assert.Single(Items()).Attribute("Notification"));
        }

        [Fact]
        public void DisplayToastStartsTheToastProgramInItsFolder()
        {
            // The script writes its working directory into "ran" relative to where it was started.
            string folder = InstallToastProgram("#!/bin/sh\npwd > ran\n", true);
            string ran = Path.Combine(folder, "ran");

            new ToastManager().DisplayToast("New", String.Empty);

            // The program runs on its own, so this polls up to 100 times at 100 ms, waiting until
            // "ran" has content and not merely exists.
            for (int i = 0; i < 100 && !(File.Exists(ran) && new FileInfo(ran).Length > 0); i++)
            {
                Thread.Sleep(100);
            }
            Assert.Equal(folder, File.ReadAllText(ran).Trim());
        }

        [Fact]
        public void AToastProgramThatCannotStartIsLogged()
        {
            // The file is neither executable nor a real program, so starting it fails.
            InstallToastProgram("not a program", false);
            StringWriter log = new StringWriter();
            TextWriterTraceListener listener = new TextWriterTraceListener(log);
            // TraceLogger writes through Trace, so this listener captures what ToastManager logs.
            Trace.Listeners.Add(listener);
            try
            {
                new ToastManager().DisplayToast("New", String.Empty);
            }
            finally
            {
                // Removing the listener in finally keeps it out of later tests even if
                // DisplayToast throws.
                Trace.Listeners.Remove(listener);
            }

            // Reaching this assertion means the failed start was logged rather than thrown.
            Assert.Contains("ToastManager - Failed to launch display toast application: ", log.ToString());
        }

        private XElement[] Items()
        {
            // Throws if the file is missing, so tests that expect no file check File.Exists
            // instead.
            return XDocument.Parse(File.ReadAllText(_configuration)).Root.Elements("ToastItem").ToArray();
        }

        // ToastManager looks for the program under the literal name "ProgramFiles\Sony\VAIO Care", while Mono starts it
        // from the path with its backslashes turned into folders: the link makes both the same folder.
        private string InstallToastProgram(string content, bool executable)
        {
            // The real nested folder the link points at.
            string folder = Path.Combine(_root, "ProgramFiles", "Sony", "VAIO Care");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "VCDeskTopToast.exe"), content);
            // The target is relative to _root, which Run uses as the working directory. The quotes
            // keep the spaces and backslashes in one argument each.
            Run("ln", @"-s 'ProgramFiles/Sony/VAIO Care' 'ProgramFiles\Sony\VAIO Care'");
            if (executable)
            {
                Run("chmod", "+x 'ProgramFiles/Sony/VAIO Care/VCDeskTopToast.exe'");
            }
            return folder;
        }

        private void Run(string program, string arguments)
        {
            // A nonzero exit code fails the test at once, so a failed setup step is not mistaken
            // for a ToastManager failure.
            using (Process process = Process.Start(new ProcessStartInfo(program, arguments) { WorkingDirectory = _root, UseShellExecute = false }))
            {
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
            }
        }
    }
}
