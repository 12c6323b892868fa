using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using GarvidorSetup;
using Microsoft.Win32;

namespace Garvidor.Tests
{
    /// <summary>
    /// Drives a real SetupForm through its own controls, on an STA thread as Program.Main's
    /// [STAThread] gives it.
    /// </summary>
    sealed class Wizard : IDisposable
    {
        public const string UninstallKey = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\Garvidor";

        public readonly SetupForm Form;

        public Wizard()
        {
            Form = new SetupForm();
            Form.Show();
            Pump();
        }

        static readonly BlockingCollection<Action> uiWork = new BlockingCollection<Action>();

        /// <summary>
        /// One UI thread serves every test: Mono's WindowsFormsSynchronizationContext posts to the
        /// thread that first used it, so a BackgroundWorker's completion reaches no later thread.
        /// </summary>
        static Wizard()
        {
            Thread thread = new Thread(() =>
            {
                foreach (Action work in uiWork.GetConsumingEnumerable()) work();
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        /// <summary>Runs body on the UI thread and waits for it.</summary>
        public static void Run(Action body)
        {
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                uiWork.Add(() =>
                {
                    try { body(); }
                    catch (Exception ex) { error = ex; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        public T Get<T>(string field)
        {
            return (T)typeof(SetupForm).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Form);
        }

        public int Step { get { return Get<int>("currentStep"); } }

        /// <summary>True when the control is on the page shown now.</summary>
        public bool Shows(string field)
        {
            return Get<Panel>("contentPanel").Controls.Contains(Get<Control>(field));
        }

        public void Click(string button)
        {
            Get<Button>(button).PerformClick();
            Pump();
        }

        public void Pump()
        {
            for (int i = 0; i < 5; i++) Application.DoEvents();
        }

        /// <summary>Pumps events until the work step has handed over to the finish page.</summary>
        public void WaitForFinishPage()
        {
            DateTime deadline = DateTime.Now.AddSeconds(60);
            while (Step != 6 && !Form.IsDisposed && DateTime.Now < deadline)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            if (Step != 6) throw new TimeoutException("the finish page did not show");
        }

        /// <summary>
        /// Gives the next message box the given answer, from a timer that ticks inside its
        /// modal loop.
        /// </summary>
        public static void AnswerNextMessageBox(DialogResult answer)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is SetupForm));
                if (box == null) return;
                timer.Stop();
                timer.Dispose();
                box.DialogResult = answer;
            };
            timer.Start();
        }

        /// <summary>Walks the wizard's default path into folder and pumps until the finish page.</summary>
        public static Wizard Install(string folder)
        {
            Wizard wizard = new Wizard();
            wizard.Click("btnNext");
            wizard.Click("btnNext");
            wizard.Get<TextBox>("txtInstallPath").Text = folder;
            wizard.Click("btnNext");
            wizard.Click("btnNext");
            wizard.WaitForFinishPage();
            return wizard;
        }

        /// <summary>
        /// Removes what an install into folder left: the uninstaller's own clean-up first, then
        /// what neither uninstall path removes, and the temp folder around folder.
        /// </summary>
        public static void RemoveInstall(string folder)
        {
            ObneVel.Program.DeepClean(null);
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\.pdf", false);
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\.yaml", false);
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\http", false);
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\.pdf", false);
            string parent = Path.GetDirectoryName(folder);
            if (Directory.Exists(parent)) Directory.Delete(parent, true);
        }

        public void Dispose()
        {
            if (!Form.IsDisposed) Form.Dispose();
            Pump();
        }
    }
}
