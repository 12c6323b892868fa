/*
 * Uninstalls the Garvidor viewer after a yes/no confirmation. Main first stops running Garvidor
 * and omnireader processes so their files are not held open. DeepClean then gathers candidate
 * install folders and removes shortcuts, shell verbs, per-extension associations, and uninstall
 * and default-app registrations. It tells the shell that associations changed and deletes the
 * gathered folders. The folder this program runs from is not deleted in-process; Main starts a
 * hidden cmd command that waits two seconds and removes it after this process has exited. Nearly
 * every step catches its own exceptions, so one failed removal does not stop the rest.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ObneVel
{
    /// <summary>
    /// Holds the entry point and the helpers it calls in order: process shutdown first, then
    /// registry and file cleanup.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Shell notification import; DeepClean calls it once, after all registry changes, so
        /// Explorer refreshes its cached file associations.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern void SHChangeNotify(uint wEventId, uint uFlags, IntPtr dwItem1, IntPtr dwItem2);

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Any answer other than Yes, including closing the box, returns before anything is
            // touched.
            DialogResult result = MessageBox.Show(
                "Are you sure you want to completely remove Garvidor Document & File Viewer and all of its components from your computer?",
                "Uninstall Garvidor",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question
            );

            if (result != DialogResult.Yes)
                return;

            try
            {
                // The folder holding this executable; it is both passed to DeepClean and removed
                // last by the cmd command.
                string baseDir = AppDomain.CurrentDomain.BaseDirectory;

                // Processes go first so that their open files do not block the folder deletions in
                // DeepClean.
                KillRunningGarvidorProcesses(baseDir);
                DeepClean(baseDir);

                MessageBox.Show(
                    "Garvidor has been successfully uninstalled from your computer.",
                    "ObneVel",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information
                );

                ProcessStartInfo psi = new ProcessStartInfo();
                psi.FileName = "cmd.exe";
                // cmd waits two seconds, long enough for Main to return and this process to end,
                // then removes the folder tree quietly. BaseDirectory normally ends in a
                // backslash, which is trimmed so the quoted path ends in the folder name, e.g.
                // C:\Apps\Garvidor\ becomes "C:\Apps\Garvidor".
                psi.Arguments = "/c timeout /t 2 /nobreak > NUL & rmdir /s /q \"" + baseDir.TrimEnd('\\') + "\"";
                psi.WindowStyle = ProcessWindowStyle.Hidden;
                psi.CreateNoWindow = true;
                Process.Start(psi);
            }
            catch (Exception ex)
            {
                // Reached by failures not caught inside the helpers, for example from
                // Process.Start; whatever ran before the failure stays done and the delayed folder
                // removal does not start.
                MessageBox.Show(
                    "Uninstall error: " + ex.Message,
                    "ObneVel Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error
                );
            }
        }

        /// <summary>
        /// Matches processes by name only, ignoring case, and skips its own process ID so the
        /// uninstaller never ends itself.
        /// </summary>
        static void KillRunningGarvidorProcesses(string targetDir)
        {
            int currentPid = Process.GetCurrentProcess().Id;

            try
            {
                Process[] procs = Process.GetProcesses();
                foreach (Process proc in procs)
                {
                    // Reading details of a process that has exited or is protected can throw; this
                    // catch keeps the loop going to the next process.
                    try
                    {
                        if (proc.Id == currentPid)
                            continue;

                        string name = proc.ProcessName;
                        if (name.Equals("Garvidor", StringComparison.OrdinalIgnoreCase) ||
                            name.Equals("omnireader", StringComparison.OrdinalIgnoreCase))
                        {
                            // A normal close is tried first, but Kill follows whether or not the
                            // window closed; any exception from Kill, for example when the process
                            // has already ended, is swallowed.
                            try { proc.CloseMainWindow(); }
                            catch { }
                            try
                            {
                                proc.Kill();
                                // Waits at most 1.5 seconds per process so files can be released
                                // before deletion without hanging on a stuck process.
                                proc.WaitForExit(1500);
                            }
                            catch { }
                        }
                    }
                    catch { }
                }
            }
            catch { }
        }

        /// <summary>
        /// extraLocation is added to the candidate folders but never deleted here, since the loop
        /// at the end skips it; Main passes its own running folder, which is still in use.
        /// </summary>
        public static void DeepClean(string extraLocation)
        {
            List<string> knownRoots = new List<string>();

            if (!string.IsNullOrEmpty(extraLocation))
                knownRoots.Add(extraLocation);

            try
            {
                // InstallLocation is read before the uninstall keys are removed further down;
                // reversing that order would lose these paths.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\Garvidor"))
                {
                    if (key != null)
                    {
                        object val = key.GetValue("InstallLocation");
                        // Values are turned into text and empty ones skipped; a path that repeats
                        // another candidate is harmless because the deletion loop checks existence
                        // first.
                        if (val != null && !string.IsNullOrEmpty(val.ToString()))
                            knownRoots.Add(val.ToString());
                    }
                }
            }
            catch { }

            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\Garvidor"))
                {
                    if (key != null)
                    {
                        object val = key.GetValue("InstallLocation");
                        if (val != null && !string.IsNullOrEmpty(val.ToString()))
                            knownRoots.Add(val.ToString());
                    }
                }
            }
            catch { }

            string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            knownRoots.Add(Path.Combine(localAppData, "Programs", "Garvidor"));

            string programFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            knownRoots.Add(Path.Combine(programFiles, "Garvidor"));

            // Shortcuts are removed before the registry work; this step does not depend on any
            // collected folder.
            RemoveShortcutCandidates();

            // Delete explicit handler references (HKCU / HKLM)
            try { Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\*\shell\Open with Garvidor", false); } catch { }
            try { Registry.LocalMachine.DeleteSubKeyTree(@"Software\Classes\*\shell\Open with Garvidor", false); } catch { }
            try { Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\Directory\shell\Open with Garvidor", false); } catch { }
            try { Registry.LocalMachine.DeleteSubKeyTree(@"Software\Classes\Directory\shell\Open with Garvidor", false); } catch { }
            try { Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\Applications\Garvidor.exe", false); } catch { }
            try { Registry.LocalMachine.DeleteSubKeyTree(@"Software\Classes\Applications\Garvidor.exe", false); } catch { }

            // Extensions whose per-user and machine associations are cleaned; an extension not
            // listed here keeps any Garvidor entries.
            string[] exts = new string[]
            {
                ".pdf", ".docx", ".doc", ".xlsx", ".xls", ".csv", ".tsv", ".png", ".jpg", ".jpeg", ".gif", ".webp", ".bmp", ".svg", ".ico", ".avif",
                ".mp4", ".webm", ".mkv", ".avi", ".mov", ".mpeg", ".mpg", ".m2v", ".m4v", ".wmv", ".asf", ".flv", ".3gp",
                ".mp3", ".wav", ".ogg", ".m4a", ".flac", ".txt", ".md", ".json", ".js", ".py", ".html", ".css",
                ".htm", ".xhtml", ".markdown", ".log", ".jsx", ".ts", ".tsx", ".java", ".cpp", ".c", ".xml", ".yaml", ".yml"
            };

            // Clear ProgIDs, default classes that name them, OpenWithProgids and OpenWithList per
            // extension
            foreach (string ext in exts)
            {
                // The ProgID is the prefix plus the extension, for example ".pdf" gives
                // "Garvidor.pdf".
                string progId = "Garvidor" + ext;
                try { Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\" + progId, false); } catch { }
                try { Registry.LocalMachine.DeleteSubKeyTree(@"Software\Classes\" + progId, false); } catch { }
                try
                {
                    // Only a default class that still names the Garvidor ProgID is cleared.
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Classes\" + ext, true))
                    {
                        // A missing or non-string default value makes the cast yield null, so the
                        // comparison is false and nothing is deleted.
                        if (key != null && progId.Equals(key.GetValue("") as string))
                            key.DeleteValue("", false);
                    }
                }
                catch { }

                try
                {
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\" + ext + @"\OpenWithProgids", true))
                    {
                        if (key != null)
                        {
                            // Both the ProgID and the bare executable name may appear as value
                            // names under OpenWithProgids; each is removed, and missing values are
                            // ignored.
                            try { key.DeleteValue(progId, false); } catch { }
                            try { key.DeleteValue("Garvidor.exe", false); } catch { }
                        }
                    }
                }
                catch { }

                try
                {
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\" + ext + @"\OpenWithList", true))
                    {
                        if (key != null)
                        {
                            // OpenWithList stores executable names as value data under arbitrary
                            // value names, so each value is read and matched by its data, ignoring
                            // case, rather than deleted by name.
                            string[] names = key.GetValueNames();
                            foreach (string name in names)
                            {
                                object val = key.GetValue(name);
                                if (val != null && val.ToString().Equals("Garvidor.exe", StringComparison.OrdinalIgnoreCase))
                                {
                                    try { key.DeleteValue(name, false); } catch { }
                                }
                            }
                        }
                    }
                }
                catch { }
            }

            // Delete uninstall keys
            try { Registry.CurrentUser.DeleteSubKeyTree(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\Garvidor", false); } catch { }
            // Removing these keys takes the program off the installed-programs list; their
            // InstallLocation was already read at the start of this method.
            try { Registry.LocalMachine.DeleteSubKeyTree(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\Garvidor", false); } catch { }

            // Delete Default Apps keys
            try { Registry.CurrentUser.DeleteSubKeyTree(@"Software\Clients\StartMenuInternet\Garvidor", false); } catch { }
            try { Registry.LocalMachine.DeleteSubKeyTree(@"Software\Clients\StartMenuInternet\Garvidor", false); } catch { }

            // Delete RegisteredApplications value
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\RegisteredApplications", true))
                {
                    if (key != null)
                        key.DeleteValue("Garvidor", false);
                }
            }
            catch { }
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\RegisteredApplications", true))
                {
                    if (key != null)
                        key.DeleteValue("Garvidor", false);
                }
            }
            catch { }

            // Delete HTML Protocol handler
            try { Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\GarvidorHTML", false); } catch { }
            try { Registry.LocalMachine.DeleteSubKeyTree(@"Software\Classes\GarvidorHTML", false); } catch { }
            try
            {
                // Only the per-user http and https lists are cleaned of the GarvidorHTML ProgID.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Classes\http\OpenWithProgids", true))
                {
                    if (key != null)
                        key.DeleteValue("GarvidorHTML", false);
                }
            }
            catch { }
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Classes\https\OpenWithProgids", true))
                {
                    if (key != null)
                        key.DeleteValue("GarvidorHTML", false);
                }
            }
            catch { }

            // Notify shell
            SHChangeNotify(0x08000000, 0x0000, IntPtr.Zero, IntPtr.Zero);

            // Delete known install folders
            foreach (string dir in knownRoots)
            {
                try
                {
                    if (Directory.Exists(dir))
                    {
                        // Paths equal to extraLocation, ignoring case, are skipped; for Main that
                        // folder holds the running executable and is removed by the delayed cmd
                        // command instead.
                        if (!dir.Equals(extraLocation, StringComparison.OrdinalIgnoreCase))
                        {
                            // Recursive delete; if a file is locked it throws partway, and the
                            // catch moves on to the next candidate folder.
                            Directory.Delete(dir, true);
                        }
                    }
                }
                catch { }
            }
        }

        static void RemoveShortcutCandidates()
        {
            // Per-user and all-users desktop and Start Menu folders, searched for Garvidor
            // shortcuts and shortcut folders.
            Environment.SpecialFolder[] specialFolders = new Environment.SpecialFolder[]
            {
                Environment.SpecialFolder.Desktop,
                Environment.SpecialFolder.CommonDesktopDirectory,
                Environment.SpecialFolder.Programs,
                Environment.SpecialFolder.CommonPrograms,
                Environment.SpecialFolder.StartMenu,
                Environment.SpecialFolder.CommonStartMenu
            };

            foreach (Environment.SpecialFolder sf in specialFolders)
            {
                try
                {
                    string baseDir = Environment.GetFolderPath(sf);
                    // GetFolderPath returns an empty string for a special folder that does not
                    // exist on this system, and that folder is skipped.
                    if (string.IsNullOrEmpty(baseDir))
                        continue;

                    string lnk = Path.Combine(baseDir, "Garvidor.lnk");
                    if (File.Exists(lnk))
                        File.Delete(lnk);

                    // The Programs subpath matters under StartMenu and CommonStartMenu, where
                    // shortcuts sit one level down; under the other folders it is simply checked
                    // and not found.
                    string lnkProg = Path.Combine(baseDir, "Programs", "Garvidor.lnk");
                    if (File.Exists(lnkProg))
                        File.Delete(lnkProg);

                    string dir = Path.Combine(baseDir, "Garvidor");
                    if (Directory.Exists(dir))
                    {
                        // Folder deletes have their own catch, so a failure here still lets the
                        // Programs variant below run.
                        try { Directory.Delete(dir, true); }
                        catch { }
                    }

                    string dirProg = Path.Combine(baseDir, "Programs", "Garvidor");
                    if (Directory.Exists(dirProg))
                    {
                        try { Directory.Delete(dirProg, true); }
                        catch { }
                    }
                }
                catch { }
            }
        }
    }
}
