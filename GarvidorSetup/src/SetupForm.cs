using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.IO.Compression;
using Microsoft.Win32;

namespace GarvidorSetup
{
    /// <summary>
    /// The whole wizard lives in this one form. Page number, language and detection results are
    /// plain fields shared by the UI handlers and by the worker thread started on page 5.
    /// </summary>
    public class SetupForm : Form
    {
        /// <summary>
        /// Current page, 1 to 6: 1 language, 2 action or scope, 3 destination, 4 tasks, 5 work in
        /// progress, 6 finish. Only ShowStep assigns it. The Back, Next and Cancel handlers, the
        /// uninstall radio handler and UpdateStepHeaderTitle read it to decide what to do.
        /// </summary>
        private int currentStep = 1;
        /// <summary>
        /// Set once by CheckExistingInstallation before any control exists. When true, page 2
        /// offers update, repair or uninstall instead of the scope choice, and UpdateDefaultPath
        /// pins the destination to the detected folder.
        /// </summary>
        private bool isExistingInstall = false;
        /// <summary>
        /// Folder of the detected install, or null when none was found. It becomes the default
        /// destination and is the folder PerformUninstallation removes.
        /// </summary>
        private string existingInstallLocation = null;
        /// <summary>
        /// Icon taken from the running setup executable. It stays null if extraction throws, and
        /// the form and header then keep their default look.
        /// </summary>
        private Icon appIcon = null;

        // Header panel
        private Panel headerPanel;
        /// <summary>
        /// Bold page title in the header. UpdateStepHeaderTitle rewrites it, together with the
        /// subtitle below it, on every page change.
        /// </summary>
        private Label lblHeaderTitle;
        private Label lblHeaderSubtitle;
        /// <summary>
        /// Shows appIcon at 36 by 36 pixels in the header's right corner. It stays empty when no
        /// icon was extracted.
        /// </summary>
        private PictureBox picHeaderIcon;

        // Navigation panel
        private Panel navPanel;
        private Button btnBack;
        /// <summary>
        /// Its caption depends on page and choice: Next on most pages, Uninstall on page 2 when
        /// that radio is checked, Install on page 4 and Finish on page 6.
        /// </summary>
        private Button btnNext;
        /// <summary>
        /// On pages 1 to 4 a click asks for confirmation before closing. ShowStep disables the
        /// button on pages 5 and 6.
        /// </summary>
        private Button btnCancel;

        // Content panel
        private Panel contentPanel;

        // Language selection (Step 1)
        private Label lblLangPrompt;
        /// <summary>
        /// A drop-down list whose item order must match the codes array in its SelectedIndexChanged
        /// handler, because the handler maps list position to language code.
        /// </summary>
        private ComboBox comboLanguage;
        private Label lblLangHint;
        /// <summary>
        /// Two-letter language code read by SetLanguage, GetBtnText and UpdateStepHeaderTitle. Any
        /// code without a branch of its own, including "en", selects the English text.
        /// </summary>
        private string currentLang = "en";

        // Existing installation control (Step 2)
        private Label lblExistingPrompt;
        /// <summary>
        /// Added to page 2 only when an existing install was found; otherwise the scope group takes
        /// its place.
        /// </summary>
        private GroupBox grpAction;
        private RadioButton radioActionUpdate;
        private RadioButton radioActionRepair;
        /// <summary>
        /// Its Checked state switches page 2's button caption, the jump from page 2 straight to
        /// page 5, the work done in PerformInstallation and the content of the finish page between
        /// uninstall and install.
        /// </summary>
        private RadioButton radioActionUninstall;

        // Install scope (Step 2)
        private Label lblScopePrompt;
        private GroupBox grpScope;
        /// <summary>
        /// Default scope. Switching between the two scope radios recomputes the destination through
        /// UpdateDefaultPath, unless a detected install fixes it.
        /// </summary>
        private RadioButton radioCurrentUser;
        private RadioButton radioAllUsers;

        // Location (Step 3)
        private Label lblLocationPrompt;
        private Label lblLocationSubPrompt;
        private GroupBox grpLocation;
        /// <summary>
        /// Holds the destination folder. The user may edit it freely. PerformInstallation reads it
        /// once when the work starts, and HandleNext reads it again on page 6 to find the
        /// executable to launch.
        /// </summary>
        private TextBox txtInstallPath;
        private Button btnBrowse;
        private Label lblSpaceReq;

        // Tasks (Step 4)
        private Label lblTasksPrompt;
        /// <summary>
        /// The four task boxes below all start checked. The worker reads them when an install or
        /// repair runs.
        /// </summary>
        private GroupBox grpTasks;
        private CheckBox chkDesktopShortcut;
        private CheckBox chkStartMenuShortcut;
        private CheckBox chkContextMenu;
        private CheckBox chkFileAssociations;

        // Status / Install (Step 5)
        private Label lblStatus;
        /// <summary>
        /// Marquee style keeps the bar animating without a percentage; no code sets its value.
        /// </summary>
        private ProgressBar progressBar;
        /// <summary>
        /// Updated from the worker thread through Invoke, with the name of each zip entry as it is
        /// processed.
        /// </summary>
        private Label lblDetailStatus;

        // Finish (Step 6)
        private Label lblCompleteTitle;
        private Label lblCompleteDesc;
        /// <summary>
        /// Added to the finish page only after an install or repair. HandleNext launches the app
        /// when it is ticked.
        /// </summary>
        private CheckBox chkLaunchApp;



        /// <summary>
        /// Sets the fixed dialog frame, detects a prior install, builds every control, applies
        /// English text and opens page 1. The order of these calls matters, as noted below.
        /// </summary>
        public SetupForm()
        {
            this.Text = "Garvidor Setup Wizard";
            // 500 by 360 is exactly the three stacked panels: header 60, content 255 and
            // navigation 45 pixels high, each 500 wide.
            this.ClientSize = new Size(500, 360);
            this.StartPosition = FormStartPosition.CenterScreen;
            // A fixed border with no maximize box keeps the client area at the size that the
            // absolute control positions assume.
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = true;
            this.BackColor = SystemColors.Control;
            this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);

            try
            {
                // ExtractAssociatedIcon can throw for a path it cannot read. The empty catch below
                // then leaves appIcon null and the form keeps its default icon.
                appIcon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
                if (appIcon != null) this.Icon = appIcon;
            }
            catch { }

            // Must run before BuildUI. InitStepControls calls UpdateDefaultPath, which reads
            // isExistingInstall and existingInstallLocation to fill the destination box.
            CheckExistingInstallation();
            BuildUI();
            // SetLanguage ends with ShowStep(currentStep), and currentStep is 1 here, so page 1 is
            // already laid out once before the next line shows it again.
            SetLanguage("en");
            ShowStep(1);
        }

        /// <summary>
        /// Looks for a prior install in a fixed order: the per-user uninstall key, then the
        /// machine-wide one, then Garvidor.exe under the default per-user folder. The first hit sets
        /// both fields and stops the search. A missing or empty InstallLocation value counts as no
        /// hit. Any exception leaves whatever was found up to that point.
        /// </summary>
        private void CheckExistingInstallation()
        {
            try
            {
                // 1. Check Current User Registry
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\Garvidor"))
                {
                    if (key != null)
                    {
                        object loc = key.GetValue("InstallLocation");
                        // GetValue returns null when the value is missing. A value of another
                        // registry type is still accepted through its ToString form.
                        if (loc != null && !string.IsNullOrEmpty(loc.ToString()))
                        {
                            isExistingInstall = true;
                            // The string is kept exactly as stored, without checking that the
                            // folder exists. It becomes the default destination and the uninstall
                            // target.
                            existingInstallLocation = loc.ToString();
                        }
                    }
                }

                // 2. Check Local Machine Registry (All Users)
                if (!isExistingInstall)
                {
                    // Same key name under HKEY_LOCAL_MACHINE. It is opened read-only and consulted
                    // only when the per-user key gave nothing.
                    using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\Garvidor"))
                    {
                        if (key != null)
                        {
                            object loc = key.GetValue("InstallLocation");
                            if (loc != null && !string.IsNullOrEmpty(loc.ToString()))
                            {
                                isExistingInstall = true;
                                existingInstallLocation = loc.ToString();
                            }
                        }
                    }
                }

                // 3. Fallback: Check default Local AppData installation path directly
                if (!isExistingInstall)
                {
                    string localApp = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    string fallbackGarvidor = Path.Combine(localApp, "Programs", "Garvidor", "Garvidor.exe");
                    // Only the executable's presence is tested, so a leftover folder without
                    // Garvidor.exe does not count as an install.
                    if (File.Exists(fallbackGarvidor))
                    {
                        isExistingInstall = true;
                        // Stores the folder rather than the executable path, so it has the same
                        // form as an InstallLocation value read from the registry.
                        existingInstallLocation = Path.Combine(localApp, "Programs", "Garvidor");
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Creates the three stacked panels: header at y 0 to 60, navigation at y 315 to 360 and
        /// content at y 60 to 315. It then builds the content controls for all pages. The panels
        /// never move or resize after this.
        /// </summary>
        private void BuildUI()
        {
            // Header
            headerPanel = new Panel
            {
                Location = new Point(0, 0),
                Size = new Size(500, 60),
                BackColor = Color.White
            };
            headerPanel.Paint += (s, e) =>
            {
                // Draws a light grey one-pixel rule on the header's last row, y 59 of its 60
                // pixels, as the separator above the content.
                using (Pen pen = new Pen(Color.FromArgb(210, 210, 210))) e.Graphics.DrawLine(pen, 0, 59, 500, 59);
            };

            lblHeaderTitle = new Label
            {
                Location = new Point(18, 10),
                AutoSize = true,
                Font = new Font("Segoe UI", 9.75F, FontStyle.Bold),
                ForeColor = Color.Black
            };
            // The subtitle starts at x 35 against the title's x 18, giving an indented second
            // line.
            lblHeaderSubtitle = new Label
            {
                Location = new Point(35, 32),
                AutoSize = true,
                Font = new Font("Segoe UI", 8.25F, FontStyle.Regular),
                ForeColor = Color.FromArgb(64, 64, 64)
            };
            // Placed at x 448, so its 36-pixel width ends at 484 and leaves a 16-pixel margin to
            // the 500-pixel edge.
            picHeaderIcon = new PictureBox
            {
                Location = new Point(448, 10),
                Size = new Size(36, 36),
                SizeMode = PictureBoxSizeMode.Zoom
            };
            // ToBitmap renders the icon into a bitmap, which the PictureBox scales with Zoom.
            if (appIcon != null) picHeaderIcon.Image = appIcon.ToBitmap();

            headerPanel.Controls.Add(lblHeaderTitle);
            headerPanel.Controls.Add(lblHeaderSubtitle);
            headerPanel.Controls.Add(picHeaderIcon);
            // The header is added to the form first, then the navigation panel and then the
            // content panel.
            this.Controls.Add(headerPanel);

            // Navigation
            navPanel = new Panel
            {
                Location = new Point(0, 315),
                Size = new Size(500, 45),
                BackColor = SystemColors.Control
            };
            navPanel.Paint += (s, e) =>
            {
                // Draws the same grey rule along the navigation panel's top row, y 0, as the
                // separator below the content.
                using (Pen pen = new Pen(Color.FromArgb(210, 210, 210))) e.Graphics.DrawLine(pen, 0, 0, 500, 0);
            };

            // The ampersand in the English caption marks an access key, so Alt+B presses Back.
            // ShowStep replaces the captions with GetBtnText values on every page change.
            btnBack = new Button
            {
                Text = "< &Back",
                Location = new Point(235, 10),
                Size = new Size(75, 24),
                UseVisualStyleBackColor = true
            };
            btnNext = new Button
            {
                Text = "&Next >",
                Location = new Point(315, 10),
                Size = new Size(75, 24),
                UseVisualStyleBackColor = true
            };
            // The three buttons sit at x 235, 315 and 400, each 75 wide, so Cancel ends at 475
            // with a 25-pixel right margin.
            btnCancel = new Button
            {
                Text = "Cancel",
                Location = new Point(400, 10),
                Size = new Size(75, 24),
                UseVisualStyleBackColor = true
            };

            // Moves one page down. From page 3 this returns to page 2, which again shows the
            // action or scope choice made before. ShowStep disables Back on pages 1, 5 and 6, so
            // the guard only keeps page 1 from going to 0.
            btnBack.Click += (s, e) => {
                if (currentStep > 1) ShowStep(currentStep - 1);
            };
            // All forward movement, including starting the work and finishing, goes through
            // HandleNext.
            btnNext.Click += (s, e) => HandleNext();
            btnCancel.Click += (s, e) =>
            {
                // Pages 1 to 4 need a Yes in the confirmation box before closing. Answering No
                // leaves the wizard on the same page with nothing changed.
                if (currentStep < 5)
                {
                    if (MessageBox.Show("Are you sure you want to cancel Garvidor Setup?",
                        "Garvidor Setup", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        this.Close();
                    }
                }
                else
                {
                    this.Close();
                }
            };

            navPanel.Controls.Add(btnBack);
            navPanel.Controls.Add(btnNext);
            navPanel.Controls.Add(btnCancel);
            this.Controls.Add(navPanel);

            // Content
            contentPanel = new Panel
            {
                Location = new Point(0, 60),
                Size = new Size(500, 255),
                BackColor = SystemColors.Control
            };
            // The content panel starts empty; ShowStep fills it for each page.
            this.Controls.Add(contentPanel);

            // Runs after the navigation buttons exist, because handlers created there, such as the
            // uninstall radio's, set btnNext.Text.
            InitStepControls();
        }

        /// <summary>
        /// Builds every page's controls once, with English defaults, without adding any of them to
        /// a container; ShowStep later adds the current page's controls to contentPanel. The order
        /// inside matters only around UpdateDefaultPath, which needs the scope radios and the path
        /// box to exist.
        /// </summary>
        private void InitStepControls()
        {
            // Language selection controls (Step 1)
            lblLangPrompt = new Label
            {
                Location = new Point(30, 25),
                Size = new Size(440, 20),
                Text = "Select the language to use during the installation:"
            };
            // The DropDownList style stops free typing, so SelectedIndex is either -1 or a
            // position in the list.
            comboLanguage = new ComboBox
            {
                Location = new Point(30, 50),
                Size = new Size(290, 23),
                DropDownStyle = ComboBoxStyle.DropDownList
            };
            // Sixteen entries. Position n maps to the nth code in the handler below, so an entry
            // added here needs a code added there in the same place.
            comboLanguage.Items.AddRange(new object[] {
                "English (US)",
                "Español (Spanish)",
                "Français (French)",
                "Deutsch (German)",
                "简体中文 (Chinese)",
                "日本語 (Japanese)",
                "हिन्दी (Hindi)",
                "Português (Portuguese)",
                "Русский (Russian)",
                "العربية (Arabic)",
                "Italiano (Italian)",
                "한국어 (Korean)",
                "සිංහල (Sinhala)",
                "தமிழ் (Tamil)",
                "Tiếng Việt (Vietnamese)",
                "Bahasa Indonesia (Indonesian)"
            });
            // Set before the handler is attached on the next line, so this initial selection does
            // not call SetLanguage, which would touch controls not created yet.
            comboLanguage.SelectedIndex = 0;
            // Translates the selected position into a code. For example, choosing the fourth
            // entry, index 3, gives codes[3], "de", and SetLanguage switches every text to German.
            comboLanguage.SelectedIndexChanged += (s, e) => {
                string[] codes = { "en", "es", "fr", "de", "zh", "ja", "hi", "pt", "ru", "ar", "it", "ko", "si", "ta", "vi", "id" };
                // Guards against -1, which occurs when the selection is cleared, and against an
                // index past the sixteen codes.
                if (comboLanguage.SelectedIndex >= 0 && comboLanguage.SelectedIndex < codes.Length)
                {
                    SetLanguage(codes[comboLanguage.SelectedIndex]);
                }
            };
            // Placed low on the page, at y 190, well below the combo box at y 50.
            lblLangHint = new Label
            {
                Location = new Point(30, 190),
                Size = new Size(440, 20),
                ForeColor = Color.DimGray,
                Font = new Font("Segoe UI", 8.25F, FontStyle.Italic),
                Text = "Click Next to continue, or Cancel to exit Setup."
            };

            // Existing Installation action selection
            lblExistingPrompt = new Label
            {
                Location = new Point(30, 15),
                Size = new Size(440, 20),
                Text = "An existing installation of Garvidor was detected on your computer:"
            };
            grpAction = new GroupBox
            {
                Location = new Point(25, 40),
                Size = new Size(450, 140),
                Text = "Setup Options"
            };
            // Update is the preselected action, so a user who clicks straight through page 2
            // updates rather than uninstalls.
            radioActionUpdate = new RadioButton
            {
                Location = new Point(20, 25),
                Size = new Size(410, 22),
                Checked = true,
                Text = "Update Garvidor (Upgrade existing installation to version 1.0.0)"
            };
            radioActionRepair = new RadioButton
            {
                Location = new Point(20, 60),
                Size = new Size(410, 22),
                Text = "Repair Garvidor (Reinstall files, shortcuts & right-click context menu)"
            };
            radioActionUninstall = new RadioButton
            {
                Location = new Point(20, 95),
                Size = new Size(410, 22),
                Text = "Uninstall Garvidor (Remove Garvidor completely from this computer)"
            };
            // Radio buttons inside the same GroupBox form one group, so checking one clears the
            // other two.
            grpAction.Controls.Add(radioActionUpdate);
            grpAction.Controls.Add(radioActionRepair);
            grpAction.Controls.Add(radioActionUninstall);

            // CheckedChanged fires both when Uninstall becomes checked and when it is cleared, so
            // picking Repair after Uninstall restores the Next caption. The condition limits the
            // change to page 2 of a detected install, the only place the action radios are shown.
            radioActionUninstall.CheckedChanged += (s, e) => {
                if (currentStep == 2 && isExistingInstall)
                    btnNext.Text = radioActionUninstall.Checked ? GetBtnText("uninstall") : GetBtnText("next");
            };

            // Installation scope selection
            lblScopePrompt = new Label
            {
                Location = new Point(30, 15),
                Size = new Size(440, 20),
                Text = "Please select whether Garvidor should be installed for all users or current user:"
            };
            grpScope = new GroupBox
            {
                Location = new Point(25, 40),
                Size = new Size(450, 110),
                Text = "Installation Scope"
            };
            // The current-user choice starts checked, which gives the LocalApplicationData
            // destination by default.
            radioCurrentUser = new RadioButton
            {
                Location = new Point(20, 25),
                Size = new Size(410, 22),
                Checked = true,
                Text = "Install for Current User only (Recommended)"
            };
            radioAllUsers = new RadioButton
            {
                Location = new Point(20, 60),
                Size = new Size(410, 22),
                Text = "Install for All Users on this computer"
            };
            grpScope.Controls.Add(radioCurrentUser);
            grpScope.Controls.Add(radioAllUsers);

            // Only one radio has a handler, but CheckedChanged fires on it both when it gains and
            // when it loses the check, so choosing All Users also recomputes the path. Going back
            // to page 2 and changing scope therefore replaces any folder typed on page 3.
            radioCurrentUser.CheckedChanged += (s, e) => UpdateDefaultPath();

            // Location controls
            lblLocationPrompt = new Label
            {
                Location = new Point(30, 15),
                Size = new Size(440, 20),
                Text = "Setup will install Garvidor into the following folder."
            };
            lblLocationSubPrompt = new Label
            {
                Location = new Point(30, 35),
                Size = new Size(440, 20),
                Text = "To continue, click Next. If you would like to select a different folder, click Browse."
            };
            grpLocation = new GroupBox
            {
                Location = new Point(25, 65),
                Size = new Size(450, 75),
                Text = "Destination Folder"
            };
            // Width 330 leaves room for the Browse button at x 355 inside the 450-pixel group.
            txtInstallPath = new TextBox
            {
                Location = new Point(15, 28),
                Size = new Size(330, 23)
            };
            btnBrowse = new Button
            {
                Text = "B&rowse...",
                Location = new Point(355, 26),
                Size = new Size(80, 25),
                UseVisualStyleBackColor = true
            };
            btnBrowse.Click += (s, e) => {
                FolderBrowserDialog dialog = new FolderBrowserDialog();
                // ShowDialog returns OK only when a folder was picked; cancelling leaves the
                // current path untouched.
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // The product folder is appended to the pick, so choosing C:\Apps gives
                    // C:\Apps\Garvidor.
                    txtInstallPath.Text = Path.Combine(dialog.SelectedPath, "Garvidor");
                }
            };
            grpLocation.Controls.Add(txtInstallPath);
            grpLocation.Controls.Add(btnBrowse);
            lblSpaceReq = new Label
            {
                Location = new Point(30, 155),
                Size = new Size(440, 20),
                ForeColor = Color.DimGray,
                Text = "At least 650.0 MB of free disk space is required (includes OCR & translation models)."
            };

            // Fills the destination box for the first time. It must come after txtInstallPath and
            // radioCurrentUser are created above.
            UpdateDefaultPath();

            // Tasks controls
            lblTasksPrompt = new Label
            {
                Location = new Point(30, 15),
                Size = new Size(440, 20),
                Text = "Select the additional tasks you would like Setup to perform while installing Garvidor:"
            };
            grpTasks = new GroupBox
            {
                Location = new Point(25, 40),
                Size = new Size(450, 160),
                Text = "Shortcuts & System Integration"
            };
            // All four task boxes start checked, so by default Setup creates both shortcuts, the
            // context menu verb and the file associations.
            chkDesktopShortcut = new CheckBox
            {
                Location = new Point(20, 25),
                Size = new Size(410, 22),
                Checked = true,
                Text = "Create a Desktop shortcut"
            };
            chkStartMenuShortcut = new CheckBox
            {
                Location = new Point(20, 55),
                Size = new Size(410, 22),
                Checked = true,
                Text = "Create a Start Menu shortcut"
            };
            chkContextMenu = new CheckBox
            {
                Location = new Point(20, 85),
                Size = new Size(410, 22),
                Checked = true,
                Text = "Add 'Open with Garvidor' to Windows Right-Click Context Menu"
            };
            chkFileAssociations = new CheckBox
            {
                Location = new Point(20, 115),
                Size = new Size(410, 22),
                Checked = true,
                Text = "Set Garvidor as default viewer / opener for supported files"
            };
            grpTasks.Controls.Add(chkDesktopShortcut);
            grpTasks.Controls.Add(chkStartMenuShortcut);
            grpTasks.Controls.Add(chkContextMenu);
            grpTasks.Controls.Add(chkFileAssociations);

            // Installing Controls
            lblStatus = new Label
            {
                Location = new Point(30, 35),
                Size = new Size(440, 20),
                Text = "Please wait while Setup configures Garvidor on your computer."
            };
            progressBar = new ProgressBar
            {
                Location = new Point(30, 65),
                Size = new Size(440, 22),
                Style = ProgressBarStyle.Marquee
            };
            // Two lines tall, since the detail text shows the name of each extracted entry.
            lblDetailStatus = new Label
            {
                Location = new Point(30, 95),
                Size = new Size(440, 40),
                ForeColor = Color.DimGray,
                Text = "Extracting files to installation directory..."
            };

            // Completing Controls
            lblCompleteTitle = new Label
            {
                Location = new Point(30, 20),
                Size = new Size(440, 30),
                Font = new Font("Segoe UI", 10F, FontStyle.Bold),
                Text = "Garvidor Setup Completed Successfully"
            };
            // PerformInstallation replaces this text and the title above with uninstall wording
            // when an uninstall completes.
            lblCompleteDesc = new Label
            {
                Location = new Point(30, 55),
                Size = new Size(440, 40),
                Text = "Setup has finished installing Garvidor on your computer. Click Finish to exit Setup."
            };
            // Starts checked, so Finish launches the app unless the user clears the box.
            chkLaunchApp = new CheckBox
            {
                Location = new Point(30, 105),
                Size = new Size(440, 22),
                Checked = true,
                Text = "Launch Garvidor"
            };
        }

        /// <summary>
        /// Fills the destination box. A detected existing location always wins over the scope
        /// choice, so once an install was found the scope radios never move the path. Otherwise a
        /// per-user install goes to LocalApplicationData\Programs\Garvidor and an all-users install
        /// to ProgramFiles\Garvidor.
        /// </summary>
        private void UpdateDefaultPath()
        {
            // Both conditions must hold, so a detection that left the location empty falls back to
            // the scope rules below.
            if (isExistingInstall && !string.IsNullOrEmpty(existingInstallLocation))
            {
                txtInstallPath.Text = existingInstallLocation;
            }
            else if (radioCurrentUser.Checked)
            {
                string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                // For example, a LocalApplicationData of C:\Users\Name\AppData\Local gives
                // C:\Users\Name\AppData\Local\Programs\Garvidor, the same folder the third probe
                // in CheckExistingInstallation looks at.
                txtInstallPath.Text = Path.Combine(local, "Programs", "Garvidor");
            }
            else
            {
                string prog = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                // With ProgramFiles at C:\Program Files this gives C:\Program Files\Garvidor.
                // ProgramFiles follows the bitness of the process, so a 32-bit setup on 64-bit
                // Windows gets the x86 Program Files folder.
                txtInstallPath.Text = Path.Combine(prog, "Garvidor");
            }
        }

        /// <summary>
        /// Stores the code, then one if-else chain assigns translated text to the form title and to
        /// every page's labels, groups, radios and boxes. Each branch sets the same set of
        /// controls, so switching languages leaves no text behind. Button captions and header
        /// titles are not set in the chain; the ShowStep call at the end refreshes them.
        /// </summary>
        private void SetLanguage(string lang)
        {
            currentLang = lang;
            // Branches follow the order of the combo entries. The final else catches "en" and any
            // code not matched here.
            if (lang == "es")
            {
                this.Text = "Instalador de Garvidor";
                lblLangPrompt.Text = "Seleccione el idioma que se utilizará durante la instalación:";
                lblLangHint.Text = "Haga clic en Siguiente para continuar o en Cancelar para salir.";

                lblExistingPrompt.Text = "Se detectó una instalación existente de Garvidor en su equipo:";
                grpAction.Text = "Opciones de instalación";
                radioActionUpdate.Text = "Actualizar Garvidor (Actualizar la instalación existente a la versión 1.0.0)";
                radioActionRepair.Text = "Reparar Garvidor (Reinstalar archivos, accesos directos y menú contextual)";
                radioActionUninstall.Text = "Desinstalar Garvidor (Eliminar Garvidor completamente de este equipo)";

                lblScopePrompt.Text = "Seleccione el alcance de la instalación:";
                grpScope.Text = "Alcance de usuario";
                radioCurrentUser.Text = "Instalar solo para el usuario actual (Recomendado)";
                radioAllUsers.Text = "Instalar para todos los usuarios en este equipo";

                lblLocationPrompt.Text = "El instalador instalará Garvidor en la siguiente carpeta.";
                lblLocationSubPrompt.Text = "Para continuar, haga clic en Siguiente. Si desea seleccionar otra carpeta, haga clic en Examinar.";
                grpLocation.Text = "Carpeta de destino";
                // The ampersand marks this translation's access key, here Alt+X. Some branches
                // instead append a Latin key in parentheses, such as (&B), and some give the
                // button no access key.
                btnBrowse.Text = "E&xaminar...";
                lblSpaceReq.Text = "Se requieren al menos 650.0 MB de espacio libre en disco (incluye modelos OCR y traducción).";

                lblTasksPrompt.Text = "Seleccione las tareas adicionales que desea realizar durante la instalación:";
                grpTasks.Text = "Accesos directos e integración";
                chkDesktopShortcut.Text = "Crear un acceso directo en el Escritorio";
                chkStartMenuShortcut.Text = "Crear un acceso directo en el Menú Inicio";
                chkContextMenu.Text = "Añadir 'Abrir con Garvidor' al menú contextual de clic derecho";
                chkFileAssociations.Text = "Establecer Garvidor como visor predeterminado para archivos compatibles";

                lblCompleteTitle.Text = "Instalación de Garvidor completada con éxito";
                lblCompleteDesc.Text = "El instalador ha terminado de instalar Garvidor en su equipo. Haga clic en Finalizar para salir.";
                chkLaunchApp.Text = "Ejecutar Garvidor";
            }
            else if (lang == "fr")
            {
                this.Text = "Assistant d'installation d'Garvidor";
                lblLangPrompt.Text = "Sélectionnez la langue à utiliser pendant l'installation :";
                lblLangHint.Text = "Cliquez sur Suivant pour continuer ou sur Annuler pour quitter.";

                lblExistingPrompt.Text = "Une installation existante d'Garvidor a été détectée sur votre ordinateur :";
                grpAction.Text = "Options d'installation";
                radioActionUpdate.Text = "Mettre à jour Garvidor (Mettre à jour vers la version 1.0.0)";
                radioActionRepair.Text = "Réparer Garvidor (Réinstaller les fichiers, raccourcis et menu contextuel)";
                radioActionUninstall.Text = "Désinstaller Garvidor (Supprimer complètement Garvidor de cet ordinateur)";

                lblScopePrompt.Text = "Sélectionnez le mode d'installation :";
                grpScope.Text = "Portée de l'installation";
                radioCurrentUser.Text = "Installer uniquement pour l'utilisateur actuel (Recommandé)";
                radioAllUsers.Text = "Installer pour tous les utilisateurs de cet ordinateur";

                lblLocationPrompt.Text = "Le programme d'installation va installer Garvidor dans le dossier suivant.";
                lblLocationSubPrompt.Text = "Pour continuer, cliquez sur Suivant. Pour choisir un autre dossier, cliquez sur Parcourir.";
                grpLocation.Text = "Dossier de destination";
                btnBrowse.Text = "&Parcourir...";
                lblSpaceReq.Text = "Au moins 650,0 Mo d'espace disque libre sont requis (inclut les modèles OCR et de traduction).";

                lblTasksPrompt.Text = "Sélectionnez les tâches supplémentaires à exécuter pendant l'installation :";
                grpTasks.Text = "Raccourcis et intégration système";
                chkDesktopShortcut.Text = "Créer un raccourci sur le Bureau";
                chkStartMenuShortcut.Text = "Créer un raccourci dans le Menu Démarrer";
                chkContextMenu.Text = "Ajouter 'Ouvrir avec Garvidor' au menu clic droit Windows";
                chkFileAssociations.Text = "Définir Garvidor comme lecteur par défaut pour les fichiers pris en charge";

                lblCompleteTitle.Text = "Installation d'Garvidor terminée avec succès";
                lblCompleteDesc.Text = "L'installation d'Garvidor est terminée. Cliquez sur Terminer pour quitter.";
                chkLaunchApp.Text = "Lancer Garvidor";
            }
            else if (lang == "de")
            {
                this.Text = "Garvidor Setup-Assistent";
                lblLangPrompt.Text = "Wählen Sie die Sprache für die Installation aus:";
                lblLangHint.Text = "Klicken Sie auf Weiter, um fortzufahren, oder auf Abbrechen zum Beenden.";

                lblExistingPrompt.Text = "Eine vorhandene Installation von Garvidor wurde auf Ihrem Computer erkannt:";
                grpAction.Text = "Setup-Optionen";
                radioActionUpdate.Text = "Garvidor aktualisieren (Auf Version 1.0.0 aktualisieren)";
                radioActionRepair.Text = "Garvidor reparieren (Dateien, Verknüpfungen & Kontextmenü neu installieren)";
                radioActionUninstall.Text = "Garvidor deinstallieren (Garvidor vollständig von diesem Computer entfernen)";

                lblScopePrompt.Text = "Wählen Sie den Installationsbereich aus:";
                grpScope.Text = "Benutzerbereich";
                radioCurrentUser.Text = "Nur für den aktuellen Benutzer installieren (Empfohlen)";
                radioAllUsers.Text = "Für alle Benutzer dieses Computers installieren";

                lblLocationPrompt.Text = "Setup wird Garvidor in den folgenden Ordner installieren.";
                lblLocationSubPrompt.Text = "Klicken Sie auf Weiter, um fortzufahren. Klicken Sie auf Durchsuchen für einen anderen Ordner.";
                grpLocation.Text = "Zielordner";
                btnBrowse.Text = "&Durchsuchen...";
                lblSpaceReq.Text = "Mindestens 650.0 MB freier Speicherplatz erforderlich (inkl. OCR- & Übersetzungsmodelle).";

                lblTasksPrompt.Text = "Wählen Sie die zusätzlichen Aufgaben für die Installation aus:";
                grpTasks.Text = "Verknüpfungen und Systemintegration";
                chkDesktopShortcut.Text = "Desktop-Verknüpfung erstellen";
                chkStartMenuShortcut.Text = "Startmenü-Verknüpfung erstellen";
                chkContextMenu.Text = "'Mit Garvidor öffnen' zum Rechtsklick-Kontextmenü hinzufügen";
                chkFileAssociations.Text = "Garvidor als Standard-Viewer für unterstützte Dateien festlegen";

                lblCompleteTitle.Text = "Garvidor Setup erfolgreich abgeschlossen";
                lblCompleteDesc.Text = "Setup hat die Installation von Garvidor abgeschlossen. Klicken Sie auf Fertig stellen.";
                chkLaunchApp.Text = "Garvidor starten";
            }
            else if (lang == "zh")
            {
                this.Text = "Garvidor 安装向导";
                lblLangPrompt.Text = "选择安装过程中使用的语言：";
                lblLangHint.Text = "单击“下一步”继续，或单击“取消”退出安装程序。";

                lblExistingPrompt.Text = "在您的计算机上检测到 Garvidor 的现有安装：";
                grpAction.Text = "安装选项";
                radioActionUpdate.Text = "更新 Garvidor（升级现有安装至版本 1.0.0）";
                radioActionRepair.Text = "修复 Garvidor（重新安装文件、快捷方式和右键菜单）";
                radioActionUninstall.Text = "卸载 Garvidor（从这台计算机彻底删除 Garvidor）";

                lblScopePrompt.Text = "请选择安装范围：";
                grpScope.Text = "用户范围";
                radioCurrentUser.Text = "仅为当前用户安装（推荐）";
                radioAllUsers.Text = "为这台计算机上的所有用户安装";

                lblLocationPrompt.Text = "安装程序将把 Garvidor 安装到以下文件夹。";
                lblLocationSubPrompt.Text = "要继续，请单击“下一步”。如果要选择其他文件夹，请单击“浏览”。";
                grpLocation.Text = "目标文件夹";
                btnBrowse.Text = "浏览(&B)...";
                lblSpaceReq.Text = "至少需要 650.0 MB 的可用磁盘空间（包含 OCR 和翻译模型）。";

                lblTasksPrompt.Text = "选择在安装 Garvidor 时要执行的附加任务：";
                grpTasks.Text = "快捷方式与系统集成";
                chkDesktopShortcut.Text = "创建桌面快捷方式";
                chkStartMenuShortcut.Text = "创建“开始”菜单快捷方式";
                chkContextMenu.Text = "将“使用 Garvidor 打开”添加到右键菜单";
                chkFileAssociations.Text = "将 Garvidor 设置为受支持文件的默认打开程序";

                lblCompleteTitle.Text = "Garvidor 安装向导顺利完成";
                lblCompleteDesc.Text = "安装程序已完成 Garvidor 在您计算机上的安装。单击“完成”退出。";
                chkLaunchApp.Text = "立即启动 Garvidor";
            }
            else if (lang == "ja")
            {
                this.Text = "Garvidor セットアップ ウィザード";
                lblLangPrompt.Text = "インストール中に使用する言語を選択してください:";
                lblLangHint.Text = "[次へ] をクリックして続行するか、[キャンセル] をクリックして終了します。";

                lblExistingPrompt.Text = "Garvidor の既存のインストールが検出されました:";
                grpAction.Text = "セットアップ オプション";
                radioActionUpdate.Text = "Garvidor を更新 (バージョン 1.0.0 にアップグレード)";
                radioActionRepair.Text = "Garvidor を修復 (ファイル、ショートカット、右クリックメニューを再インストール)";
                radioActionUninstall.Text = "Garvidor をアンインストール (コンピュータから完全に削除)";

                lblScopePrompt.Text = "インストールの範囲を選択してください:";
                grpScope.Text = "ユーザー スコープ";
                radioCurrentUser.Text = "現在のユーザーのみにインストール (推奨)";
                radioAllUsers.Text = "このコンピュータのすべてのユーザーにインストール";

                lblLocationPrompt.Text = "セットアップは Garvidor を次のフォルダにインストールします。";
                lblLocationSubPrompt.Text = "続行するには [次へ] をクリックします。別のフォルダを選択するには [参照] をクリックします。";
                grpLocation.Text = "インストール先フォルダ";
                btnBrowse.Text = "参照(&B)...";
                lblSpaceReq.Text = "少なくとも 650.0 MB の空きディスク領域が必要です（OCRおよび翻訳モデルを含む）。";

                lblTasksPrompt.Text = "追加タスクを選択してください:";
                grpTasks.Text = "ショートカットとシステム統合";
                chkDesktopShortcut.Text = "デスクトップ ショートカットを作成する";
                chkStartMenuShortcut.Text = "スタート メニュー ショートカットを作成する";
                chkContextMenu.Text = "右クリックメニューに「Garvidor で開く」を追加する";
                chkFileAssociations.Text = "サポートされているファイルの既定のビューアに設定する";

                lblCompleteTitle.Text = "Garvidor のセットアップが完了しました";
                lblCompleteDesc.Text = "セットアップが完了しました。[完了] をクリックして終了します。";
                chkLaunchApp.Text = "Garvidor を起動する";
            }
            else if (lang == "hi")
            {
                this.Text = "Garvidor सेटअप विजार्ड";
                lblLangPrompt.Text = "इंस्टॉलेशन के दौरान उपयोग करने के लिए भाषा चुनें:";
                lblLangHint.Text = "आगे बढ़ने के लिए 'आगे' पर क्लिक करें, या बाहर निकलने के लिए 'रद्द करें' पर क्लिक करें।";

                lblExistingPrompt.Text = "आपके कंप्यूटर पर Garvidor का एक मौजूदा इंस्टॉलेशन मिला है:";
                grpAction.Text = "सेटअप विकल्प";
                radioActionUpdate.Text = "Garvidor अपडेट करें (संस्करण 1.0.0 में अपग्रेड करें)";
                radioActionRepair.Text = "Garvidor रिपेयर करें (फाइलें, शॉर्टकट और राइट-क्लिक मेनू रीइंसटॉल करें)";
                radioActionUninstall.Text = "Garvidor अनइंस्टॉल करें (इस कंप्यूटर से Garvidor पूरी तरह से हटाएं)";

                lblScopePrompt.Text = "कृपया इंस्टॉलेशन का दायरा चुनें:";
                grpScope.Text = "उपयोगकर्ता दायरा";
                radioCurrentUser.Text = "केवल वर्तमान उपयोगकर्ता के लिए इंस्टॉल करें (अनुशंसित)";
                radioAllUsers.Text = "इस कंप्यूटर के सभी उपयोगकर्ताओं के लिए इंस्टॉल करें";

                lblLocationPrompt.Text = "सेटअप Garvidor को निम्नलिखित फोल्डर में इंस्टॉल करेगा।";
                lblLocationSubPrompt.Text = "आगे बढ़ने के लिए 'आगे' पर क्लिक करें। किसी अन्य फ़ोल्डर को चुनने के लिए 'ब्राउज़' पर क्लिक करें।";
                grpLocation.Text = "गंतव्य फ़ोल्डर";
                btnBrowse.Text = "ब्राउज़ करें...";
                lblSpaceReq.Text = "कम से कम 650.0 MB खाली डिस्क स्थान आवश्यक है (OCR और अनुवाद मॉडल शामिल हैं)।";

                lblTasksPrompt.Text = "अतिरिक्त कार्य चुनें जिन्हें आप सेटअप द्वारा कराना चाहते हैं:";
                grpTasks.Text = "शॉर्टकट और सिस्टम एकीकरण";
                chkDesktopShortcut.Text = "डेस्कटॉप शॉर्टकट बनाएं";
                chkStartMenuShortcut.Text = "स्टार्ट मेनू शॉर्टकट बनाएं";
                chkContextMenu.Text = "राइट-क्लिक मेनू में 'Open with Garvidor' जोड़ें";
                chkFileAssociations.Text = "समर्थित फ़ाइलों के लिए Garvidor को डिफ़ॉल्ट दर्शक के रूप में सेट करें";

                lblCompleteTitle.Text = "Garvidor सेटअप सफलतापूर्वक पूरा हुआ";
                lblCompleteDesc.Text = "सेटअप ने आपके कंप्यूटर पर Garvidor इंस्टॉल करना पूरा कर लिया है। समाप्त करने के लिए 'समाप्त करें' पर क्लिक करें।";
                chkLaunchApp.Text = "Garvidor चालू करें";
            }
            else if (lang == "pt")
            {
                this.Text = "Assistente de Instalação do Garvidor";
                lblLangPrompt.Text = "Selecione o idioma a ser usado durante a instalação:";
                lblLangHint.Text = "Clique em Avançar para continuar ou em Cancelar para sair.";

                lblExistingPrompt.Text = "Uma instalação existente do Garvidor foi detetada no seu computador:";
                grpAction.Text = "Opções de Instalação";
                radioActionUpdate.Text = "Atualizar o Garvidor (Atualizar instalação existente para a versão 1.0.0)";
                radioActionRepair.Text = "Reparar o Garvidor (Reinstalar ficheiros, atalhos e menu de contexto)";
                radioActionUninstall.Text = "Desinstalar o Garvidor (Remover completamente o Garvidor deste computador)";

                lblScopePrompt.Text = "Selecione o âmbito da instalação:";
                grpScope.Text = "Âmbito do Utilizador";
                radioCurrentUser.Text = "Instalar apenas para o Utilizador Atual (Recomendado)";
                radioAllUsers.Text = "Instalar para todos os utilizadores neste computador";

                lblLocationPrompt.Text = "O programa de instalação irá instalar o Garvidor na seguinte pasta.";
                lblLocationSubPrompt.Text = "Para continuar, clique em Avançar. Se desejar escolher outra pasta, clique em Procurar.";
                grpLocation.Text = "Pasta de Destino";
                btnBrowse.Text = "&Procurar...";
                lblSpaceReq.Text = "São necessários pelo menos 650.0 MB de espaço livre em disco (inclui modelos de OCR e tradução).";

                lblTasksPrompt.Text = "Selecione as tarefas adicionais a executar durante a instalação:";
                grpTasks.Text = "Atalhos e Integração do Sistema";
                chkDesktopShortcut.Text = "Criar um atalho no Ambiente de Trabalho";
                chkStartMenuShortcut.Text = "Criar um atalho no Menu Iniciar";
                chkContextMenu.Text = "Adicionar 'Abrir com Garvidor' ao menu de clique direito do Windows";
                chkFileAssociations.Text = "Definir o Garvidor como visualizador padrão para ficheiros suportados";

                lblCompleteTitle.Text = "Instalação do Garvidor Concluída com Sucesso";
                lblCompleteDesc.Text = "A instalação do Garvidor foi concluída. Clique em Concluir para sair.";
                chkLaunchApp.Text = "Iniciar o Garvidor";
            }
            else if (lang == "ru")
            {
                this.Text = "Мастер установки Garvidor";
                lblLangPrompt.Text = "Выберите язык для использования при установке:";
                lblLangHint.Text = "Нажмите «Далее» для продолжения или «Отмена» для выхода.";

                lblExistingPrompt.Text = "На вашем компьютере обнаружена установленная версия Garvidor:";
                grpAction.Text = "Параметры установки";
                radioActionUpdate.Text = "Обновить Garvidor (Обновить текущую установку до версии 1.0.0)";
                radioActionRepair.Text = "Восстановить Garvidor (Переустановить файлы, ярлыки и контекстное меню)";
                radioActionUninstall.Text = "Удалить Garvidor (Полностью удалить Garvidor с этого компьютера)";

                lblScopePrompt.Text = "Выберите область установки:";
                grpScope.Text = "Область пользователей";
                radioCurrentUser.Text = "Установить только для текущего пользователя (Рекомендуется)";
                radioAllUsers.Text = "Установить для всех пользователей этого компьютера";

                lblLocationPrompt.Text = "Программа установит Garvidor в следующую папку.";
                lblLocationSubPrompt.Text = "Чтобы продолжить, нажмите «Далее». Чтобы выбрать другую папку, нажмите «Обзор».";
                grpLocation.Text = "Папка назначения";
                btnBrowse.Text = "&Обзор...";
                lblSpaceReq.Text = "Требуется как минимум 650.0 МБ свободного дискового пространства (включая модели OCR и перевода).";

                lblTasksPrompt.Text = "Выберите дополнительные задачи при установке Garvidor:";
                grpTasks.Text = "Ярлыки и системная интеграция";
                chkDesktopShortcut.Text = "Создать ярлык на Рабочем столе";
                chkStartMenuShortcut.Text = "Создать ярлык в меню «Пуск»";
                chkContextMenu.Text = "Добавить «Открыть с помощью Garvidor» в контекстное меню правой кнопки";
                chkFileAssociations.Text = "Назначить Garvidor просмотрщиком по умолчанию для поддерживаемых файлов";

                lblCompleteTitle.Text = "Установка Garvidor успешно завершена";
                lblCompleteDesc.Text = "Установка Garvidor на ваш компьютер завершена. Нажмите «Готово» для выхода.";
                chkLaunchApp.Text = "Запустить Garvidor";
            }
            else if (lang == "ar")
            {
                this.Text = "معالج تثبيت Garvidor";
                lblLangPrompt.Text = "اختر اللغة المراد استخدامها أثناء التثبيت:";
                lblLangHint.Text = "انقر فوق التالي للمتابعة، أو إلغاء للخروج من التثبيت.";

                lblExistingPrompt.Text = "تم اكتشاف تثبيت حالي لـ Garvidor على جهاز الكمبيوتر الخاص بك:";
                grpAction.Text = "خيارات التثبيت";
                radioActionUpdate.Text = "تحديث Garvidor (ترقية التثبيت الحالي إلى الإصدار 1.0.0)";
                radioActionRepair.Text = "إصلاح Garvidor (إعادة تثبيت الملفات والاختصارات وقائمة الزر الأيمن)";
                radioActionUninstall.Text = "إلغاء تثبيت Garvidor (إزالة Garvidor بالكامل من هذا الكمبيوتر)";

                lblScopePrompt.Text = "يرجى تحديد نطاق التثبيت:";
                grpScope.Text = "نطاق المستخدمين";
                radioCurrentUser.Text = "التثبيت للمستخدم الحالي فقط (موصى به)";
                radioAllUsers.Text = "التثبيت لجميع المستخدمين على هذا الكمبيوتر";

                lblLocationPrompt.Text = "سيقوم برنامج التثبيت بتثبيت Garvidor في المجلد التالي.";
                lblLocationSubPrompt.Text = "للمتابعة، انقر فوق التالي. لاختيار مجلد آخر، انقر فوق استعراض.";
                grpLocation.Text = "مجلد الوجهة";
                btnBrowse.Text = "استعراض...";
                lblSpaceReq.Text = "يلزم توفر مساحة قرص لا تقل عن 650.0 ميجابايت (تتضمن نماذج OCR والترجمة).";

                lblTasksPrompt.Text = "حدد المهام الإضافية التي ترغب في تنفيذها أثناء تثبيت Garvidor:";
                grpTasks.Text = "الاختصارات وتكامل النظام";
                chkDesktopShortcut.Text = "إنشاء اختصار على سطح المكتب";
                chkStartMenuShortcut.Text = "إنشاء اختصار في قائمة ابدأ";
                chkContextMenu.Text = "إضافة 'فتح بواسطة Garvidor' إلى قائمة الزر الأيمن في الويندوز";
                chkFileAssociations.Text = "تعيين Garvidor كعارض افتراضي للملفات المدعومة";

                lblCompleteTitle.Text = "اكتمل تثبيت Garvidor بنجاح";
                lblCompleteDesc.Text = "انتهى التثبيت من تثبيت Garvidor على جهازك. انقر فوق إنهاء للخروج.";
                chkLaunchApp.Text = "تشغيل Garvidor الآن";
            }
            else if (lang == "it")
            {
                this.Text = "Procedura guidata di installazione di Garvidor";
                lblLangPrompt.Text = "Selezionare la lingua da utilizzare durante l'installazione:";
                lblLangHint.Text = "Fare clic su Avanti per continuare o su Annulla per uscire.";

                lblExistingPrompt.Text = "È stata rilevata un'installazione esistente di Garvidor nel computer:";
                grpAction.Text = "Opzioni di installazione";
                radioActionUpdate.Text = "Aggiorna Garvidor (Aggiorna l'installazione esistente alla versione 1.0.0)";
                radioActionRepair.Text = "Ripara Garvidor (Reinstalla file, collegamenti e menu contestuale)";
                radioActionUninstall.Text = "Disinstalla Garvidor (Rimuovi completamente Garvidor da questo computer)";

                lblScopePrompt.Text = "Selezionare l'ambito di installazione:";
                grpScope.Text = "Ambito utente";
                radioCurrentUser.Text = "Installa solo per l'utente corrente (Consigliato)";
                radioAllUsers.Text = "Installa per tutti gli utenti di questo computer";

                lblLocationPrompt.Text = "L'installazione installerà Garvidor nella cartella seguente.";
                lblLocationSubPrompt.Text = "Per continuare, fare clic su Avanti. Per selezionare un'altra cartella, fare clic su Sfoglia.";
                grpLocation.Text = "Cartella di destinazione";
                btnBrowse.Text = "S&foglia...";
                lblSpaceReq.Text = "Sono necessari almeno 650,0 MB di spazio libero su disco (inclusi i modelli OCR e di traduzione).";

                lblTasksPrompt.Text = "Selezionare le attività aggiuntive da eseguire durante l'installazione:";
                grpTasks.Text = "Collegamenti e integrazione di sistema";
                chkDesktopShortcut.Text = "Crea un collegamento sul Desktop";
                chkStartMenuShortcut.Text = "Crea un collegamento nel Menu Start";
                chkContextMenu.Text = "Aggiungi 'Apri con Garvidor' al menu contestuale del tasto destro";
                chkFileAssociations.Text = "Imposta Garvidor come visualizzatore predefinito per i file supportati";

                lblCompleteTitle.Text = "Installazione di Garvidor completata con successo";
                lblCompleteDesc.Text = "L'installazione di Garvidor nel computer è stata completata. Fare clic su Fine per uscire.";
                chkLaunchApp.Text = "Avvia Garvidor";
            }
            else if (lang == "ko")
            {
                this.Text = "Garvidor 설치 마법사";
                lblLangPrompt.Text = "설치 중에 사용할 언어를 선택하십시오:";
                lblLangHint.Text = "계속하려면 [다음]을 클릭하고 취소하려면 [취소]를 클릭하십시오.";

                lblExistingPrompt.Text = "컴퓨터에서 Anyvio의 기존 설치가 감지되었습니다:";
                grpAction.Text = "설치 옵션";
                radioActionUpdate.Text = "Garvidor 업데이트 (버전 1.0.0으로 업그레이드)";
                radioActionRepair.Text = "Garvidor 복구 (파일, 바로 가기 및 우클릭 메뉴 재설치)";
                radioActionUninstall.Text = "Garvidor 제거 (이 컴퓨터에서 Garvidor 완전히 제거)";

                lblScopePrompt.Text = "설치 범위를 선택하십시오:";
                grpScope.Text = "사용자 범위";
                radioCurrentUser.Text = "현재 사용자에게만 설치 (권장)";
                radioAllUsers.Text = "이 컴퓨터의 모든 사용자에게 설치";

                lblLocationPrompt.Text = "설치 프로그램이 다음 폴더에 Anyvio를 설치합니다.";
                lblLocationSubPrompt.Text = "계속하려면 [다음]을 클릭하십시오. 다른 폴더를 선택하려면 [찾아보기]를 클릭하십시오.";
                grpLocation.Text = "대상 폴더";
                btnBrowse.Text = "찾아보기(&B)...";
                lblSpaceReq.Text = "최소 650.0 MB의 여유 디스크 공간이 필요합니다 (OCR 및 번역 모델 포함).";

                lblTasksPrompt.Text = "추가 작업을 선택하십시오:";
                grpTasks.Text = "바로 가기 및 시스템 통합";
                chkDesktopShortcut.Text = "바탕 화면 바로 가기 만들기";
                chkStartMenuShortcut.Text = "시작 메뉴 바로 가기 만들기";
                chkContextMenu.Text = "마우스 우클릭 메뉴에 'Anyvio로 열기' 추가";
                chkFileAssociations.Text = "지원되는 파일의 기본 뷰어로 Garvidor 설정";

                lblCompleteTitle.Text = "Garvidor 설치 완료";
                lblCompleteDesc.Text = "Garvidor 설치가 완료되었습니다. [완료]를 클릭하여 종료하십시오.";
                chkLaunchApp.Text = "Garvidor 실행";
            }
            else if (lang == "si")
            {
                this.Text = "Garvidor ස්ථාපන සහායකය";
                lblLangPrompt.Text = "ස්ථාපනය අතරතුර භාවිත කිරීමට භාෂාව තෝරන්න:";
                lblLangHint.Text = "ඉදිරියට යාමට 'ඊළඟ' මත ක්ලික් කරන්න, නැතහොත් පිටවීමට 'අවලංගු කරන්න' ක්ලික් කරන්න.";

                lblExistingPrompt.Text = "ඔබගේ පරිගණකයේ දැනට පවතින Garvidor ස්ථාපනයක් සොයා ගන්නා ලදී:";
                grpAction.Text = "ස්ථාපන විකල්ප";
                radioActionUpdate.Text = "Garvidor යාවත්කාලීන කරන්න (අනුවාදය 1.0.0 වෙත යාවත්කාලීන කරන්න)";
                radioActionRepair.Text = "Garvidor ප්‍රතිසංස්කරණය කරන්න (ගොනු, කෙටිමං සහ මෙනුව නැවත ස්ථාපනය කරන්න)";
                radioActionUninstall.Text = "Garvidor අස්ථාපනය කරන්න (මෙම පරිගණකයෙන් සම්පූර්ණයෙන්ම ඉවත් කරන්න)";

                lblScopePrompt.Text = "කරුණාකර ස්ථාපන පරාසය තෝරන්න:";
                grpScope.Text = "පරිශීලක පරාසය";
                radioCurrentUser.Text = "වත්මන් පරිශීලකයා සඳහා පමණක් ස්ථාපනය කරන්න (නිර්දේශිතයි)";
                radioAllUsers.Text = "මෙම පරිගණකයේ සියලුම පරිශීලකයින් සඳහා ස්ථාපනය කරන්න";

                lblLocationPrompt.Text = "ස්ථාපකය Garvidor පහත ෆෝල්ඩරයට ස්ථාපනය කරනු ඇත.";
                lblLocationSubPrompt.Text = "ඉදිරියට යාමට ඊළඟ ක්ලික් කරන්න. වෙනත් ෆෝල්ඩරයක් තෝරා ගැනීමට පිරික්සන්න ක්ලික් කරන්න.";
                grpLocation.Text = "ගමනාන්ත ෆෝල්ඩරය";
                btnBrowse.Text = "පිරික්සන්න...";
                lblSpaceReq.Text = "අවම වශයෙන් MB 650.0 ක නිදහස් තැටි ඉඩක් අවශ්‍ය වේ (OCR සහ පරිවර්තන මාදිලි ඇතුළත්ව).";

                lblTasksPrompt.Text = "ස්ථාපනයේදී සිදු කිරීමට අවශ්‍ය අමතර කාර්යයන් තෝරන්න:";
                grpTasks.Text = "කෙටිමං සහ පද්ධති සම්බන්ධතාවය";
                chkDesktopShortcut.Text = "ඩෙස්ක්ටොප් කෙටිමඟක් සාදන්න";
                chkStartMenuShortcut.Text = "ආරම්භක මෙනු කෙටිමඟක් සාදන්න";
                chkContextMenu.Text = "වින්ඩෝස් රයිට්-ක්ලික් මෙනුවට 'Open with Garvidor' එකතු කරන්න";
                chkFileAssociations.Text = "අනුමත ගොනු සඳහා පෙරනිමි නරඹන්නා ලෙස Garvidor සකසන්න";

                lblCompleteTitle.Text = "Garvidor ස්ථාපනය සාර්ථකව අවසන් විය";
                lblCompleteDesc.Text = "ස්ථාපනය අවසන්. පිටවීමට අවසන් කරන්න ක්ලික් කරන්න.";
                chkLaunchApp.Text = "දැන් Garvidor ආරම්භ කරන්න";
            }
            else if (lang == "ta")
            {
                this.Text = "Garvidor நிறுவல் வழிகாட்டி";
                lblLangPrompt.Text = "நிறுவலின் போது பயன்படுத்த வேண்டிய மொழியைத் தேர்ந்தெடுக்கவும்:";
                lblLangHint.Text = "தொடர 'அடுத்து' என்பதை கிளிக் செய்யவும், வெளியேற 'ரத்துசெய்' என்பதை கிளிக் செய்யவும்.";

                lblExistingPrompt.Text = "உங்கள் கணினியில் ஏற்கனவே உள்ள Garvidor நிறுவல் கண்டறியப்பட்டது:";
                grpAction.Text = "நிறுவல் விருப்பங்கள்";
                radioActionUpdate.Text = "Garvidor ஐப் புதுப்பிக்கவும் (பதிப்பு 1.0.0 க்கு மேம்படுத்தவும்)";
                radioActionRepair.Text = "Garvidor ஐ சரிசெய்யவும் (கோப்புகள், குறுக்குவழிகள் மற்றும் மெனுவை மீண்டும் நிறுவவும்)";
                radioActionUninstall.Text = "Garvidor ஐ நிறுவல் நீக்கவும் (இந்தக் கணினியிலிருந்து முற்றிலும் அகற்றவும்)";

                lblScopePrompt.Text = "நிறுவல் வரம்பைத் தேர்ந்தெடுக்கவும்:";
                grpScope.Text = "பயனர் வரம்பு";
                radioCurrentUser.Text = "தற்போதைய பயனருக்கு மட்டும் நிறுவவும் (பரிந்துரைக்கப்படுகிறது)";
                radioAllUsers.Text = "இந்தக் கணினியில் உள்ள அனைத்து பயனர்களுக்கும் நிறுவவும்";

                lblLocationPrompt.Text = "அமைப்பு Garvidor ஐப் பின்வரும் கோப்புறையில் நிறுவும்.";
                lblLocationSubPrompt.Text = "தொடர அடுத்து என்பதைக் கிளிக் செய்யவும். வேறு கோப்புறையைத் தேர்ந்தெடுக்க உலாவு என்பதைக் கிளிக் செய்யவும்.";
                grpLocation.Text = "இலக்கு கோப்புறை";
                btnBrowse.Text = "உலாவு...";
                lblSpaceReq.Text = "குறைந்தது 650.0 MB காலியான வட்டு இடம் தேவை (OCR மற்றும் மொழிபெயர்ப்பு மாதிரிகள் உட்பட).";

                lblTasksPrompt.Text = "நிறுவலுடன் நீங்கள் செய்ய விரும்பும் பணிகளைத் தேர்ந்தெடுக்கவும்:";
                grpTasks.Text = "குறுக்குவழிகள் மற்றும் கணினி ஒருமைப்பாடு";
                chkDesktopShortcut.Text = "டெஸ்க்டாப் குறுக்குவழியை உருவாக்கவும்";
                chkStartMenuShortcut.Text = "ஸ்டார்ட் மெனு குறுக்குவழியை உருவாக்கவும்";
                chkContextMenu.Text = "வலது கிளிக் மெனுவில் 'Open with Garvidor' என்பதைச் சேர்க்கவும்";
                chkFileAssociations.Text = "ஆதரிக்கப்படும் கோப்புகளுக்கான இயல்புநிலை பார்வையாளராக Garvidor ஐ அமைக்கவும்";

                lblCompleteTitle.Text = "Garvidor நிறுவல் வெற்றிபெற்றது";
                lblCompleteDesc.Text = "நிறுவல் முடிந்தது. வெளியேற முடி என்பதைக் கிளிக் செய்யவும்.";
                chkLaunchApp.Text = "Garvidor ஐ தொடங்கவும்";
            }
            else if (lang == "vi")
            {
                this.Text = "Trình hướng dẫn Cài đặt Garvidor";
                lblLangPrompt.Text = "Chọn ngôn ngữ sử dụng trong quá trình cài đặt:";
                lblLangHint.Text = "Nhấn Tiếp theo để tiếp tục, hoặc Hủy để thoát.";

                lblExistingPrompt.Text = "Đã phát hiện bản cài đặt Garvidor hiện có trên máy tính của bạn:";
                grpAction.Text = "Tùy chọn Cài đặt";
                radioActionUpdate.Text = "Cập nhật Garvidor (Nâng cấp bản cài đặt hiện có lên phiên bản 1.0.0)";
                radioActionRepair.Text = "Sửa chữa Garvidor (Cài đặt lại tệp, phím tắt và menu chuột phải)";
                radioActionUninstall.Text = "Gỡ cài đặt Garvidor (Xóa hoàn toàn Garvidor khỏi máy tính này)";

                lblScopePrompt.Text = "Vui lòng chọn phạm vi cài đặt:";
                grpScope.Text = "Phạm vi Người dùng";
                radioCurrentUser.Text = "Chỉ cài đặt cho Người dùng Hiện tại (Khuyên dùng)";
                radioAllUsers.Text = "Cài đặt cho Tất cả Người dùng trên máy tính này";

                lblLocationPrompt.Text = "Trình cài đặt sẽ cài đặt Garvidor vào thư mục sau.";
                lblLocationSubPrompt.Text = "Để tiếp tục, nhấn Tiếp theo. Nếu muốn chọn thư mục khác, nhấn Duyệt.";
                grpLocation.Text = "Thư mục Đích";
                btnBrowse.Text = "&Duyệt...";
                lblSpaceReq.Text = "Yêu cầu tối thiểu 650.0 MB dung lượng đĩa trống (bao gồm các mô hình OCR & dịch thuật).";

                lblTasksPrompt.Text = "Chọn các tác vụ bổ sung bạn muốn thực hiện khi cài đặt Garvidor:";
                grpTasks.Text = "Phím tắt & Tích hợp Hệ thống";
                chkDesktopShortcut.Text = "Tạo phím tắt trên Màn hình nền";
                chkStartMenuShortcut.Text = "Tạo phím tắt trên Menu Start";
                chkContextMenu.Text = "Thêm 'Open with Garvidor' vào Menu chuột phải Windows";
                chkFileAssociations.Text = "Đặt Garvidor làm trình xem mặc định cho các tệp được hỗ trợ";

                lblCompleteTitle.Text = "Hoàn tất Cài đặt Garvidor Thành công";
                lblCompleteDesc.Text = "Quá trình cài đặt Garvidor đã hoàn tất. Nhấn Hoàn thành để thoát.";
                chkLaunchApp.Text = "Khởi chạy Garvidor ngay";
            }
            else if (lang == "id")
            {
                this.Text = "Wisaya Pemasangan Garvidor";
                lblLangPrompt.Text = "Pilih bahasa yang akan digunakan selama pemasangan:";
                lblLangHint.Text = "Klik Lanjut untuk melanjutkan, atau Batal untuk keluar dari Pemasangan.";

                lblExistingPrompt.Text = "Pemasangan Garvidor yang ada terdeteksi di komputer Anda:";
                grpAction.Text = "Opsi Pemasangan";
                radioActionUpdate.Text = "Perbarui Garvidor (Tingkatkan pemasangan yang ada ke versi 1.0.0)";
                radioActionRepair.Text = "Perbaiki Garvidor (Pasang ulang berkas, pintasan & menu klik kanan)";
                radioActionUninstall.Text = "Copot Garvidor (Hapus Garvidor sepenuhnya dari komputer ini)";

                lblScopePrompt.Text = "Silakan pilih cakupan pemasangan:";
                grpScope.Text = "Cakupan Pengguna";
                radioCurrentUser.Text = "Pasang hanya untuk Pengguna Saat Ini (Disarankan)";
                radioAllUsers.Text = "Pasang untuk Semua Pengguna di komputer ini";

                lblLocationPrompt.Text = "Pemasangan akan memasang Garvidor ke dalam folder berikut.";
                lblLocationSubPrompt.Text = "Untuk melanjutkan, klik Lanjut. Jika Anda ingin memilih folder lain, klik Telusuri.";
                grpLocation.Text = "Folder Tujuan";
                btnBrowse.Text = "&Telusuri...";
                lblSpaceReq.Text = "Dibutuhkan setidaknya 650.0 MB ruang disk kosong (termasuk model OCR & penerjemahan).";

                lblTasksPrompt.Text = "Pilih tugas tambahan yang ingin dilakukan saat memasang Garvidor:";
                grpTasks.Text = "Pintasan & Integrasi Sistem";
                chkDesktopShortcut.Text = "Buat pintasan di Desktop";
                chkStartMenuShortcut.Text = "Buat pintasan di Menu Mulai";
                chkContextMenu.Text = "Tambahkan 'Open with Garvidor' ke Menu Klik Kanan Windows";
                chkFileAssociations.Text = "Atur Garvidor sebagai pemirsa default untuk berkas yang didukung";

                lblCompleteTitle.Text = "Pemasangan Garvidor Berhasil Diselesaikan";
                lblCompleteDesc.Text = "Pemasangan telah selesai memasang Garvidor di komputer Anda. Klik Selesai untuk keluar.";
                chkLaunchApp.Text = "Jalankan Garvidor sekarang";
            }
            else
            {
                // Same text as the defaults set in InitStepControls, so switching back to English
                // restores the starting state.
                this.Text = "Garvidor Setup Wizard";
                lblLangPrompt.Text = "Select the language to use during the installation:";
                lblLangHint.Text = "Click Next to continue, or Cancel to exit Setup.";

                lblExistingPrompt.Text = "An existing installation of Garvidor was detected on your computer:";
                grpAction.Text = "Setup Options";
                radioActionUpdate.Text = "Update Garvidor (Upgrade existing installation to version 1.0.0)";
                radioActionRepair.Text = "Repair Garvidor (Reinstall files, shortcuts & right-click context menu)";
                radioActionUninstall.Text = "Uninstall Garvidor (Remove Garvidor completely from this computer)";

                lblScopePrompt.Text = "Please select whether Garvidor should be installed for all users or current user:";
                grpScope.Text = "Installation Scope";
                radioCurrentUser.Text = "Install for Current User only (Recommended)";
                radioAllUsers.Text = "Install for All Users on this computer";

                lblLocationPrompt.Text = "Setup will install Garvidor into the following folder.";
                lblLocationSubPrompt.Text = "To continue, click Next. If you would like to select a different folder, click Browse.";
                grpLocation.Text = "Destination Folder";
                btnBrowse.Text = "B&rowse...";
                lblSpaceReq.Text = "At least 650.0 MB of free disk space is required (includes OCR & translation models).";

                lblTasksPrompt.Text = "Select the additional tasks you would like Setup to perform while installing Garvidor:";
                grpTasks.Text = "Shortcuts & System Integration";
                chkDesktopShortcut.Text = "Create a Desktop shortcut";
                chkStartMenuShortcut.Text = "Create a Start Menu shortcut";
                chkContextMenu.Text = "Add 'Open with Garvidor' to Windows Right-Click Context Menu";
                chkFileAssociations.Text = "Set Garvidor as default viewer / opener for supported files";

                lblCompleteTitle.Text = "Garvidor Setup Completed Successfully";
                lblCompleteDesc.Text = "Setup has finished installing Garvidor on your computer. Click Finish to exit Setup.";
                chkLaunchApp.Text = "Launch Garvidor";
            }
            // Redraws the current page so its header and button captions, which come from
            // UpdateStepHeaderTitle and GetBtnText, follow the new language too. The callers are
            // the constructor and the language combo, which is shown only on page 1, so this call
            // redraws page 1 and never restarts the page 5 work.
            ShowStep(currentStep);
        }

        /// <summary>
        /// Looks up a button word by key, then by currentLang. The keys used are back, next,
        /// cancel, install, uninstall and finish. An unknown language falls to the English default
        /// and an unknown key returns an empty string. For example, key "next" with currentLang
        /// "de" returns "Weiter &gt;".
        /// </summary>
        private string GetBtnText(string key)
        {
            switch (key)
            {
                // The angle brackets are part of the text, giving the "< Back" and "Next >" arrow
                // look.
                case "back":
                    switch (currentLang)
                    {
                        case "es": return "< Atrás";
                        case "fr": return "< Précédent";
                        case "de": return "< Zurück";
                        case "zh": return "< 上一步";
                        case "ja": return "< 戻る";
                        case "hi": return "< पीछे";
                        case "pt": return "< Voltar";
                        case "ru": return "< Назад";
                        case "ar": return "< السابق";
                        case "it": return "< Indietro";
                        case "ko": return "< 이전";
                        case "si": return "< ආපසු";
                        case "ta": return "< பின்";
                        case "vi": return "< Quay lại";
                        case "id": return "< Kembali";
                        // Only the English back and next captions keep an ampersand access key.
                        default: return "< &Back";
                    }
                case "next":
                    switch (currentLang)
                    {
                        case "es": return "Siguiente >";
                        case "fr": return "Suivant >";
                        case "de": return "Weiter >";
                        case "zh": return "下一步 >";
                        case "ja": return "次へ >";
                        case "hi": return "आगे >";
                        case "pt": return "Avançar >";
                        case "ru": return "Далее >";
                        case "ar": return "التالي >";
                        case "it": return "Avanti >";
                        case "ko": return "다음 >";
                        case "si": return "ඊළඟ >";
                        case "ta": return "அடுத்து >";
                        case "vi": return "Tiếp theo >";
                        case "id": return "Lanjut >";
                        default: return "&Next >";
                    }
                case "cancel":
                    switch (currentLang)
                    {
                        case "es": return "Cancelar";
                        case "fr": return "Annuler";
                        case "de": return "Abbrechen";
                        case "zh": return "取消";
                        case "ja": return "キャンセル";
                        case "hi": return "रद्द करें";
                        case "pt": return "Cancelar";
                        case "ru": return "Отмена";
                        case "ar": return "إلغاء";
                        case "it": return "Annulla";
                        case "ko": return "취소";
                        case "si": return "අවලංගු කරන්න";
                        case "ta": return "ரத்துசெய்";
                        case "vi": return "Hủy";
                        case "id": return "Batal";
                        default: return "Cancel";
                    }
                // Also used as the page 5 header title, not only as page 4's button caption.
                case "install":
                    switch (currentLang)
                    {
                        case "es": return "Instalar";
                        case "fr": return "Installer";
                        case "de": return "Installieren";
                        case "zh": return "安装";
                        case "ja": return "インストール";
                        case "hi": return "इंस्टॉल करें";
                        case "pt": return "Instalar";
                        case "ru": return "Установить";
                        case "ar": return "تثبيت";
                        case "it": return "Installa";
                        case "ko": return "설치";
                        case "si": return "ස්ථාපනය කරන්න";
                        case "ta": return "நிறுவு";
                        case "vi": return "Cài đặt";
                        case "id": return "Pasang";
                        default: return "Install";
                    }
                // Used both for page 2's button when Uninstall is checked and for the page 5
                // header during an uninstall.
                case "uninstall":
                    switch (currentLang)
                    {
                        case "es": return "Desinstalar";
                        case "fr": return "Désinstaller";
                        case "de": return "Deinstallieren";
                        case "zh": return "卸载";
                        case "ja": return "アンインストール";
                        case "hi": return "अनइंस्टॉल करें";
                        case "pt": return "Desinstalar";
                        case "ru": return "Удалить";
                        case "ar": return "إلغاء التثبيت";
                        case "it": return "Disinstalla";
                        case "ko": return "제거";
                        case "si": return "අස්ථාපනය කරන්න";
                        case "ta": return "நிறுவல் நீக்கு";
                        case "vi": return "Gỡ cài đặt";
                        case "id": return "Copot";
                        default: return "Uninstall";
                    }
                case "finish":
                    switch (currentLang)
                    {
                        case "es": return "Finalizar";
                        case "fr": return "Terminer";
                        case "de": return "Fertig stellen";
                        case "zh": return "完成";
                        case "ja": return "完了";
                        case "hi": return "समाप्त करें";
                        case "pt": return "Concluir";
                        case "ru": return "Готово";
                        case "ar": return "إنهاء";
                        case "it": return "Fine";
                        case "ko": return "완료";
                        case "si": return "අවසන් කරන්න";
                        case "ta": return "முடி";
                        case "vi": return "Hoàn thành";
                        case "id": return "Selesai";
                        default: return "Finish";
                    }
                default:
                    return "";
            }
        }

        /// <summary>
        /// Sets the header title and subtitle for currentStep and currentLang, so ShowStep must
        /// assign currentStep before calling it. Page 2 has two wordings depending on
        /// isExistingInstall, page 5 reuses the install or uninstall button word, and a step
        /// outside 1 to 6 leaves the header unchanged.
        /// </summary>
        private void UpdateStepHeaderTitle()
        {
            if (currentStep == 1)
            {
                if (currentLang == "es")
                {
                    lblHeaderTitle.Text = "Seleccionar idioma";
                    lblHeaderSubtitle.Text = "Seleccione el idioma que se utilizará durante la instalación.";
                }
                else if (currentLang == "fr")
                {
                    lblHeaderTitle.Text = "Sélectionner la langue";
                    lblHeaderSubtitle.Text = "Sélectionnez la langue à utiliser pendant l'installation.";
                }
                else if (currentLang == "de")
                {
                    lblHeaderTitle.Text = "Sprache auswählen";
                    lblHeaderSubtitle.Text = "Wählen Sie die Sprache für die Installation aus.";
                }
                else if (currentLang == "zh")
                {
                    lblHeaderTitle.Text = "选择安装语言";
                    lblHeaderSubtitle.Text = "选择在安装过程中使用的语言。";
                }
                else if (currentLang == "ja")
                {
                    lblHeaderTitle.Text = "言語の選択";
                    lblHeaderSubtitle.Text = "インストール中に使用する言語を選択します。";
                }
                else if (currentLang == "hi")
                {
                    lblHeaderTitle.Text = "भाषा चुनें";
                    lblHeaderSubtitle.Text = "इंस्टॉलेशन के दौरान उपयोग करने के लिए भाषा चुनें।";
                }
                else if (currentLang == "pt")
                {
                    lblHeaderTitle.Text = "Selecionar Idioma";
                    lblHeaderSubtitle.Text = "Selecione o idioma a ser usado durante a instalação.";
                }
                else if (currentLang == "ru")
                {
                    lblHeaderTitle.Text = "Выбор языка установки";
                    lblHeaderSubtitle.Text = "Выберите язык для использования при установке.";
                }
                else if (currentLang == "ar")
                {
                    lblHeaderTitle.Text = "اختر لغة التثبيت";
                    lblHeaderSubtitle.Text = "اختر اللغة المراد استخدامها أثناء التثبيت.";
                }
                else if (currentLang == "it")
                {
                    lblHeaderTitle.Text = "Seleziona lingua";
                    lblHeaderSubtitle.Text = "Selezionare la lingua da utilizzare durante l'installazione.";
                }
                else if (currentLang == "ko")
                {
                    lblHeaderTitle.Text = "설치 언어 선택";
                    lblHeaderSubtitle.Text = "설치 중에 사용할 언어를 선택하십시오.";
                }
                else if (currentLang == "si")
                {
                    lblHeaderTitle.Text = "ස්ථාපන භාෂාව තෝරන්න";
                    lblHeaderSubtitle.Text = "ස්ථාපනය අතරතුර භාවිත කිරීමට භාෂාව තෝරන්න.";
                }
                else if (currentLang == "ta")
                {
                    lblHeaderTitle.Text = "நிறுவல் மொழியைத் தேர்ந்தெடுக்கவும்";
                    lblHeaderSubtitle.Text = "நிறுவலின் போது பயன்படுத்த வேண்டிய மொழியைத் தேர்ந்தெடுக்கவும்.";
                }
                else if (currentLang == "vi")
                {
                    lblHeaderTitle.Text = "Chọn ngôn ngữ cài đặt";
                    lblHeaderSubtitle.Text = "Chọn ngôn ngữ sử dụng trong quá trình cài đặt.";
                }
                else if (currentLang == "id")
                {
                    lblHeaderTitle.Text = "Pilih Bahasa Pemasangan";
                    lblHeaderSubtitle.Text = "Pilih bahasa yang akan digunakan selama pemasangan.";
                }
                else
                {
                    lblHeaderTitle.Text = "Select Setup Language";
                    lblHeaderSubtitle.Text = "Select the language to use during installation.";
                }
            }
            else if (currentStep == 2)
            {
                // The action and scope pages share step 2, so the header follows the same
                // isExistingInstall test that ShowStep uses to pick the page's controls.
                if (isExistingInstall)
                {
                    if (currentLang == "es")
                    {
                        lblHeaderTitle.Text = "Seleccionar acción";
                        lblHeaderSubtitle.Text = "Se detectó una instalación existente de Garvidor.";
                    }
                    else if (currentLang == "fr")
                    {
                        lblHeaderTitle.Text = "Sélectionner une action";
                        lblHeaderSubtitle.Text = "Une installation existante d'Garvidor a été détectée.";
                    }
                    else if (currentLang == "de")
                    {
                        lblHeaderTitle.Text = "Aktion auswählen";
                        lblHeaderSubtitle.Text = "Eine vorhandene Installation von Garvidor wurde erkannt.";
                    }
                    else if (currentLang == "zh")
                    {
                        lblHeaderTitle.Text = "选择安装操作";
                        lblHeaderSubtitle.Text = "检测到 Garvidor 的现有安装。";
                    }
                    else if (currentLang == "ja")
                    {
                        lblHeaderTitle.Text = "操作の選択";
                        lblHeaderSubtitle.Text = "Garvidor の既存のインストールが検出されました。";
                    }
                    else if (currentLang == "hi")
                    {
                        lblHeaderTitle.Text = "कार्रवाई चुनें";
                        lblHeaderSubtitle.Text = "Garvidor का एक मौजूदा इंस्टॉलेशन मिला है।";
                    }
                    else if (currentLang == "pt")
                    {
                        lblHeaderTitle.Text = "Selecionar Ação";
                        lblHeaderSubtitle.Text = "Foi detetada uma instalação existente do Garvidor.";
                    }
                    else if (currentLang == "ru")
                    {
                        lblHeaderTitle.Text = "Выбор действия";
                        lblHeaderSubtitle.Text = "Обнаружена установленная версия Garvidor.";
                    }
                    else if (currentLang == "ar")
                    {
                        lblHeaderTitle.Text = "إجراء التثبيت";
                        lblHeaderSubtitle.Text = "تم اكتشاف تثبيت حالي لـ Garvidor.";
                    }
                    else if (currentLang == "it")
                    {
                        lblHeaderTitle.Text = "Seleziona azione";
                        lblHeaderSubtitle.Text = "È stata rilevata un'installazione esistente di Garvidor.";
                    }
                    else if (currentLang == "ko")
                    {
                        lblHeaderTitle.Text = "작업 선택";
                        lblHeaderSubtitle.Text = "Anyvio의 기존 설치가 감지되었습니다.";
                    }
                    else if (currentLang == "si")
                    {
                        lblHeaderTitle.Text = "ක්‍රියාව තෝරන්න";
                        lblHeaderSubtitle.Text = "දැනට පවතින Garvidor ස්ථාපනයක් සොයා ගන්නා ලදී.";
                    }
                    else if (currentLang == "ta")
                    {
                        lblHeaderTitle.Text = "செயலைத் தேர்ந்தெடுக்கவும்";
                        lblHeaderSubtitle.Text = "ஏற்கனவே உள்ள Garvidor நிறுவல் கண்டறியப்பட்டது.";
                    }
                    else if (currentLang == "vi")
                    {
                        lblHeaderTitle.Text = "Chọn thao tác";
                        lblHeaderSubtitle.Text = "Đã phát hiện bản cài đặt Garvidor hiện có.";
                    }
                    else if (currentLang == "id")
                    {
                        lblHeaderTitle.Text = "Pilih Tindakan";
                        lblHeaderSubtitle.Text = "Pemasangan Garvidor yang ada terdeteksi.";
                    }
                    else
                    {
                        lblHeaderTitle.Text = "Select Setup Action";
                        lblHeaderSubtitle.Text = "An existing installation of Garvidor was detected.";
                    }
                }
                else
                {
                    if (currentLang == "es")
                    {
                        lblHeaderTitle.Text = "Alcance de la instalación";
                        lblHeaderSubtitle.Text = "Seleccione el modo de instalación para este equipo.";
                    }
                    else if (currentLang == "fr")
                    {
                        lblHeaderTitle.Text = "Portée de l'installation";
                        lblHeaderSubtitle.Text = "Choisissez le mode d'installation sur cet ordinateur.";
                    }
                    else if (currentLang == "de")
                    {
                        lblHeaderTitle.Text = "Installationsbereich";
                        lblHeaderSubtitle.Text = "Wählen Sie den Installationsmodus für diesen Computer.";
                    }
                    else if (currentLang == "zh")
                    {
                        lblHeaderTitle.Text = "选择安装范围";
                        lblHeaderSubtitle.Text = "选择此计算机上的安装模式。";
                    }
                    else if (currentLang == "ja")
                    {
                        lblHeaderTitle.Text = "インストール範囲の選択";
                        lblHeaderSubtitle.Text = "このコンピュータでのインストールモードを選択します。";
                    }
                    else if (currentLang == "hi")
                    {
                        lblHeaderTitle.Text = "इंस्टॉलेशन का दायरा चुनें";
                        lblHeaderSubtitle.Text = "इस कंप्यूटर पर उपयोग मोड चुनें।";
                    }
                    else if (currentLang == "pt")
                    {
                        lblHeaderTitle.Text = "Âmbito da Instalação";
                        lblHeaderSubtitle.Text = "Escolha o modo de instalação neste computador.";
                    }
                    else if (currentLang == "ru")
                    {
                        lblHeaderTitle.Text = "Область установки";
                        lblHeaderSubtitle.Text = "Выберите режим установки для пользователей.";
                    }
                    else if (currentLang == "ar")
                    {
                        lblHeaderTitle.Text = "نطاق التثبيت";
                        lblHeaderSubtitle.Text = "اختر وضع التثبيت للمستخدمين على هذا الكمبيوتر.";
                    }
                    else if (currentLang == "it")
                    {
                        lblHeaderTitle.Text = "Ambito di installazione";
                        lblHeaderSubtitle.Text = "Scegliere la modalità di installazione.";
                    }
                    else if (currentLang == "ko")
                    {
                        lblHeaderTitle.Text = "설치 범위 선택";
                        lblHeaderSubtitle.Text = "이 컴퓨터의 설치 모드를 선택하십시오.";
                    }
                    else if (currentLang == "si")
                    {
                        lblHeaderTitle.Text = "ස්ථාපන පරාසය තෝරන්න";
                        lblHeaderSubtitle.Text = "ස්ථාපන මාදිලිය තෝරන්න.";
                    }
                    else if (currentLang == "ta")
                    {
                        lblHeaderTitle.Text = "நிறுவல் வரம்பைத் தேர்ந்தெடுக்கவும்";
                        lblHeaderSubtitle.Text = "நிறுவல் பயன்முறையைத் தேர்ந்தெடுக்கவும்.";
                    }
                    else if (currentLang == "vi")
                    {
                        lblHeaderTitle.Text = "Phạm vi cài đặt";
                        lblHeaderSubtitle.Text = "Chọn chế độ cài đặt trên máy tính này.";
                    }
                    else if (currentLang == "id")
                    {
                        lblHeaderTitle.Text = "Cakupan Pemasangan";
                        lblHeaderSubtitle.Text = "Pilih mode pemasangan di komputer ini.";
                    }
                    else
                    {
                        lblHeaderTitle.Text = "Select Installation Scope";
                        lblHeaderSubtitle.Text = "Choose installation mode for users on this computer.";
                    }
                }
            }
            else if (currentStep == 3)
            {
                if (currentLang == "es")
                {
                    lblHeaderTitle.Text = "Carpeta de destino";
                    lblHeaderSubtitle.Text = "¿Dónde se debe instalar Garvidor?";
                }
                else if (currentLang == "fr")
                {
                    lblHeaderTitle.Text = "Dossier de destination";
                    lblHeaderSubtitle.Text = "Où Garvidor doit-il être installé ?";
                }
                else if (currentLang == "de")
                {
                    lblHeaderTitle.Text = "Zielordner auswählen";
                    lblHeaderSubtitle.Text = "Wo soll Garvidor installiert werden?";
                }
                else if (currentLang == "zh")
                {
                    lblHeaderTitle.Text = "选择目标位置";
                    lblHeaderSubtitle.Text = "将 Garvidor 安装到哪里？";
                }
                else if (currentLang == "ja")
                {
                    lblHeaderTitle.Text = "インストール先の選択";
                    lblHeaderSubtitle.Text = "Garvidor をどこにインストールしますか？";
                }
                else if (currentLang == "hi")
                {
                    lblHeaderTitle.Text = "गंतव्य स्थान चुनें";
                    lblHeaderSubtitle.Text = "Garvidor को कहां इंस्टॉल किया जाना चाहिए?";
                }
                else if (currentLang == "pt")
                {
                    lblHeaderTitle.Text = "Pasta de Destino";
                    lblHeaderSubtitle.Text = "Onde deve o Garvidor ser instalado?";
                }
                else if (currentLang == "ru")
                {
                    lblHeaderTitle.Text = "Папка назначения";
                    lblHeaderSubtitle.Text = "Куда следует установить Garvidor?";
                }
                else if (currentLang == "ar")
                {
                    lblHeaderTitle.Text = "اختر مجلد الوجهة";
                    lblHeaderSubtitle.Text = "أين يجب تثبيت Garvidor؟";
                }
                else if (currentLang == "it")
                {
                    lblHeaderTitle.Text = "Cartella di destinazione";
                    lblHeaderSubtitle.Text = "Dove installare Garvidor?";
                }
                else if (currentLang == "ko")
                {
                    lblHeaderTitle.Text = "대상 위치 선택";
                    lblHeaderSubtitle.Text = "Anyvio를 어디에 설치하시겠습니까?";
                }
                else if (currentLang == "si")
                {
                    lblHeaderTitle.Text = "ගමනාන්ත ස්ථානය තෝරන්න";
                    lblHeaderSubtitle.Text = "Garvidor ස්ථාපනය කළ යුත්තේ කොතැනටද?";
                }
                else if (currentLang == "ta")
                {
                    lblHeaderTitle.Text = "இலக்கு இடத்தைத் தேர்ந்தெடுக்கவும்";
                    lblHeaderSubtitle.Text = "Garvidor எங்கே நிறுவப்பட வேண்டும்?";
                }
                else if (currentLang == "vi")
                {
                    lblHeaderTitle.Text = "Chọn vị trí đích";
                    lblHeaderSubtitle.Text = "Nơi nào sẽ cài đặt Garvidor?";
                }
                else if (currentLang == "id")
                {
                    lblHeaderTitle.Text = "Pilih Lokasi Tujuan";
                    lblHeaderSubtitle.Text = "Di mana Garvidor harus dipasang?";
                }
                else
                {
                    lblHeaderTitle.Text = "Select Destination Location";
                    lblHeaderSubtitle.Text = "Where should Garvidor be installed?";
                }
            }
            else if (currentStep == 4)
            {
                if (currentLang == "es")
                {
                    lblHeaderTitle.Text = "Tareas adicionales";
                    lblHeaderSubtitle.Text = "¿Qué tareas adicionales se deben realizar?";
                }
                else if (currentLang == "fr")
                {
                    lblHeaderTitle.Text = "Tâches supplémentaires";
                    lblHeaderSubtitle.Text = "Quelles tâches supplémentaires exécuter ?";
                }
                else if (currentLang == "de")
                {
                    lblHeaderTitle.Text = "Zusätzliche Aufgaben";
                    lblHeaderSubtitle.Text = "Welche zusätzlichen Aufgaben sollen ausgeführt werden?";
                }
                else if (currentLang == "zh")
                {
                    lblHeaderTitle.Text = "选择附加任务";
                    lblHeaderSubtitle.Text = "想要执行哪些附加任务？";
                }
                else if (currentLang == "ja")
                {
                    lblHeaderTitle.Text = "追加タスクの選択";
                    lblHeaderSubtitle.Text = "どの追加タスクを実行しますか？";
                }
                else if (currentLang == "hi")
                {
                    lblHeaderTitle.Text = "अतिरिक्त कार्य चुनें";
                    lblHeaderSubtitle.Text = "कौन से अतिरिक्त कार्य किए जाने चाहिए?";
                }
                else if (currentLang == "pt")
                {
                    lblHeaderTitle.Text = "Tarefas Adicionais";
                    lblHeaderSubtitle.Text = "Que tarefas adicionais devem ser executadas?";
                }
                else if (currentLang == "ru")
                {
                    lblHeaderTitle.Text = "Дополнительные задачи";
                    lblHeaderSubtitle.Text = "Какие дополнительные задачи выполнить?";
                }
                else if (currentLang == "ar")
                {
                    lblHeaderTitle.Text = "المهام الإضافية";
                    lblHeaderSubtitle.Text = "ما هي المهام الإضافية التي تريد تنفيذها؟";
                }
                else if (currentLang == "it")
                {
                    lblHeaderTitle.Text = "Attività aggiuntive";
                    lblHeaderSubtitle.Text = "Quali attività aggiuntive eseguire?";
                }
                else if (currentLang == "ko")
                {
                    lblHeaderTitle.Text = "추가 작업 선택";
                    lblHeaderSubtitle.Text = "어떤 추가 작업을 수행하시겠습니까?";
                }
                else if (currentLang == "si")
                {
                    lblHeaderTitle.Text = "අමතර කාර්යයන් තෝරන්න";
                    lblHeaderSubtitle.Text = "සිදු කළ යුතු අමතර කාර්යයන් මොනවාද?";
                }
                else if (currentLang == "ta")
                {
                    lblHeaderTitle.Text = "கூடுதல் பணிகளைத் தேர்ந்தெடுக்கவும்";
                    lblHeaderSubtitle.Text = "என்ன கூடுதல் பணிகள் செய்யப்பட வேண்டும்?";
                }
                else if (currentLang == "vi")
                {
                    lblHeaderTitle.Text = "Chọn tác vụ bổ sung";
                    lblHeaderSubtitle.Text = "Những tác vụ bổ sung nào cần thực hiện?";
                }
                else if (currentLang == "id")
                {
                    lblHeaderTitle.Text = "Pilih Tugas Tambahan";
                    lblHeaderSubtitle.Text = "Tugas tambahan apa yang harus dilakukan?";
                }
                else
                {
                    lblHeaderTitle.Text = "Select Additional Tasks";
                    lblHeaderSubtitle.Text = "Which additional tasks should be performed?";
                }
            }
            else if (currentStep == 5)
            {
                // For example, an uninstall with currentLang "fr" gives the title "Désinstaller",
                // the same word as the page 2 button.
                lblHeaderTitle.Text = radioActionUninstall.Checked ?
                    GetBtnText("uninstall") : GetBtnText("install");
                // Unlike the other subtitles, this one is the same text in every language.
                lblHeaderSubtitle.Text = "Please wait...";
            }
            else if (currentStep == 6)
            {
                if (currentLang == "es")
                {
                    lblHeaderTitle.Text = "Instalación completada";
                    lblHeaderSubtitle.Text = "El instalador ha terminado de instalar Garvidor.";
                }
                else if (currentLang == "fr")
                {
                    lblHeaderTitle.Text = "Installation terminée";
                    lblHeaderSubtitle.Text = "L'installation d'Garvidor est terminée.";
                }
                else if (currentLang == "de")
                {
                    lblHeaderTitle.Text = "Setup abgeschlossen";
                    lblHeaderSubtitle.Text = "Setup hat die Installation abgeschlossen.";
                }
                else if (currentLang == "zh")
                {
                    lblHeaderTitle.Text = "完成 Garvidor 安装";
                    lblHeaderSubtitle.Text = "安装程序已完成 Garvidor 的安装。";
                }
                else if (currentLang == "ja")
                {
                    lblHeaderTitle.Text = "セットアップの完了";
                    lblHeaderSubtitle.Text = "Garvidor のセットアップが完了しました。";
                }
                else if (currentLang == "hi")
                {
                    lblHeaderTitle.Text = "सेटअप पूरा हुआ";
                    lblHeaderSubtitle.Text = "सेटअप ने Garvidor इंस्टॉल करना पूरा कर लिया है।";
                }
                else if (currentLang == "pt")
                {
                    lblHeaderTitle.Text = "Instalação Concluída";
                    lblHeaderSubtitle.Text = "A instalação do Garvidor foi concluída.";
                }
                else if (currentLang == "ru")
                {
                    lblHeaderTitle.Text = "Завершение установки Garvidor";
                    lblHeaderSubtitle.Text = "Установка Garvidor на ваш компьютер завершена.";
                }
                else if (currentLang == "ar")
                {
                    lblHeaderTitle.Text = "اكتمل التثبيت";
                    lblHeaderSubtitle.Text = "انتهى البرنامج من تثبيت Garvidor.";
                }
                else if (currentLang == "it")
                {
                    lblHeaderTitle.Text = "Installazione completata";
                    lblHeaderSubtitle.Text = "L'installazione di Garvidor è stata completata.";
                }
                else if (currentLang == "ko")
                {
                    lblHeaderTitle.Text = "설치 완료";
                    lblHeaderSubtitle.Text = "Garvidor 설치가 완료되었습니다.";
                }
                else if (currentLang == "si")
                {
                    lblHeaderTitle.Text = "ස්ථාපනය අවසන් විය";
                    lblHeaderSubtitle.Text = "Garvidor ස්ථාපනය කර අවසන්.";
                }
                else if (currentLang == "ta")
                {
                    lblHeaderTitle.Text = "நிறுவல் முடிந்தது";
                    lblHeaderSubtitle.Text = "Garvidor நிறுவல் முடிந்தது.";
                }
                else if (currentLang == "vi")
                {
                    lblHeaderTitle.Text = "Hoàn tất cài đặt";
                    lblHeaderSubtitle.Text = "Trình cài đặt đã hoàn tất cài đặt Garvidor.";
                }
                else if (currentLang == "id")
                {
                    lblHeaderTitle.Text = "Pemasangan Selesai";
                    lblHeaderSubtitle.Text = "Pemasangan telah selesai memasang Garvidor.";
                }
                else
                {
                    lblHeaderTitle.Text = "Completing the Garvidor Setup Wizard";
                    lblHeaderSubtitle.Text = "Setup has finished installing Garvidor on your computer.";
                }
            }
        }

        /// <summary>
        /// The single place that changes pages. It records the step, empties the content panel,
        /// resets the buttons, refreshes header and captions, then adds that page's controls.
        /// Entering page 5 also starts the background work, so each call with 5 begins a new run.
        /// </summary>
        private void ShowStep(int step)
        {
            // Assigned first, because UpdateStepHeaderTitle and the uninstall radio handler read
            // currentStep.
            currentStep = step;
            // Clear detaches the previous page's controls without disposing them, so the same
            // instances, with their typed text and checked states, can be added again when the
            // user returns.
            contentPanel.Controls.Clear();

            // True only on pages 2 to 4: page 1 has nothing before it and pages 5 and 6 cannot go
            // back. For example, step 3 gives true and step 5 false.
            btnBack.Enabled = step > 1 && step < 5;
            // Reset on every page so each page starts from the same state; the page branches below
            // override it where needed.
            btnNext.Enabled = true;
            btnCancel.Enabled = true;

            UpdateStepHeaderTitle();
            btnBack.Text = GetBtnText("back");
            btnCancel.Text = GetBtnText("cancel");

            if (step == 1)
            {
                contentPanel.Controls.Add(lblLangPrompt);
                contentPanel.Controls.Add(comboLanguage);
                contentPanel.Controls.Add(lblLangHint);
                btnNext.Text = GetBtnText("next");
            }
            else if (step == 2)
            {
                // With an install detected, page 2 offers the actions; otherwise it offers the
                // scope choice.
                if (isExistingInstall)
                {
                    contentPanel.Controls.Add(lblExistingPrompt);
                    contentPanel.Controls.Add(grpAction);
                    // Set here as well as in the radio handler, because returning to page 2 with
                    // Uninstall still checked fires no CheckedChanged event.
                    btnNext.Text = radioActionUninstall.Checked ? GetBtnText("uninstall") : GetBtnText("next");
                }
                else
                {
                    contentPanel.Controls.Add(lblScopePrompt);
                    contentPanel.Controls.Add(grpScope);
                    btnNext.Text = GetBtnText("next");
                }
            }
            else if (step == 3)
            {
                contentPanel.Controls.Add(lblLocationPrompt);
                contentPanel.Controls.Add(lblLocationSubPrompt);
                contentPanel.Controls.Add(grpLocation);
                contentPanel.Controls.Add(lblSpaceReq);
                btnNext.Text = GetBtnText("next");
            }
            else if (step == 4)
            {
                contentPanel.Controls.Add(lblTasksPrompt);
                contentPanel.Controls.Add(grpTasks);
                // Page 4's button starts the work, so it reads Install.
                btnNext.Text = GetBtnText("install");
            }
            else if (step == 5)
            {
                // All three buttons are disabled while the worker runs, so no button click can
                // change page or close the wizard mid-install.
                btnBack.Enabled = false;
                btnNext.Enabled = false;
                btnCancel.Enabled = false;

                contentPanel.Controls.Add(lblStatus);
                contentPanel.Controls.Add(progressBar);
                contentPanel.Controls.Add(lblDetailStatus);

                // Returns as soon as the worker starts. The worker's completion handler calls
                // ShowStep(6), or closes the form on error.
                PerformInstallation();
            }
            else if (step == 6)
            {
                btnBack.Enabled = false;
                btnNext.Enabled = true;
                // Next becomes Finish. HandleNext handles the page 6 click by optionally launching
                // the app and closing.
                btnNext.Text = GetBtnText("finish");
                btnCancel.Enabled = false;

                contentPanel.Controls.Add(lblCompleteTitle);
                contentPanel.Controls.Add(lblCompleteDesc);
                // After an uninstall the launch option is left off the page, since the app has
                // just been removed.
                if (!radioActionUninstall.Checked)
                {
                    contentPanel.Controls.Add(chkLaunchApp);
                }
            }
        }

        /// <summary>
        /// Decides where Next leads from the current page. Pages 1 to 3 advance by one, page 4
        /// starts the work and page 6 finishes; page 5 needs no case because its button is
        /// disabled. Any exception closes the wizard.
        /// </summary>
        private void HandleNext()
        {
            try
            {
                // Uninstall skips the location and task pages and goes straight to the work step.
                // The folder it works on is the detected location, whatever the path box holds.
                if (currentStep == 2 && isExistingInstall && radioActionUninstall.Checked)
                {
                    ShowStep(5);
                    return;
                }

                // For example, on page 2 with Update chosen this goes to page 3, which shows the
                // detected folder prefilled.
                if (currentStep < 4)
                {
                    ShowStep(currentStep + 1);
                }
                else if (currentStep == 4)
                {
                    // Page 4 leads to the work page, which starts PerformInstallation as soon as
                    // it is shown.
                    ShowStep(5);
                }
                else if (currentStep == 6)
                {
                    // Finish
                    string finalExe = Path.Combine(txtInstallPath.Text, "Garvidor.exe");
                    // Three conditions: not an uninstall, the launch box ticked, and Garvidor.exe
                    // present under the folder in the path box, which no page after the work step
                    // shows for editing.
                    if (!radioActionUninstall.Checked && chkLaunchApp.Checked && File.Exists(finalExe))
                    {
                        try
                        {
                            ProcessStartInfo psi = new ProcessStartInfo();
                            psi.FileName = finalExe;
                            // UseShellExecute starts the file through the shell, and the working
                            // directory is the install folder, so relative paths the app uses
                            // resolve there.
                            psi.UseShellExecute = true;
                            psi.WorkingDirectory = txtInstallPath.Text;
                            Process.Start(psi);
                        }
                        catch
                        {
                            // If the direct start throws, Explorer is asked to open the quoted
                            // executable path instead. A failure there is ignored too, and the
                            // form still closes.
                            try
                            {
                                ProcessStartInfo fallback = new ProcessStartInfo();
                                fallback.FileName = "explorer.exe";
                                fallback.Arguments = "\"" + finalExe + "\"";
                                fallback.UseShellExecute = true;
                                Process.Start(fallback);
                            }
                            catch { }
                        }
                    }
                    // Finish always closes the wizard, whether or not the app was started.
                    this.Close();
                }
            }
            catch
            {
                // Any exception while moving between pages ends the wizard rather than leaving it
                // on a half-built page.
                this.Close();
            }
        }

        /// <summary>
        /// Runs the install, repair or uninstall on a BackgroundWorker so the window keeps painting
        /// during a long extraction. The worker reads control states directly and sends label
        /// updates through Invoke. On completion it shows page 6, or reports the error and closes.
        /// </summary>
        private void PerformInstallation()
        {
            // A new worker for each run; it is not kept in a field.
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += (s, e) =>
            {
                // Read once at the start. Every later install or repair step of this run uses this
                // folder. Uninstall works on the detected location instead, since the box may still
                // hold a folder typed on step 3 before going back to step 2.
                string targetDir = txtInstallPath.Text;

                // Terminate running Garvidor processes before updating / uninstalling to avoid file-lock errors
                KillRunningGarvidorProcesses(targetDir);

                // Update and repair take the same path: both extract the payload over the existing
                // files and rewrite all registrations.
                if (isExistingInstall && radioActionUninstall.Checked)
                {
                    // Perform Uninstallation
                    lblStatus.Invoke(new MethodInvoker(() => lblStatus.Text = "Uninstalling Garvidor..."));
                    // Passes the detected folder, not the path box, as the folder to delete.
                    PerformUninstallation(existingInstallLocation);
                }
                else
                {
                    // Perform Installation / Repair

                    if (!Directory.Exists(targetDir))
                    {
                        // CreateDirectory also creates any missing parent folders, e.g. a chosen
                        // C:\Apps\Garvidor where C:\Apps does not exist yet.
                        Directory.CreateDirectory(targetDir);
                    }

                    // Extract embedded Payload.zip
                    Assembly assembly = Assembly.GetExecutingAssembly();
                    // The resource name must match exactly. When no resource of that name is
                    // embedded the stream is null, nothing is extracted, and the shortcut and
                    // registry steps below still run.
                    using (Stream stream = assembly.GetManifestResourceStream("Payload.zip"))
                    {
                        if (stream != null)
                        {
                            using (ZipArchive archive = new ZipArchive(stream, ZipArchiveMode.Read))
                            {
                                // Entries are processed in archive order, and each one gets its
                                // parent folder created before extraction.
                                foreach (ZipArchiveEntry entry in archive.Entries)
                                {
                                    // FullName keeps the entry's relative path. For example,
                                    // "models/ocr.bin" under C:\Apps\Garvidor lands in the folder
                                    // C:\Apps\Garvidor\models.
                                    string destPath = Path.Combine(targetDir, entry.FullName);
                                    string destDir = Path.GetDirectoryName(destPath);
                                    if (!Directory.Exists(destDir))
                                        Directory.CreateDirectory(destDir);

                                    // A folder entry has an empty Name, because its FullName ends
                                    // with a slash, so creating the folder above is all it needs.
                                    if (!string.IsNullOrEmpty(entry.Name))
                                    {
                                        // Overwrites existing files and retries with process
                                        // termination if a file is locked. After five failed tries
                                        // the exception ends the worker and reaches
                                        // RunWorkerCompleted.
                                        SafeExtractEntry(entry, destPath, targetDir);
                                    }
                                    // Invoke blocks the worker until the UI thread has applied the
                                    // text, once per entry, folder entries included.
                                    lblDetailStatus.Invoke(new MethodInvoker(() => lblDetailStatus.Text = "Extracting: " + entry.Name));
                                }
                            }
                        }
                    }

                    // Built from the chosen folder whether or not the payload contained
                    // Garvidor.exe. The shortcuts and registry entries below all point at this
                    // path.
                    string exePath = Path.Combine(targetDir, "Garvidor.exe");

                    // Shortcuts
                    if (chkDesktopShortcut.Checked)
                    {
                        // Any type other than "Desktop" makes CreateShortcut use the Start Menu
                        // Programs folder.
                        CreateShortcut("Desktop", "Garvidor.lnk", exePath);
                    }
                    if (chkStartMenuShortcut.Checked)
                    {
                        CreateShortcut("StartMenu", "Garvidor.lnk", exePath);
                    }

                    // Context Menu
                    if (chkContextMenu.Checked)
                    {
                        RegisterContextMenu(exePath);
                    }

                    // File Associations
                    if (chkFileAssociations.Checked)
                    {
                        // The ".pdf" entry that RegisterWebBrowser writes under Capabilities names
                        // the ProgID "Garvidor.pdf", which this call creates. The browser
                        // registration and the uninstall entry after it run regardless of the task
                        // boxes.
                        RegisterFileAssociations(exePath);
                    }

                    // Web Browser Registration (register as a Windows browser candidate)
                    RegisterWebBrowser(exePath);

                    // Register in Add/Remove Programs
                    RegisterUninstall(targetDir, exePath);
                }
            };
            // Runs after DoWork ends. e.Error carries an exception that escaped DoWork, such as a
            // folder that could not be created or an entry still locked after five tries.
            bw.RunWorkerCompleted += (s, e) =>
            {
                if (e.Error != null)
                {
                    // The message shows only the exception text, and the form closes without
                    // reaching page 6.
                    MessageBox.Show("Installation error: " + e.Error.Message, "Garvidor Setup Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.Close();
                }
                else
                {
                    // Page 6's texts hold install wording by default; for an uninstall they are
                    // replaced here before the page is shown.
                    if (isExistingInstall && radioActionUninstall.Checked)
                    {
                        lblCompleteTitle.Text = "Garvidor Has Been Uninstalled";
                        lblCompleteDesc.Text = "Garvidor has been successfully removed from your computer.";
                    }
                    ShowStep(6);
                }
            };
            // Starts DoWork on a thread-pool thread and returns immediately to ShowStep.
            bw.RunWorkerAsync();
        }

        // Terminate running Garvidor processes that may hold locks on installed files
        internal static void KillRunningGarvidorProcesses(string targetDir)
        {
            // The wizard's own process is skipped, so a setup process that happens to be named
            // Garvidor does not end itself.
            int currentPid = Process.GetCurrentProcess().Id;
            // The outer try also covers GetProcesses itself. If listing processes fails, nothing
            // is ended and the caller carries on.
            try
            {
                // Matching is by process name only, case-insensitive, against "Garvidor" and
                // "omnireader". Any process with either name is ended, wherever its executable
                // lives.
                Process[] allProcs = Process.GetProcesses();
                // GetProcesses returns a snapshot, so a process may exit between the snapshot and
                // the checks below.
                foreach (Process p in allProcs)
                {
                    // Each process has its own try, because reading Id or ProcessName of a process
                    // that has exited or cannot be inspected throws, and one such case must not
                    // stop the scan.
                    try
                    {
                        if (p.Id == currentPid) continue;

                        // Process names carry no ".exe" suffix, so "Garvidor" matches a running
                        // Garvidor.exe.
                        string pName = p.ProcessName;
                        // Kill standard Garvidor / OmniReader host processes
                        if (pName.Equals("Garvidor", StringComparison.OrdinalIgnoreCase) ||
                            pName.Equals("omnireader", StringComparison.OrdinalIgnoreCase))
                        {
                            // Asks the process to close its main window first, but Kill follows at
                            // once without waiting for an answer.
                            try { p.CloseMainWindow(); } catch { }
                            try
                            {
                                p.Kill();
                                // Waits at most 1500 ms for each killed process, so three matching
                                // processes can add up to 4.5 seconds before the caller continues.
                                p.WaitForExit(1500);
                            }
                            catch { }
                        }
                    }
                    catch { }
                }
            }
            catch { }
        }

        // Extract zip entry, retrying after terminating processes that lock the file
        internal static void SafeExtractEntry(ZipArchiveEntry entry, string destPath, string targetDir)
        {
            // Five attempts with four one-second pauses between them. The catch takes any
            // exception, not only a sharing violation.
            int maxRetries = 5;
            for (int attempt = 1; attempt <= maxRetries; attempt++)
            {
                try
                {
                    // true allows overwriting an existing file, which update and repair rely on.
                    entry.ExtractToFile(destPath, true);
                    return; // Success!
                }
                catch (Exception)
                {
                    // On the fifth failure the exception is rethrown to the worker. For example, a
                    // file locked through all attempts costs four kill scans and four pauses of
                    // 1000 ms before failing.
                    if (attempt >= maxRetries)
                        throw;

                    // File is locked - kill again and retry
                    KillRunningGarvidorProcesses(targetDir);
                    // Gives the ended processes time to release their file handles before the next
                    // try.
                    System.Threading.Thread.Sleep(1000);
                }
            }
        }

        /// <summary>
        /// Removes the install in a fixed order: end running processes, collect candidate folders,
        /// delete shortcuts, remove registry entries in both hives, notify the shell, and only then
        /// delete the folders, so files are no longer in use and no entry points at them when they
        /// go.
        /// </summary>
        private void PerformUninstallation(string targetDir)
        {
            // Kill processes first
            KillRunningGarvidorProcesses(targetDir);

            // Known install directories
            List<string> installCandidates = new List<string>();
            // The wizard passes the detected location as targetDir, so the same folder appears
            // twice. The Exists check below makes the second delete a no-op.
            if (!string.IsNullOrEmpty(targetDir)) installCandidates.Add(targetDir);
            if (!string.IsNullOrEmpty(existingInstallLocation)) installCandidates.Add(existingInstallLocation);

            // Both default locations are added whichever scope was used; each is deleted only if
            // it exists.
            string localApp = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            installCandidates.Add(Path.Combine(localApp, "Programs", "Garvidor"));

            string progFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            installCandidates.Add(Path.Combine(progFiles, "Garvidor"));

            // 1. Remove shortcuts from all known locations (Desktop, Programs, Start Menu, common folders)
            RemoveShortcutCandidates();

            // 2. Remove registry keys & file associations
            try { Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\*\shell\Open with Garvidor", false); } catch { }
            // Every registry removal sits in its own try and passes false for
            // throwOnMissingSubKey, so an absent key is a no-op and an access error under
            // HKEY_LOCAL_MACHINE does not stop the remaining steps.
            try { Registry.LocalMachine.DeleteSubKeyTree(@"Software\Classes\*\shell\Open with Garvidor", false); } catch { }

            // Same verb name under Directory, which holds verbs for folders rather than files.
            try { Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\Directory\shell\Open with Garvidor", false); } catch { }
            try { Registry.LocalMachine.DeleteSubKeyTree(@"Software\Classes\Directory\shell\Open with Garvidor", false); } catch { }

            // Removes the Open With identity, with its open command and SupportedProtocols, that
            // RegisterFileAssociations and RegisterWebBrowser write.
            try { Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\Applications\Garvidor.exe", false); } catch { }
            try { Registry.LocalMachine.DeleteSubKeyTree(@"Software\Classes\Applications\Garvidor.exe", false); } catch { }

            // For each of these, the Garvidor ProgID class, the per-user default class value that
            // names it and the per-user Explorer Open With entries are cleared. The list holds
            // every type RegisterFileAssociations registers.
            string[] extensions = {
                ".pdf", ".docx", ".doc", ".xlsx", ".xls", ".csv", ".tsv",
                ".png", ".jpg", ".jpeg", ".gif", ".webp", ".bmp", ".svg", ".ico", ".avif",
                ".mp4", ".webm", ".mkv", ".avi", ".mov", ".mpeg", ".mpg", ".m2v", ".m4v",
                ".wmv", ".asf", ".flv", ".3gp",
                ".mp3", ".wav", ".ogg", ".m4a", ".flac",
                ".txt", ".md", ".json", ".js", ".py", ".html", ".css",
                ".htm", ".xhtml", ".markdown", ".log", ".jsx", ".ts", ".tsx", ".java", ".cpp", ".c", ".xml", ".yaml", ".yml"
            };

            foreach (string ext in extensions)
            {
                // Same ProgID naming as RegisterFileAssociations: ".pdf" becomes "Garvidor.pdf".
                string progId = "Garvidor" + ext;
                // Deleting the tree also removes the ProgID's DefaultIcon and shell\open\command
                // subkeys.
                try { Registry.CurrentUser.DeleteSubKeyTree("Software\\Classes\\" + progId, false); } catch { }
                try { Registry.LocalMachine.DeleteSubKeyTree("Software\\Classes\\" + progId, false); } catch { }
                try
                {
                    // The default class is cleared only while it still names the Garvidor ProgID,
                    // so a handler the user picked later keeps the type.
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Classes\\" + ext, true))
                    {
                        // GetValue("") reads the unnamed default value. "as string" gives null for
                        // a missing or non-string value, and Equals(null) is false, so nothing is
                        // deleted then.
                        if (key != null && progId.Equals(key.GetValue("") as string)) key.DeleteValue("", false);
                    }
                }
                catch { }

                try
                {
                    // Opened writable. A missing key returns null and is skipped.
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\FileExts\\" + ext + "\\OpenWithProgids", true))
                    {
                        if (key != null)
                        {
                            try { key.DeleteValue(progId, false); } catch { }
                            // A value named Garvidor.exe is removed as well, if present.
                            try { key.DeleteValue("Garvidor.exe", false); } catch { }
                        }
                    }
                }
                catch { }
                try
                {
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\FileExts\\" + ext + "\\OpenWithList", true))
                    {
                        if (key != null)
                        {
                            // The value names are copied into an array before the loop, so
                            // deleting values inside it does not disturb the iteration.
                            string[] names = key.GetValueNames();
                            foreach (string name in names)
                            {
                                object val = key.GetValue(name);
                                // The comparison ignores case, so "garvidor.exe" also matches.
                                // Non-string data is compared through ToString.
                                if (val != null && val.ToString().Equals("Garvidor.exe", StringComparison.OrdinalIgnoreCase))
                                {
                                    // Only matching entries are deleted; other programs listed
                                    // under the same extension stay.
                                    try { key.DeleteValue(name, false); } catch { }
                                }
                            }
                        }
                    }
                }
                catch { }
            }

            // Uninstall info & RegisteredApplications
            try { Registry.CurrentUser.DeleteSubKeyTree(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\Garvidor", false); } catch { }
            // Removing this key stops CheckExistingInstallation from finding the install next
            // time, unless Garvidor.exe is left under the default per-user folder.
            try { Registry.LocalMachine.DeleteSubKeyTree(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\Garvidor", false); } catch { }
            // Removes the browser client key that RegisterWebBrowser writes in both hives.
            try { Registry.CurrentUser.DeleteSubKeyTree(@"Software\Clients\StartMenuInternet\Garvidor", false); } catch { }
            try { Registry.LocalMachine.DeleteSubKeyTree(@"Software\Clients\StartMenuInternet\Garvidor", false); } catch { }
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\RegisteredApplications", true))
                {
                    // The RegisteredApplications key itself stays because it is shared; only the
                    // Garvidor value is deleted.
                    if (key != null) key.DeleteValue("Garvidor", false);
                }
            }
            catch { }
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\RegisteredApplications", true))
                {
                    if (key != null) key.DeleteValue("Garvidor", false);
                }
            }
            catch { }

            // Cleanup custom URL protocols / HTML browser ProgIDs
            try { Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\GarvidorHTML", false); } catch { }
            // Removes the GarvidorHTML class, with its icon, command and Application subkeys, from
            // both hives.
            try { Registry.LocalMachine.DeleteSubKeyTree(@"Software\Classes\GarvidorHTML", false); } catch { }
            // Only the GarvidorHTML value is removed. The http and https keys themselves stay, since
            // other handlers use them too.
            try { using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Classes\http\OpenWithProgids", true)) { if (key != null) key.DeleteValue("GarvidorHTML", false); } } catch { }
            // Each value is removed only when its key exists; a missing key returns null and is
            // skipped.
            try { using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Classes\https\OpenWithProgids", true)) { if (key != null) key.DeleteValue("GarvidorHTML", false); } } catch { }

            // Notify shell of registry / icon association removal immediately
            Program.SHChangeNotify(0x08000000, 0, IntPtr.Zero, IntPtr.Zero);

            // Delete all installation folders
            foreach (string dir in installCandidates)
            {
                // Each folder has its own try, so a folder that cannot be removed, such as one
                // holding a file still open, does not affect the others. The failure is silent.
                try
                {
                    if (Directory.Exists(dir))
                    {
                        // The recursive delete removes every file and subfolder, including any the
                        // user added there.
                        Directory.Delete(dir, true);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Deletes Garvidor.lnk and any folder named Garvidor in each desktop and Start Menu location,
        /// both per user and common. Each location is also tried with a Programs subfolder, which
        /// reaches Start Menu\Programs. A folder named Garvidor directly on the desktop is removed
        /// with all its contents.
        /// </summary>
        private void RemoveShortcutCandidates()
        {
            // Per-user and common variants of Desktop, Programs and Start Menu. CreateShortcut
            // writes to Desktop and Programs, so both of its shortcuts are covered.
            Environment.SpecialFolder[] folders = {
                Environment.SpecialFolder.Desktop,
                Environment.SpecialFolder.CommonDesktopDirectory,
                Environment.SpecialFolder.Programs,
                Environment.SpecialFolder.CommonPrograms,
                Environment.SpecialFolder.StartMenu,
                Environment.SpecialFolder.CommonStartMenu
            };

            foreach (Environment.SpecialFolder s in folders)
            {
                try
                {
                    string folder = Environment.GetFolderPath(s);
                    // GetFolderPath returns an empty string for a folder that does not exist on
                    // this system; such entries are skipped.
                    if (string.IsNullOrEmpty(folder)) continue;

                    // Garvidor.lnk directly in the folder. The Desktop entry finds the desktop
                    // shortcut and the Programs entry finds the Start Menu one.
                    string lnk = Path.Combine(folder, "Garvidor.lnk");
                    if (File.Exists(lnk)) File.Delete(lnk);

                    // For StartMenu, the Start Menu folder itself, this reaches Start
                    // Menu\Programs\Garvidor.lnk, the same file the Programs entry finds directly.
                    string lnkProg = Path.Combine(folder, "Programs", "Garvidor.lnk");
                    if (File.Exists(lnkProg)) File.Delete(lnkProg);

                    // A Garvidor subfolder in any of the locations is removed with its contents.
                    string dir = Path.Combine(folder, "Garvidor");
                    if (Directory.Exists(dir))
                    {
                        // An inner try, so a folder that cannot be deleted does not stop the check
                        // of the Programs subfolder below.
                        try { Directory.Delete(dir, true); } catch { }
                    }

                    string dirProg = Path.Combine(folder, "Programs", "Garvidor");
                    if (Directory.Exists(dirProg))
                    {
                        try { Directory.Delete(dirProg, true); } catch { }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Adds an "Open with Garvidor" verb for every file type under the current user's classes.
        /// The verb shows the executable's first icon, and its command passes the clicked file as
        /// one quoted argument. Any failure is swallowed and leaves no verb.
        /// </summary>
        private void RegisterContextMenu(string exePath)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Classes\*\shell\Open with Garvidor"))
                {
                    if (key != null)
                    {
                        key.SetValue("Icon", exePath + ",0");
                        using (RegistryKey cmdKey = key.CreateSubKey("command"))
                        {
                            // For an install in C:\Apps\Garvidor this stores
                            // "C:\Apps\Garvidor\Garvidor.exe" "%1". The shell replaces %1 with the
                            // file's path, and the quotes keep paths with spaces together as one
                            // argument.
                            cmdKey.SetValue("", "\"" + exePath + "\" \"%1\"");
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Working only under the current user, it registers an Open With identity for the
        /// executable and, for each listed extension, a Garvidor ProgID with a type name, icon and
        /// open command. It makes that ProgID the extension's default class and lists it under
        /// Explorer's OpenWithProgids. One try surrounds everything, so an exception at one
        /// extension leaves the later ones unregistered.
        /// </summary>
        private void RegisterFileAssociations(string exePath)
        {
            try
            {
                string baseDir = Path.GetDirectoryName(exePath);
                // Icons are looked up in an icons folder beside the executable.
                string iconsDir = Path.Combine(baseDir, "icons");

                // Register the friendly app identity first (for the Open With dialog)
                using (RegistryKey appKey = Registry.CurrentUser.CreateSubKey("Software\\Classes\\Applications\\Garvidor.exe"))
                {
                    if (appKey != null)
                    {
                        // RegisterWebBrowser runs later in the same install and sets
                        // FriendlyAppName on this key again, so its value is the one that remains.
                        appKey.SetValue("FriendlyAppName", "Garvidor Document & File Viewer");
                        using (RegistryKey cmdKey = appKey.CreateSubKey("shell\\open\\command"))
                        {
                            cmdKey.SetValue("", "\"" + exePath + "\" \"%1\"");
                        }
                    }
                }

                // The same types as PerformUninstallation's list, which also has ".mpeg" and
                // ".mpg". The lists must stay aligned so an uninstall removes everything written
                // here.
                string[] extensions = {
                    ".pdf", ".docx", ".doc", ".xlsx", ".xls", ".csv", ".tsv",
                    ".png", ".jpg", ".jpeg", ".gif", ".webp", ".bmp", ".svg", ".ico", ".avif",
                    ".mp4", ".mov", ".avi", ".mkv", ".webm", ".m2v", ".m4v", ".wmv", ".asf", ".flv", ".3gp", ".mp3", ".wav", ".ogg", ".m4a", ".flac",
                    ".html", ".htm", ".xhtml", ".md", ".markdown", ".txt", ".log", ".json", ".js", ".jsx", ".ts", ".tsx", ".css", ".py", ".java", ".cpp", ".c", ".xml", ".yaml", ".yml"
                };

                foreach (string ext in extensions)
                {
                    // Strips the dot and lowercases, so ".PDF" gives "pdf", to build icon file
                    // names.
                    string extName = ext.TrimStart('.').ToLower();

                    // Find the extension's own icon or its category icon
                    string specificIconPath = Path.Combine(iconsDir, extName + ".ico");
                    // Icon choice in priority order: icons\<ext>.ico, then the category icon, then
                    // the executable's first icon. For ".json" with no json.ico present this is
                    // icons\text.ico if it exists, otherwise Garvidor.exe,0.
                    string categoryIconPath = Path.Combine(iconsDir, GetCategoryIconName(extName) + ".ico");
                    string assignedIcon = exePath + ",0";
                    if (File.Exists(specificIconPath)) assignedIcon = specificIconPath;
                    else if (File.Exists(categoryIconPath)) assignedIcon = categoryIconPath;

                    // Built from the extension with its dot, so ".docx" gives "Garvidor.docx".
                    // PerformUninstallation rebuilds the same names to delete them.
                    string progId = "Garvidor" + ext;

                    // Register extension under Classes
                    using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\Classes\\" + ext))
                    {
                        // Makes the Garvidor ProgID the per-user default class for the extension,
                        // replacing whatever value was there.
                        if (key != null) key.SetValue("", progId);
                    }

                    // Register ProgID custom friendly file class
                    using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\Classes\\" + progId))
                    {
                        if (key != null)
                        {
                            string friendlyType = GetFriendlyFileTypeName(ext);
                            // The class's default value is its display name; for example ".csv"
                            // gives "Garvidor Excel Spreadsheet".
                            key.SetValue("", friendlyType);

                            using (RegistryKey iconKey = key.CreateSubKey("DefaultIcon"))
                            {
                                // A trailing ",0" marks the executable fallback, which is written
                                // as is. A .ico path is quoted and given ",0". For example,
                                // C:\Apps\Garvidor\icons\pdf.ico becomes
                                // "C:\Apps\Garvidor\icons\pdf.ico",0.
                                iconKey.SetValue("", assignedIcon.EndsWith(",0") ? assignedIcon : "\"" + assignedIcon + "\",0");
                            }

                            using (RegistryKey cmdKey = key.CreateSubKey("shell\\open\\command"))
                            {
                                // Same command form as the context menu verb, passing the opened
                                // file as one quoted argument.
                                cmdKey.SetValue("", "\"" + exePath + "\" \"%1\"");
                            }
                        }
                    }

                    // Register OpenWithProgids
                    using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\FileExts\\" + ext + "\\OpenWithProgids"))
                    {
                        if (key != null)
                        {
                            // A zero-length value of kind None. Only its name matters: it lists
                            // the ProgID as a handler Explorer can offer for the type.
                            key.SetValue(progId, new byte[0], RegistryValueKind.None);
                        }
                    }
                }

                // Notify shell of the changes (Immediate Shell Refresh)
                Program.SHChangeNotify(0x08000000, 0, IntPtr.Zero, IntPtr.Zero);
            }
            catch { }
        }

        /// <summary>
        /// Registers the app as a browser candidate in both hives, plus an GarvidorHTML class in the
        /// current user's hive. This runs on every install and repair, independent of the task
        /// boxes.
        /// </summary>
        private void RegisterWebBrowser(string exePath)
        {
            try
            {
                string baseDir = Path.GetDirectoryName(exePath);
                string iconsDir = Path.Combine(baseDir, "icons");
                string htmlIcon = Path.Combine(iconsDir, "html.ico");
                // Either a .ico path or the "exe,0" form. The ",0" suffix is what later writes
                // test to decide whether to add quotes.
                string iconPath = File.Exists(htmlIcon) ? htmlIcon : exePath + ",0";

                // 1. Register StartMenuInternet (Main Browser entry for Windows 10/11 Settings)
                RegistryKey[] roots = { Registry.CurrentUser, Registry.LocalMachine };

                // Each hive has its own try. If a write under HKEY_LOCAL_MACHINE throws, the
                // current-user entries already written stay and the method goes on to the
                // GarvidorHTML class.
                foreach (RegistryKey root in roots)
                {
                    try
                    {
                        using (RegistryKey browserKey = root.CreateSubKey(@"Software\Clients\StartMenuInternet\Garvidor"))
                        {
                            if (browserKey != null)
                            {
                                // The client key's default value is its display name.
                                browserKey.SetValue("", "Garvidor");
                                using (RegistryKey iconKey = browserKey.CreateSubKey("DefaultIcon"))
                                {
                                    // For example, with html.ico present this stores
                                    // "C:\Apps\Garvidor\icons\html.ico",0; without it,
                                    // C:\Apps\Garvidor\Garvidor.exe,0 unquoted.
                                    if (iconKey != null) iconKey.SetValue("", iconPath.EndsWith(",0") ? iconPath : "\"" + iconPath + "\",0");
                                }
                                using (RegistryKey installKey = browserKey.CreateSubKey("InstallInfo"))
                                {
                                    if (installKey != null)
                                    {
                                        installKey.SetValue("HideIconsCommand", "");
                                        installKey.SetValue("IconsVisible", 1, RegistryValueKind.DWord);
                                        // The executable is called with --register-browser; how it
                                        // handles that argument is outside this form.
                                        installKey.SetValue("ReinstallCommand", "\"" + exePath + "\" --register-browser");
                                        installKey.SetValue("ShowIconsCommand", "");
                                    }
                                }
                                using (RegistryKey cmdKey = browserKey.CreateSubKey("shell\\open\\command"))
                                {
                                    // The browser's own open command passes no argument. Links and
                                    // files reach the app through the GarvidorHTML class instead.
                                    if (cmdKey != null) cmdKey.SetValue("", "\"" + exePath + "\"");
                                }
                                using (RegistryKey capKey = browserKey.CreateSubKey("Capabilities"))
                                {
                                    if (capKey != null)
                                    {
                                        capKey.SetValue("ApplicationDescription", "Garvidor Universal Document, File & Web Browser");
                                        // Same quoting rule as DefaultIcon above.
                                        capKey.SetValue("ApplicationIcon", iconPath.EndsWith(",0") ? iconPath : "\"" + iconPath + "\",0");
                                        capKey.SetValue("ApplicationName", "Garvidor");

                                        // File types the browser can claim, each mapped to a class
                                        // name.
                                        using (RegistryKey assocKey = capKey.CreateSubKey("FileAssociations"))
                                        {
                                            if (assocKey != null)
                                            {
                                                // HTML-family types, plus .svg and .webp, point at
                                                // the GarvidorHTML class, so they open through its
                                                // command.
                                                assocKey.SetValue(".htm", "GarvidorHTML");
                                                assocKey.SetValue(".html", "GarvidorHTML");
                                                assocKey.SetValue(".xhtml", "GarvidorHTML");
                                                assocKey.SetValue(".xht", "GarvidorHTML");
                                                assocKey.SetValue(".shtml", "GarvidorHTML");
                                                assocKey.SetValue(".svg", "GarvidorHTML");
                                                assocKey.SetValue(".webp", "GarvidorHTML");
                                                // Unlike the other entries, PDF points at the
                                                // "Garvidor.pdf" ProgID, which
                                                // RegisterFileAssociations creates when file
                                                // associations are ticked.
                                                assocKey.SetValue(".pdf", "Garvidor.pdf");
                                            }
                                        }

                                        // URL schemes the browser can claim, each mapped to a
                                        // class name.
                                        using (RegistryKey urlKey = capKey.CreateSubKey("URLAssociations"))
                                        {
                                            if (urlKey != null)
                                            {
                                                // All three URL schemes map to the same GarvidorHTML
                                                // class created below.
                                                urlKey.SetValue("http", "GarvidorHTML");
                                                urlKey.SetValue("https", "GarvidorHTML");
                                                urlKey.SetValue("ftp", "GarvidorHTML");
                                            }
                                        }

                                        using (RegistryKey startMenuKey = capKey.CreateSubKey("StartMenu"))
                                        {
                                            if (startMenuKey != null)
                                            {
                                                // Names the client key this Capabilities key belongs
                                                // to.
                                                startMenuKey.SetValue("StartMenuInternet", "Garvidor");
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Written in the same hive as the client key, inside the same try.
                        using (RegistryKey regAppKey = root.CreateSubKey(@"Software\RegisteredApplications"))
                        {
                            if (regAppKey != null)
                            {
                                // The value is a path relative to the hive, pointing at the
                                // Capabilities key written above in that same hive.
                                regAppKey.SetValue("Garvidor", @"Software\Clients\StartMenuInternet\Garvidor\Capabilities");
                            }
                        }
                    }
                    catch { }
                }

                // 2. Register GarvidorHTML ProgID under HKCU
                using (RegistryKey htmlKey = Registry.CurrentUser.CreateSubKey(@"Software\Classes\GarvidorHTML"))
                {
                    // GarvidorHTML is created only under HKCU, even though the HKLM Capabilities
                    // above also refer to it.
                    if (htmlKey != null)
                    {
                        // Default value and FriendlyTypeName both give the class's display name.
                        htmlKey.SetValue("", "Garvidor HTML Document");
                        htmlKey.SetValue("FriendlyTypeName", "Garvidor HTML Document");
                        // An empty "URL Protocol" value marks the class as able to handle URLs, so
                        // the URL associations above can target it.
                        htmlKey.SetValue("URL Protocol", "");

                        using (RegistryKey icoKey = htmlKey.CreateSubKey("DefaultIcon"))
                        {
                            if (icoKey != null) icoKey.SetValue("", iconPath.EndsWith(",0") ? iconPath : "\"" + iconPath + "\",0");
                        }
                        using (RegistryKey cmdKey = htmlKey.CreateSubKey("shell\\open\\command"))
                        {
                            // Links and files both arrive as the single quoted %1 argument.
                            if (cmdKey != null) cmdKey.SetValue("", "\"" + exePath + "\" \"%1\"");
                        }
                        using (RegistryKey appModelKey = htmlKey.CreateSubKey("Application"))
                        {
                            if (appModelKey != null)
                            {
                                appModelKey.SetValue("AppUserModelId", "com.garvidor.app");
                                appModelKey.SetValue("ApplicationCompany", "Example Publisher");
                                appModelKey.SetValue("ApplicationName", "Garvidor");
                                appModelKey.SetValue("ApplicationDescription", "Garvidor Universal Document, File & Web Browser");
                                // Same quoting rule for the icon as in the Capabilities key.
                                appModelKey.SetValue("ApplicationIcon", iconPath.EndsWith(",0") ? iconPath : "\"" + iconPath + "\",0");
                            }
                        }
                    }
                }

                // 2b. Add GarvidorHTML to the http/https/ftp OpenWithProgids under HKCU
                string[] protocols = { "http", "https", "ftp" };
                // These are per-user keys under Classes. Each one gets an empty "URL Protocol"
                // value and the GarvidorHTML entry; other values already there are left alone.
                foreach (string proto in protocols)
                {
                    using (RegistryKey protoKey = Registry.CurrentUser.CreateSubKey(@"Software\Classes\" + proto))
                    {
                        if (protoKey != null)
                        {
                            // Sets the same empty URL Protocol marker on the per-user http, https
                            // and ftp class keys.
                            protoKey.SetValue("URL Protocol", "");
                            using (RegistryKey progsKey = protoKey.CreateSubKey("OpenWithProgids"))
                            {
                                if (progsKey != null)
                                {
                                    // The same zero-length kind None listing as for file types,
                                    // here making GarvidorHTML an offered handler for the scheme.
                                    progsKey.SetValue("GarvidorHTML", new byte[0], RegistryValueKind.None);
                                }
                            }
                        }
                    }
                }
                // Also register the executable friendly app name for OpenWith dialog support
                using (RegistryKey appKey = Registry.CurrentUser.CreateSubKey(@"Software\Classes\Applications\Garvidor.exe"))
                {
                    if (appKey != null)
                    {
                        // Overwrites the FriendlyAppName that RegisterFileAssociations set, since
                        // this method runs after it.
                        appKey.SetValue("FriendlyAppName", "Garvidor Document & Web Browser");
                        using (RegistryKey prots = appKey.CreateSubKey("SupportedProtocols"))
                        {
                            if (prots != null)
                            {
                                // Empty values whose names list the schemes the executable
                                // accepts.
                                prots.SetValue("http", "");
                                prots.SetValue("https", "");
                                prots.SetValue("ftp", "");
                            }
                        }
                    }
                }

                // Notifies the shell through Program.SHChangeNotify after all writes, as
                // RegisterFileAssociations and PerformUninstallation do.
                Program.SHChangeNotify(0x08000000, 0, IntPtr.Zero, IntPtr.Zero);
            }
            catch { }
        }

        /// <summary>
        /// Maps a lowercase extension without its dot to an icon base name in the icons folder.
        /// Anything unlisted, including code files and media types such as "m4v" or "ogg", falls to
        /// "text". For example "xls" gives "excel", so RegisterFileAssociations tries
        /// icons\excel.ico.
        /// </summary>
        private string GetCategoryIconName(string extName)
        {
            switch (extName)
            {
                case "pdf": return "pdf";
                case "docx": case "doc": return "word";
                case "xlsx": case "xls": case "csv": case "tsv": return "excel";
                case "png": case "jpg": case "jpeg": case "gif": case "webp": case "bmp": case "svg": case "ico": case "avif": return "image";
                case "mp4": case "mov": case "avi": case "mkv": case "webm": case "mp3": case "wav": case "flac": return "media";
                case "html": case "htm": case "xhtml": return "html";
                case "md": case "markdown": return "markdown";
                default: return "text";
            }
        }

        /// <summary>
        /// Takes the extension with its dot, in any case. Unlisted ones such as ".json" or ".py"
        /// get "Garvidor Text &amp; Code File".
        /// </summary>
        private string GetFriendlyFileTypeName(string ext)
        {
            // ToLower makes ".PDF" and ".pdf" equal. The media case lists more types than
            // GetCategoryIconName's, so ".ogg" gets "Garvidor Media File" while its category icon
            // is text.ico.
            switch (ext.ToLower())
            {
                case ".pdf": return "Garvidor PDF Document";
                case ".docx": case ".doc": return "Garvidor Word Document";
                case ".xlsx": case ".xls": case ".csv": case ".tsv": return "Garvidor Excel Spreadsheet";
                case ".png": case ".jpg": case ".jpeg": case ".gif": case ".webp": case ".bmp": case ".svg": case ".ico": case ".avif": return "Garvidor Image File";
                case ".mp4": case ".webm": case ".mkv": case ".avi": case ".mov": case ".mpeg": case ".mpg": case ".m2v": case ".m4v": case ".wmv": case ".asf": case ".flv": case ".3gp": case ".mp3": case ".wav": case ".ogg": case ".m4a": case ".flac": return "Garvidor Media File";
                case ".html": case ".htm": case ".xhtml": return "Garvidor HTML Document";
                case ".md": case ".markdown": return "Garvidor Markdown Document";
                default: return "Garvidor Text & Code File";
            }
        }

        /// <summary>
        /// Writes a .lnk file through a late-bound COM object. Type "Desktop" selects the user's
        /// desktop and any other type the user's Start Menu Programs folder. Any failure, including
        /// a missing COM class, is swallowed and no shortcut appears.
        /// </summary>
        private void CreateShortcut(string type, string name, string targetPath)
        {
            try
            {
                // GetTypeFromCLSID yields a type for the COM class registered under this CLSID,
                // without a compile-time reference to it.
                Type t = Type.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8"));
                // dynamic defers member lookup to run time, so CreateShortcut, TargetPath and Save
                // below are resolved by COM dispatch.
                dynamic shell = Activator.CreateInstance(t);
                
                // Both folders are per-user ones, so the shortcuts go to the current user's
                // desktop and Start Menu for either scope.
                string folder = type == "Desktop" ? 
                    Environment.GetFolderPath(Environment.SpecialFolder.Desktop) : 
                    Environment.GetFolderPath(Environment.SpecialFolder.Programs);
                
                string shortcutPath = Path.Combine(folder, name);
                // Returns a shortcut object for that path; nothing is written until Save.
                dynamic shortcut = shell.CreateShortcut(shortcutPath);
                shortcut.TargetPath = targetPath;
                // The working directory is the executable's folder, e.g. C:\Apps\Garvidor for
                // C:\Apps\Garvidor\Garvidor.exe.
                shortcut.WorkingDirectory = Path.GetDirectoryName(targetPath);
                // Icon index 0 of the executable itself.
                shortcut.IconLocation = targetPath + ",0";
                shortcut.Save();
            }
            catch { }
        }

        /// <summary>
        /// Writes the Add/Remove Programs entry under the current user's uninstall key, for either
        /// scope. Its InstallLocation is the value CheckExistingInstallation reads first on the
        /// next run, which makes that run offer update, repair and uninstall.
        /// </summary>
        private void RegisterUninstall(string installDir, string exePath)
        {
            try
            {
                string uninstExe = Path.Combine(installDir, "Uninstall.exe");
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\Garvidor"))
                {
                    if (key != null)
                    {
                        key.SetValue("DisplayName", "Garvidor Document & File Viewer");
                        key.SetValue("Publisher", "Example Publisher");
                        key.SetValue("DisplayVersion", "1.0.0");
                        key.SetValue("DisplayIcon", exePath + ",0");
                        // installDir exactly as taken from the path box, e.g. C:\Apps\Garvidor.
                        key.SetValue("InstallLocation", installDir);
                        // Quoted so a path with spaces stays one command. It names Uninstall.exe
                        // in the install folder.
                        key.SetValue("UninstallString", "\"" + uninstExe + "\"");
                    }
                }
            }
            catch { }
        }
    }
}
