/*
 * Drives a real SetupForm through the Wizard helper on its shared UI thread. Each test reads the
 * form's private controls by field name and identifies the page by which control sits in the
 * content panel. The tests cover language switching, Next and Back across the first four steps,
 * the default folder for each scope, detection of an existing install from the uninstall key, and
 * the confirmation on Cancel. Most tests expect no Garvidor uninstall key in HKCU, so that the
 * first Next reaches the scope page. The one test that writes the key deletes it in finally.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Garvidor.Tests
{
    public class WizardTests
    {
        [Fact]
        public void ChoosingALanguageTranslatesTheHeaderStepsAndButtons()
        {
            Wizard.Run(() =>
            {
                using (Wizard wizard = new Wizard())
                {
                    ComboBox languages = wizard.Get<ComboBox>("comboLanguage");
                    // IndexOf gives -1 if the item is missing, which clears the selection, and the
                    // text assertions below then fail. Pump handles the messages queued by the
                    // change.
                    languages.SelectedIndex = languages.Items.IndexOf("Deutsch (German)");
                    wizard.Pump();

                    Assert.Equal("Sprache auswählen", wizard.Get<Label>("lblHeaderTitle").Text);
                    Assert.Equal("Wählen Sie den Installationsbereich aus:", wizard.Get<Label>("lblScopePrompt").Text);
                    Assert.Equal("< Zurück", wizard.Get<Button>("btnBack").Text);
                    Assert.Equal("Weiter >", wizard.Get<Button>("btnNext").Text);
                    Assert.Equal("Abbrechen", wizard.Get<Button>("btnCancel").Text);

                    // Index 0 is expected to be English, which the assertions below rely on.
                    languages.SelectedIndex = 0;
                    wizard.Pump();

                    Assert.Equal("Select Setup Language", wizard.Get<Label>("lblHeaderTitle").Text);
                    Assert.Equal("Please select whether Garvidor should be installed for all users or current user:",
                        wizard.Get<Label>("lblScopePrompt").Text);
                    // The English Back and Next labels carry & access-key markers. The German
                    // labels have none.
                    Assert.Equal("< &Back", wizard.Get<Button>("btnBack").Text);
                    Assert.Equal("&Next >", wizard.Get<Button>("btnNext").Text);
                    Assert.Equal("Cancel", wizard.Get<Button>("btnCancel").Text);
                }
            });
        }

        [Fact]
        public void NextAndBackWalkStepsOneToFour()
        {
            Wizard.Run(() =>
            {
                using (Wizard wizard = new Wizard())
                {
                    Assert.False(wizard.Get<Button>("btnBack").Enabled);
                    Assert.True(wizard.Shows("comboLanguage"));

                    wizard.Click("btnNext");
                    Assert.True(wizard.Shows("grpScope"));
                    wizard.Click("btnNext");
                    Assert.True(wizard.Shows("grpLocation"));
                    wizard.Click("btnNext");
                    Assert.True(wizard.Shows("grpTasks"));
                    // On the tasks page the Next button reads "Install", and it turns back into
                    // "&Next >" after Back.
                    Assert.Equal("Install", wizard.Get<Button>("btnNext").Text);

                    wizard.Click("btnBack");
                    Assert.True(wizard.Shows("grpLocation"));
                    Assert.Equal("&Next >", wizard.Get<Button>("btnNext").Text);
                    wizard.Click("btnBack");
                    // Two more Back clicks return from the location page to the language page,
                    // where Back is disabled again.
                    wizard.Click("btnBack");
                    Assert.True(wizard.Shows("comboLanguage"));
                    Assert.False(wizard.Get<Button>("btnBack").Enabled);
                }
            });
        }

        [Fact]
        public void ScopeChoosesTheDefaultFolder()
        {
            Wizard.Run(() =>
            {
                using (Wizard wizard = new Wizard())
                {
                    wizard.Click("btnNext");
                    TextBox path = wizard.Get<TextBox>("txtInstallPath");
                    string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    // The current-user scope is selected by default and points to
                    // LocalApplicationData/Programs/Garvidor.
                    Assert.Equal(Path.Combine(localAppData, "Programs", "Garvidor"), path.Text);

                    // Switching the scope radio rewrites the path to the default for that scope,
                    // and switching back restores the per-user path.
                    wizard.Get<RadioButton>("radioAllUsers").PerformClick();
                    string programFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                    Assert.Equal(Path.Combine(programFiles, "Garvidor"), path.Text);

                    wizard.Get<RadioButton>("radioCurrentUser").PerformClick();
                    Assert.Equal(Path.Combine(localAppData, "Programs", "Garvidor"), path.Text);
                }
            });
        }

        [Fact]
        public void AnInstallLocationInTheUninstallKeyLeadsToTheActionPage()
        {
            string folder = Path.Combine(Path.GetTempPath(), "garvidor-found-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Wizard.UninstallKey))
                    key.SetValue("InstallLocation", folder);
                Wizard.Run(() =>
                {
                    using (Wizard wizard = new Wizard())
                    {
                        wizard.Click("btnNext");
                        Assert.True(wizard.Shows("grpAction"));
                        // The action page shows and the path box holds the location read from the
                        // key.
                        Assert.Equal(folder, wizard.Get<TextBox>("txtInstallPath").Text);
                    }
                });

                // An empty InstallLocation is no install.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Wizard.UninstallKey))
                    key.SetValue("InstallLocation", "");
                Wizard.Run(() =>
                {
                    using (Wizard wizard = new Wizard())
                    {
                        wizard.Click("btnNext");
                        // With an empty InstallLocation, the first Next falls through to the scope
                        // page as on a first run.
                        Assert.True(wizard.Shows("grpScope"));
                    }
                });
            }
            finally
            {
                // Deleting the key in finally keeps later tests on the first-run path.
                Registry.CurrentUser.DeleteSubKeyTree(Wizard.UninstallKey, false);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void CancelAsksFirstAndClosesOnlyOnYes()
        {
            Wizard.Run(() =>
            {
                using (Wizard wizard = new Wizard())
                {
                    wizard.Click("btnNext");

                    // The timer is armed before the click because the message box is modal. The
                    // click does not return until the timer answers it from inside the box's loop.
                    Wizard.AnswerNextMessageBox(DialogResult.No);
                    wizard.Click("btnCancel");
                    Assert.True(wizard.Form.Visible);
                    // After No, the form stays open on step 2, the scope page.
                    Assert.Equal(2, wizard.Step);

                    Wizard.AnswerNextMessageBox(DialogResult.Yes);
                    wizard.Click("btnCancel");
                    // After Yes, the form closes and is disposed.
                    Assert.True(wizard.Form.IsDisposed);
                }
            });
        }
    }
}
