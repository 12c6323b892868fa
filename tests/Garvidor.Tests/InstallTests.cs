/*
 * Runs real installs, repairs and uninstalls through the Wizard helper into throwaway temp
 * folders, then checks the files, the HKCU registry keys and the processes that result. Each test
 * builds a fresh folder under a GUID-named temp parent. Each install test calls
 * Wizard.RemoveInstall in finally, which deletes that parent and the shared registry keys so the
 * next test starts from a first run. Process checks read /proc, call readlink and copy /bin/sleep,
 * so these tests need a Linux-like system. Two tests call SetupForm's static helpers directly to
 * check the retry timing of SafeExtractEntry and which processes KillRunningGarvidorProcesses
 * ends.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using GarvidorSetup;
using Microsoft.Win32;
using Xunit;

namespace Garvidor.Tests
{
    public class InstallTests
    {
        /// <summary>An install folder that does not exist yet, inside a temp folder of its own.</summary>
        static string NewInstallFolder()
        {
            // The leaf folder does not exist yet, so the install has to create it. Its parent,
            // e.g. /tmp/garvidor-<32 hex digits>, is unique per call and is what RemoveInstall
            // deletes.
            return Path.Combine(Path.GetTempPath(), "garvidor-" + Guid.NewGuid().ToString("N"), "Garvidor");
        }

        static void Install(string folder)
        {
            // Disposes the wizard while it sits on the finish page, without clicking that page's
            // button.
            Wizard.Run(() => Wizard.Install(folder).Dispose());
        }

        /// <summary>Ids of the processes whose command line names path.</summary>
        static int[] ProcessesOf(string path)
        {
            // Only /proc entries named entirely with digits are process ids, so entries such as
            // "self" are skipped. Contains matches path anywhere in the NUL-separated argument
            // list, including inside a longer path.
            return Directory.GetDirectories("/proc").Select(Path.GetFileName).Where(name => name.All(char.IsDigit))
                .Where(name =>
                {
                    // A process can exit between listing /proc and reading its cmdline. The
                    // IOException that follows counts as "does not name path".
                    try { return File.ReadAllText("/proc/" + name + "/cmdline").Contains(path); }
                    catch (IOException) { return false; }
                })
                .Select(int.Parse).ToArray();
        }

        static string WorkingFolderOf(int pid)
        {
            // The /proc/<pid>/cwd link points at the process's working folder. readlink prints
            // that target, and Trim drops its trailing newline.
            ProcessStartInfo psi = new ProcessStartInfo("readlink", "/proc/" + pid + "/cwd")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            // ReadToEnd returns only once readlink closes its output, so the process has finished
            // printing.
            using (Process readlink = Process.Start(psi))
                return readlink.StandardOutput.ReadToEnd().Trim();
        }

        [Fact]
        public void AFreshInstallExtractsThePayloadAndRegistersIt()
        {
            string folder = NewInstallFolder();
            try
            {
                Wizard.Run(() =>
                {
                    // The launch checkbox shows on the finish page after an install. After an
                    // uninstall it does not (see the uninstall test).
                    using (Wizard wizard = Wizard.Install(folder))
                        Assert.True(wizard.Shows("chkLaunchApp"));
                });

                string exe = Path.Combine(folder, "Garvidor.exe");
                Assert.True(File.Exists(exe));
                Assert.True(File.Exists(Path.Combine(folder, "Uninstall.exe")));
                // InstallLocation must equal the folder exactly as typed. UninstallString wraps
                // the uninstaller path in quotes so a path with spaces stays one argument.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Wizard.UninstallKey))
                {
                    Assert.Equal(folder, key.GetValue("InstallLocation"));
                    Assert.Equal("\"" + Path.Combine(folder, "Uninstall.exe") + "\"", key.GetValue("UninstallString"));
                }
                // The verb under "*" applies to every file type. Its command is the quoted viewer
                // path followed by a quoted %1, e.g. "/tmp/garvidor-…/Garvidor/Garvidor.exe" "%1".
                using (RegistryKey command = Registry.CurrentUser.OpenSubKey(@"Software\Classes\*\shell\Open with Garvidor\command"))
                    Assert.Equal("\"" + exe + "\" \"%1\"", command.GetValue(""));
            }
            finally
            {
                // Cleaning up in finally also runs after a failed assertion. A leftover uninstall
                // key would send later wizards straight to the action page.
                Wizard.RemoveInstall(folder);
            }
        }

        [Fact]
        public void RepairRestoresAChangedViewer()
        {
            string folder = NewInstallFolder();
            try
            {
                // The first install writes the uninstall key, so in the second run the first Next
                // leads to the action page.
                Install(folder);
                string exe = Path.Combine(folder, "Garvidor.exe");
                byte[] installed = File.ReadAllBytes(exe);
                // Overwriting the viewer with seven bytes of text lets the test tell whether
                // repair wrote it again.
                File.WriteAllText(exe, "changed");

                Wizard.Run(() =>
                {
                    using (Wizard wizard = new Wizard())
                    {
                        // The first Next passes the language page to the action page. After Repair
                        // is picked, three more Next clicks and the wait end on the finish page.
                        wizard.Click("btnNext");
                        wizard.Get<RadioButton>("radioActionRepair").PerformClick();
                        wizard.Click("btnNext");
                        wizard.Click("btnNext");
                        wizard.Click("btnNext");
                        wizard.WaitForFinishPage();
                    }
                });

                // Matching the bytes of the first install shows the payload was extracted again,
                // not left as changed.
                Assert.Equal(installed, File.ReadAllBytes(exe));
            }
            finally
            {
                Wizard.RemoveInstall(folder);
            }
        }

        [Fact]
        public void UninstallFromTheWizardRemovesTheFolderAndKeys()
        {
            string folder = NewInstallFolder();
            // This folder sits beside the install folder in the same temp parent, so
            // RemoveInstall's delete of that parent removes it too.
            string typed = Path.Combine(Path.GetDirectoryName(folder), "Documents");
            try
            {
                Install(folder);
                Directory.CreateDirectory(typed);
                File.WriteAllText(Path.Combine(typed, "notes.txt"), "mine");
                // What the install writes for .yaml on Windows; Mono's registry stops it after .pdf.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Classes\.yaml"))
                    key.SetValue("", "Garvidor.yaml");
                // The uninstall is expected to delete this ProgID key (checked below).
                Registry.CurrentUser.CreateSubKey(@"Software\Classes\Garvidor.yaml").Dispose();

                Wizard.Run(() =>
                {
                    using (Wizard wizard = new Wizard())
                    {
                        wizard.Click("btnNext");
                        // A folder typed on the location page before going back is not the install.
                        wizard.Click("btnNext");
                        // Typing a different path and going back checks that the uninstall still
                        // uses the location recorded in the registry, not the text box.
                        wizard.Get<TextBox>("txtInstallPath").Text = typed;
                        wizard.Click("btnBack");
                        wizard.Get<RadioButton>("radioActionUninstall").PerformClick();
                        // Choosing Uninstall renames the Next button, and clicking it goes
                        // straight to the work step.
                        Assert.Equal("Uninstall", wizard.Get<Button>("btnNext").Text);
                        wizard.Click("btnNext");
                        wizard.WaitForFinishPage();

                        Assert.Equal("Garvidor Has Been Uninstalled", wizard.Get<Label>("lblCompleteTitle").Text);
                        Assert.False(wizard.Shows("chkLaunchApp"));
                    }
                });

                // The install folder is gone while the typed folder keeps its file.
                Assert.False(Directory.Exists(folder));
                Assert.True(File.Exists(Path.Combine(typed, "notes.txt")));
                Assert.Null(Registry.CurrentUser.OpenSubKey(Wizard.UninstallKey));
                Assert.Null(Registry.CurrentUser.OpenSubKey(@"Software\Classes\*\shell\Open with Garvidor"));
                // The .pdf and .yaml keys must still exist, because GetValue on a null key would
                // throw. Only their default values are cleared.
                Assert.Null(Registry.CurrentUser.OpenSubKey(@"Software\Classes\.pdf").GetValue(""));
                Assert.Null(Registry.CurrentUser.OpenSubKey(@"Software\Classes\.yaml").GetValue(""));
                Assert.Null(Registry.CurrentUser.OpenSubKey(@"Software\Classes\Garvidor.yaml"));
            }
            finally
            {
                Wizard.RemoveInstall(folder);
            }
        }

        [Fact]
        public void FinishLaunchesTheViewerOnlyWhenTicked()
        {
            string folder = NewInstallFolder();
            string exe = Path.Combine(folder, "Garvidor.exe");
            try
            {
                Wizard.Run(() =>
                {
                    using (Wizard wizard = Wizard.Install(folder))
                    {
                        // Unticking the box and clicking Next on the finish page closes and
                        // disposes the form.
                        wizard.Get<CheckBox>("chkLaunchApp").Checked = false;
                        wizard.Click("btnNext");
                        Assert.True(wizard.Form.IsDisposed);
                    }
                });
                // The one-second pause gives any viewer that was started by mistake time to show
                // up in /proc before the check for none.
                Thread.Sleep(1000);
                Assert.Empty(ProcessesOf(exe));

                // Run again over the same folder, now with the box ticked as it comes.
                Wizard.Run(() =>
                {
                    using (Wizard wizard = Wizard.Install(folder))
                        wizard.Click("btnNext");
                });
                // Polls up to 50 times at 100 ms, about five seconds, until the viewer appears.
                int[] started = ProcessesOf(exe);
                for (int i = 0; i < 50 && started.Length == 0; i++)
                {
                    Thread.Sleep(100);
                    started = ProcessesOf(exe);
                }
                // Exactly one viewer process may be running: the one the second run started.
                int pid = Assert.Single(started);
                try
                {
                    // The viewer must run with the install folder as its working folder.
                    Assert.Equal(folder, WorkingFolderOf(pid));
                }
                finally
                {
                    // Kills the viewer before RemoveInstall deletes its folder, even when the
                    // assertion fails.
                    Process.GetProcessById(pid).Kill();
                }
            }
            finally
            {
                Wizard.RemoveInstall(folder);
            }
        }

        [Fact]
        public void SafeExtractEntryRethrowsAfterItsTries()
        {
            // This folder exists and holds nothing. Passing it for both path arguments makes the
            // extraction target an existing directory.
            string folder = Path.Combine(Path.GetTempPath(), "garvidor-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    // leaveOpen keeps the MemoryStream usable after the create-mode archive is
                    // disposed, which writes the zip's central directory.
                    using (ZipArchive archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
                    using (StreamWriter writer = new StreamWriter(archive.CreateEntry("Garvidor.exe").Open()))
                        writer.Write("viewer");
                    // Rewinds the stream so the read-mode archive parses it from the start.
                    stream.Position = 0;
                    using (ZipArchive archive = new ZipArchive(stream, ZipArchiveMode.Read))
                    {
                        // The destination is a folder, so no try can write the file.
                        Stopwatch watch = Stopwatch.StartNew();
                        Assert.Throws<UnauthorizedAccessException>(() => SetupForm.SafeExtractEntry(archive.Entries[0], folder, folder));
                        // At least four seconds elapsed shows the helper paused between its tries
                        // instead of failing at once.
                        Assert.True(watch.Elapsed >= TimeSpan.FromSeconds(4), "four pauses between five tries");
                    }
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void KillRunningGarvidorProcessesEndsOnlyGarvidor()
        {
            string folder = Path.Combine(Path.GetTempPath(), "garvidor-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string garvidor = Path.Combine(folder, "Garvidor");
            // A copy of sleep named Garvidor inside the folder acts as a viewer process. A plain
            // /bin/sleep runs alongside as the process that must survive.
            File.Copy("/bin/sleep", garvidor);
            Process viewer = Process.Start(new ProcessStartInfo(garvidor, "60") { UseShellExecute = false });
            Process other = Process.Start(new ProcessStartInfo("/bin/sleep", "60") { UseShellExecute = false });
            try
            {
                SetupForm.KillRunningGarvidorProcesses(folder);

                Assert.True(viewer.WaitForExit(5000));
                // The viewer has to exit within five seconds while the other sleep is still
                // running.
                Assert.False(other.HasExited);
            }
            finally
            {
                // Ends whichever sleeps are left so none outlive the test, then removes the
                // folder.
                if (!viewer.HasExited) viewer.Kill();
                other.Kill();
                Directory.Delete(folder, true);
            }
        }
    }
}
