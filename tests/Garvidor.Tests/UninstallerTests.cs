/*
 * Seeds the current user's registry and desktop with a mix of Garvidor's entries and another
 * program's, calls ObneVel.Program.DeepClean with a folder, and checks what goes and what stays.
 * The folder recorded as InstallLocation must be deleted, while the folder passed in must be kept.
 * Garvidor's uninstall key, ProgIDs, .yaml association, OpenWithList value and
 * RegisteredApplications value must go, along with the desktop shortcut. The other program's .pdf
 * association and OpenWithList value must stay. The finally block removes what the test made and
 * restores the Desktop folder and RegisteredApplications key only when this test created them.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace Garvidor.Tests
{
    public class UninstallerTests
    {
        /// <summary>
        /// OpenWithList values name programs. The test adds one naming Garvidor.exe and one naming
        /// another program.
        /// </summary>
        const string OpenWithList = @"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\.pdf\OpenWithList";

        [Fact]
        public void DeepCleanRemovesGarvidorsEntriesAndKeepsTheRest()
        {
            string root = Path.Combine(Path.GetTempPath(), "garvidor-" + Guid.NewGuid().ToString("N"));
            // Two separate folders let the test tell the recorded install folder, which must go,
            // from the folder handed to DeepClean, which must stay.
            string installed = Path.Combine(root, "installed");
            string running = Path.Combine(root, "running");
            Directory.CreateDirectory(installed);
            Directory.CreateDirectory(running);
            string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            // Records whether the Desktop folder existed, so the finally block deletes it only if
            // this test made it.
            bool madeDesktop = !Directory.Exists(desktop);
            Directory.CreateDirectory(desktop);
            string shortcut = Path.Combine(desktop, "Garvidor.lnk");
            File.WriteAllText(shortcut, "");
            // Records whether the key existed, so the finally block removes it only if this test
            // created it.
            bool hadRegisteredApplications = Registry.CurrentUser.OpenSubKey(@"Software\RegisteredApplications") != null;

            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Wizard.UninstallKey))
                key.SetValue("InstallLocation", installed);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Classes\Garvidor.pdf"))
                key.SetValue("", "Garvidor PDF Document");
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Classes\.pdf"))
                key.SetValue("", "Other.pdf");
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Classes\.yaml"))
                key.SetValue("", "Garvidor.yaml");
            Registry.CurrentUser.CreateSubKey(@"Software\Classes\Garvidor.yaml").Dispose();
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(OpenWithList))
            {
                key.SetValue("a", "Garvidor.exe");
                key.SetValue("b", "Other.exe");
            }
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\RegisteredApplications"))
                key.SetValue("Garvidor", @"Software\Clients\StartMenuInternet\Garvidor\Capabilities");
            try
            {
                // The folder passed here is the one that must remain after the clean-up.
                ObneVel.Program.DeepClean(running);

                Assert.False(Directory.Exists(installed));
                Assert.True(Directory.Exists(running));
                Assert.False(File.Exists(shortcut));
                Assert.Null(Registry.CurrentUser.OpenSubKey(Wizard.UninstallKey));
                Assert.Null(Registry.CurrentUser.OpenSubKey(@"Software\Classes\Garvidor.pdf"));
                Assert.Null(Registry.CurrentUser.OpenSubKey(@"Software\Classes\Garvidor.yaml"));
                Assert.Null(Registry.CurrentUser.OpenSubKey(@"Software\Classes\.yaml").GetValue(""));
                Assert.Equal("Other.pdf", Registry.CurrentUser.OpenSubKey(@"Software\Classes\.pdf").GetValue(""));
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(OpenWithList))
                {
                    Assert.Null(key.GetValue("a"));
                    Assert.Equal("Other.exe", key.GetValue("b"));
                }
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\RegisteredApplications"))
                    Assert.Null(key.GetValue("Garvidor"));
            }
            finally
            {
                // RemoveInstall runs DeepClean again and deletes the root around both folders.
                Wizard.RemoveInstall(installed);
                if (!hadRegisteredApplications)
                    Registry.CurrentUser.DeleteSubKeyTree(@"Software\RegisteredApplications", false);
                if (madeDesktop) Directory.Delete(desktop, true);
            }
        }
    }
}
